/*
 * Downloads or loads from the cache each asset bundle the server lists, remembers each bundle's
 * URL and version across sessions, then opens the world map scene. Start runs Sequence when
 * gAssetBundleUseMode is true; otherwise it loads the world map directly. Off-device, manage data
 * with notUseBundleOnEditor set also sends it straight to the world map. Sequence restores saved
 * entries into dictAssetBundleRefs, runs downloadAssetBundle for each listed chapter in turn,
 * saves the dictionary, then starts loadAssetBundle for the world map. Update reads the shared
 * download progress every frame, while downloadAssetBundle picks the status text it shows.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using isotope;

public class AssetBundleReferenceManager : MonoBehaviour {
	//AssetBundleInfo
	private static AssetBundleContainer container;
	/// <summary>
	/// Filled only when the bundle keyed "BaseAssetBundle" finishes downloading.
	/// </summary>
	public static Object[] gMainAssetBundle;

	/// <summary>
	/// Bundle URLs are built as BaseUrl + platform folder + "/" + version + "/" + chapter +
	/// ".unity3d", so Android, version 3, chapter worldmap gives BaseUrl +
	/// "Android/3/worldmap.unity3d".
	/// </summary>
	public static string BaseUrl="https://assets.example/monsterbreak_asset/";
	public UIProgressBar m_ProgressBar;			//ロードバー
	public UILabel m_TouchScreeenLabel;			//ロード中テキスト
	public UILabel m_CountLabel;				//indexカウント

	public float m_Progress;
	public static bool gAssetBundleUseMode;
	public static string gSceneWorldMap="worldmap";
	Color color;
	/// <summary>
	/// Keyed by chapter name, holding the URL and version last loaded; loadAssetBundle can only
	/// load names present here.
	/// </summary>
	public static Dictionary<string, AssetBundleRef> dictAssetBundleRefs;

	public class AssetBundleRef {
		public int version;
		public string url = string.Empty;
		
		public AssetBundleRef(string strUrlIn, int intVersionIn){
			url = strUrlIn;
			version = intVersionIn;
		}			
	}
	/// <summary>
	/// Creates the dictionary before any static member is used, so the static loadAssetBundle never
	/// meets a null dictionary.
	/// </summary>
	static AssetBundleReferenceManager()
	{
		dictAssetBundleRefs = new Dictionary<string, AssetBundleRef>();
	}

	void Start () {
		Application.targetFrameRate = 60;
		DialogManager.Instance.SetLabel ("Yes", "No", "Close");
		if (Application.platform == RuntimePlatform.IPhonePlayer||Application.platform == RuntimePlatform.Android){
			// Production Situation
			if(gAssetBundleUseMode==true){
				StartCoroutine("Sequence");
			}else{
				Application.LoadLevel(gSceneWorldMap);
			}
		}else{
			// Development Situation  -> ABBuilder -> [Development]
			AssetBundleManageData abMgr=AssetBundleManager.GetManageData(true);
			// abMgr is tested through Unity's object-to-bool conversion, so a missing manage data
			// asset falls through to the use-mode check.
			if((abMgr&&abMgr.notUseBundleOnEditor)||(gAssetBundleUseMode==false)){
				Application.LoadLevel(gSceneWorldMap);
			}else{
				StartCoroutine("Sequence");
			}
		}
	}

	void Update () {

		//ロードバー
		if(AssetBundleManager.Instance){
			// Progress runs from 0 to 1; the label floors it to a percent, so 0.437 shows as
			// "43%".
			m_Progress=AssetBundleManager.Instance.DownloadProgress();
			m_ProgressBar.value=AssetBundleManager.Instance.DownloadProgress();
			// The two plain statuses show no percent, while "Updating Data..." and "Downloading
			// data..." get one appended.
			if(m_TouchScreeenLabelText == "Loading...." || m_TouchScreeenLabelText == "Checking data..."){
				m_TouchScreeenLabel.text = m_TouchScreeenLabelText;
			}else{
				m_TouchScreeenLabel.text = m_TouchScreeenLabelText + System.Math.Floor(AssetBundleManager.Instance.DownloadProgress() * 100)+ "%";
			}
		}

	}

	private string m_TouchScreeenLabelText = "Loading....";

	
	// ExpansionAssetBundle
	public static IEnumerator loadAssetBundle(string AssetBundleChapterName, string SceneName) {
		// Waits for the bundle registered under this chapter name, then fades into SceneName over
		// one second. A name missing from the dictionary ends the coroutine with nothing done. On
		// error it shows a dialog that quits the app when confirmed, and the scene is not loaded.
		string keyName = AssetBundleChapterName;
		AssetBundleRef abRef;
		if (dictAssetBundleRefs.TryGetValue (keyName, out abRef)) {
			// Reuses the stored URL and version, so the load is served from the cache that
			// downloadAssetBundle filled.
			container = AssetBundleManager.Instance.LoadBundleFromCacheOrDownloadAsync (abRef.url, abRef.version);
			while (container.IsReady != true) {
				yield return 0;
			}
			if (container.IsError) {
				Debug.LogError ("LoadAssetBundle ERR!:" + container.ErrorMsg);
				DialogManager.Instance.ShowSubmitDialog("ロードエラー", "LocalFile Load Error",
				                                        delegate(bool result1) {
					if(result1){
						Application.Quit();
					}
				});
				yield break;
			}

			MonoSingleton<FadeManager>.Instance.LoadLevel (SceneName, 1.0f);
		}
	}


	/// <summary>
	/// Count label shows progress as e.g. "2/5" while each listed chapter is fetched.
	/// </summary>
	private IEnumerator Sequence() {
		int count = 1;
		

		// Must run before the loop so each download can compare the server version against the
		// cached one.
		loadAssetBundleInfo ();
		//ChapterNo AssetBundle ダウンロードチェック
		foreach (BackendlessConsts.AssetBundleList Items in MonoSingleton<ServerManager>.Instance.m_AssetBundleList) {
			m_CountLabel.text = string.Empty + count + "/" + MonoSingleton<ServerManager>.Instance.m_AssetBundleList.Count;
			// Yielding the started coroutine waits for each download to finish before starting the
			// next one.
			yield return StartCoroutine (downloadAssetBundle (Items.ChapterName, Items.version));
			count++;
		}
		saveAssetBundleInfo ();
		m_CountLabel.gameObject.SetActive (false);

		m_TouchScreeenLabelText = "Checking data...";
		Coroutine CoroutineRet = StartCoroutine (DispLoading ());
		// Started without waiting; Sequence ends on the next frame.
		StartCoroutine(loadAssetBundle(gSceneWorldMap,gSceneWorldMap));
		StopCoroutine (CoroutineRet);
		

		yield return 0;
	}

	/// <summary>
	/// Chooses the status from the cached entry: cached 2 and server 3 gives "Updating Data..."
	/// with the bar shown; cached 3 and server 3 gives "Loading...." with the bar hidden; no entry
	/// gives "Downloading data...".
	/// </summary>
	public IEnumerator downloadAssetBundle(string AssetBundleChapterName, int CurrentVersion) {

		string keyName = AssetBundleChapterName;
		bool isAssetBundleLocalCache = false;						//ローカルキャッシュのbundle利用時true
		bool isNewVersionDownload = false;							//新規バージョンダウンロード
		AssetBundleRef abRef;
		
		isAssetBundleLocalCache = dictAssetBundleRefs.TryGetValue (keyName, out abRef);


		if (isAssetBundleLocalCache == true) {
			if (CurrentVersion > abRef.version) {
				isNewVersionDownload = true;
				m_TouchScreeenLabelText = "Updating Data...";
				m_ProgressBar.alpha = 1f;
			} else {
				m_TouchScreeenLabelText = "Loading....";
				m_ProgressBar.alpha = 0f;
			}
		} else {
			m_TouchScreeenLabelText = "Downloading data...";
			m_ProgressBar.alpha = 1f;
		}

		// Unity's cache must be ready before a cache-backed load is requested.
		while (!Caching.ready)
		    yield return null;

		string url = BaseUrl + getPlatformFolder()+"/"+CurrentVersion + "/"+AssetBundleChapterName + ".unity3d";


		Debug.Log("url = " + url);

		container = AssetBundleManager.Instance.LoadBundleFromCacheOrDownloadAsync (url, CurrentVersion);
		while (container.IsReady != true) {
			yield return 0;
		}

		// On failure the dictionary is left unchanged, so saved data keeps the previous URL and
		// version.
		if (container.IsError) {
			Debug.LogError ("downloadAssetBundle ERR!:" + container.ErrorMsg);
			ErrDisp();
			yield break;
		}

		if (isAssetBundleLocalCache == true) {
			// ローカルキャッシュが有った時
			dictAssetBundleRefs [keyName].url = url;
			if (isNewVersionDownload == true) {
				//キャッシュしているバージョンよりも新しい
				StartCoroutine (oldAssetBundleCacheClear (url, abRef.version));			//古いキャッシュは強制解放
				dictAssetBundleRefs [keyName].version = CurrentVersion;								//バージョン書き換え
			}
		}else{
			dictAssetBundleRefs.Add (keyName, new AssetBundleRef (url, CurrentVersion));	//新規登録
		}

		if (keyName.Equals ("BaseAssetBundle") == true) {
			gMainAssetBundle = container.AssetBundle.LoadAll ();
		}
	}

	//各アセットバンドルバージョン情報保存
	private void saveAssetBundleInfo(){
		// Writes each entry as two keys, "<chapter>_version" and "<chapter>_url", into one pack
		// stored under "AssetBundleSaveData", then flushes PlayerPrefs.
		PlayerPrefsDataPackString SaveData = new PlayerPrefsDataPackString();
		foreach (KeyValuePair<string, AssetBundleRef> kvp in dictAssetBundleRefs)
		{
			string version = kvp.Key + "_version";
			int version_value = kvp.Value.version;
			if (SaveData.GetData(version) != null && SaveData.GetData(version).Equals(version)) {
				SaveData.SetData(version, version_value);
			}else{
				SaveData.Add(version, version_value);
			}

			string url = kvp.Key + "_url";
			string url_value = kvp.Value.url;
			if (SaveData.GetData(url) != null && SaveData.GetData(url).Equals(url)) {
				SaveData.SetData(url, url_value);
			}else{
				SaveData.Add(url, url_value);
			}
		}
		SaveData.PlayerPrefsSetStringUTF8 ("AssetBundleSaveData", SaveData.EncodeDataPackString ());
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Restores only chapters in the server list that have both keys saved. Entries already in the
	/// dictionary are kept. If the saved pack fails to decode, nothing is added.
	/// </summary>
	private void loadAssetBundleInfo(){
		PlayerPrefsDataPackString SaveData = new PlayerPrefsDataPackString();
		if (SaveData.DecodeDataPackString (SaveData.PlayerPrefsGetStringUTF8 ("AssetBundleSaveData")) == true) {
			foreach (BackendlessConsts.AssetBundleList Items in MonoSingleton<ServerManager>.Instance.m_AssetBundleList) {
				string version = Items.ChapterName + "_version";
				string url = Items.ChapterName + "_url";
				if (SaveData.GetData(version) != null && SaveData.GetData(url) != null) {
					int version_value = (int)SaveData.GetData(version);
					string url_value = (string)SaveData.GetData(url);
					if(!dictAssetBundleRefs.ContainsKey(Items.ChapterName)){
						dictAssetBundleRefs.Add (Items.ChapterName, new AssetBundleRef (url_value, version_value));	//新規登録
					}
				}
			}
		}
	}

	/// <summary>
	/// Requests the bundle through the WWW cache with the given version; errors are only logged,
	/// and the request is disposed by the using block.
	/// </summary>
	private IEnumerator oldAssetBundleCacheClear(string url, int version){

		using(WWW www = WWW.LoadFromCacheOrDownload(url,version,3147483648)){
			yield return www;
			if (www.error != null) {
				Debug.Log("######### CacheClear WWW Error: " + www.error);
			}
		}

		Debug.Log ("CacheClear end deletefile =" + url);
	}
	
	/// <summary>
	/// Any platform other than Android and iPhone, including the editor, uses the Android folder.
	/// </summary>
	private string getPlatformFolder()
	{
		string platformFolder = string.Empty;
		
		switch (Application.platform) {
		case RuntimePlatform.Android:
			platformFolder=    "Android";
			break;
			
		case RuntimePlatform.IPhonePlayer:
			platformFolder=    "iPhone";
			break;
			
		default:
			platformFolder=    "Android";
			break;
		}
		
		return platformFolder;
	}

	/// <summary>
	/// 読み込みエラー発生時の処理
	/// </summary>
	private void ErrDisp(){
		// Hides the bar and label, adds "(File Not Found)" when the error contains "400 Bad
		// Request", and quits the app if the dialog is confirmed.
		m_TouchScreeenLabel.gameObject.SetActive (false);
		m_ProgressBar.gameObject.SetActive (false);
		string err_msg = string.Empty;
		if (container.ErrorMsg.IndexOf ("400 Bad Request") > -1) {
			err_msg = "(File Not Found)";
		}
		DialogManager.Instance.ShowSubmitDialog("ロードエラー", "File Load Error" + err_msg,
		                                        delegate(bool result1) {
			if(result1){
				Application.Quit();
			}
		});
		Debug.Log ("downloadAssetBundle ロードエラー = " + err_msg);
	}

	IEnumerator DispLoading() {
		// Shows the small platform activity indicator; the coroutine ends after a zero-second
		// wait.
		Handheld.SetActivityIndicatorStyle (AndroidActivityIndicatorStyle.Small);
		Handheld.StartActivityIndicator ();
		yield return new WaitForSeconds (0.0f);
	}
}
