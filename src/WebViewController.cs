/*
 * Opens a web view on the page chosen by the global webview mode, but only when the device reports
 * some network reachability.
 */
using UnityEngine;
using System.Collections;

public class WebViewController : MonoBehaviour {
	
	private bool isWindowsFlg = false;
	
	private string url;
	
	private WebViewObject webViewObject;
	
	public void Awake()
	{
	
	}
	// Use this for initialization
	void Start () {
		
		
		
		// A mode not listed here leaves url null.
		switch (MonoSingleton<GlobalDataManager>.Instance.g_WebviewMode) {
			case GlobalDataManager.WebviewMode.info: 
				url = "http://game-site.example/info/";
				break;
			case GlobalDataManager.WebviewMode.howtoplay:
				url = "http://game-site.example/howtoplay/";
				break;
			
			case GlobalDataManager.WebviewMode.Lisence:
				url = "http://game-site.example/license/";
				break;
		}
		
		if (isWindowsFlg) {
			return ;
		}
		
		// With no reachable network, a native message is shown and the web view is never
		// initialized.
		if (!MonoSingleton<GlobalWebManager>.Instance.isInternetActive())
		{
			AndroidMessage.Create("ネットワークにアクセスできません。", "電波状況を確認の上、再度お試しください。");
			return ;
		}
		
		// Webviewの生成
		webViewObject = GetComponent<WebViewObject> ();
			
		// 初期化
		webViewObject.Init ();
		
		// URL設定
		webViewObject.LoadURL (url);
		
		// 表示する
		webViewObject.SetVisibility (true);
		
		
		
		// margin のサイズを適用する
		webViewObject.SetMargins (0, 0,110, 0);
		
	}
	
	public IEnumerator Load() {
		// Loading
		Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.InversedSmall);
		Handheld.StartActivityIndicator();
		yield return new WaitForSeconds(0);
	}
}
