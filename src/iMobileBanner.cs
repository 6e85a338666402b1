/*
 * Shows a rectangle ad for the scene whose SceneName matches CurrentSceneName. The first Start
 * registers, starts and shows the ad, storing its view id on the shared AdInfo. Later instances
 * find the id and only make that view visible again. OnDestroy and setiMobileBannerDisp toggle the
 * same view.
 */
using UnityEngine;


public class iMobileBanner : MonoBehaviour {


	public string CurrentSceneName;

	AdInfo adInfo;
	iMobleManager manager = iMobleManager.GetInstance();

	/// <summary>
	/// True by default, which makes Start use the Test IDs.
	/// </summary>
	public bool isTestID=true;

	
	void Start () {
		adInfo = manager.SPAds.Find(ad => ad.SceneName == CurrentSceneName);

		// The id lives on the AdInfo held by the manager, so each scene's ad view is created once
		// and reused.
		if (!adInfo.AdViewId.HasValue) {
			string pid="", mid="", sid="";

			if(isTestID==false){
				pid= adInfo.PID;
				mid= adInfo.MID;
				sid= adInfo.SID;
			}else{
				pid= adInfo.TestPID;
				mid= adInfo.TestMID;
				sid= adInfo.TestSID;

			}
			IMobileSdkAdsUnityPlugin.registerInline (pid, mid, sid);
			IMobileSdkAdsUnityPlugin.start (sid);
			adInfo.AdViewId = IMobileSdkAdsUnityPlugin.show (
				sid,
				IMobileSdkAdsUnityPlugin.AdType.RECTANGLE,
				IMobileSdkAdsUnityPlugin.AdAlignPosition.CENTER,
				IMobileSdkAdsUnityPlugin.AdValignPosition.TOP,
				false
				);
		} else {
			IMobileSdkAdsUnityPlugin.setVisibility (adInfo.AdViewId.Value, true);
		}
	}

	public void setiMobileBannerDisp(bool flg){
		IMobileSdkAdsUnityPlugin.setVisibility (adInfo.AdViewId.Value, flg);
	}
	
	void OnDestroy () {
		IMobileSdkAdsUnityPlugin.setVisibility(adInfo.AdViewId.Value, false);
	}
}
