/*
 * Keeps one shared instance, built on the first GetInstance call, whose SPAds list pairs a scene
 * name with an ad display name and ad type.
 */
using System.Collections.Generic;

/// <summary>
/// i-mobile の広告枠の設定をシーンごとに持つ
/// </summary>
public class iMobleManager {

	private static iMobleManager m_Instance = null;

	/// <summary>
	/// 広告枠（SceneName で探す）。バナーのあるシーン：ガチャ結果（SceneCharaDialog が表示を切り替える）
	/// </summary>
	public List<AdInfo> SPAds = new List<AdInfo>() {
		new AdInfo { SceneName = "SceneCharaDialog", DisplayName = "ガチャ結果", AdType = IMobileSdkAdsUnityPlugin.AdType.RECTANGLE },
	};

	/// <summary>
	/// Later calls return that same object, so edits to SPAds last for the rest of the run.
	/// </summary>
	public static iMobleManager GetInstance( ) {
		if ( m_Instance == null ) {
			m_Instance = new iMobleManager();
		}
		return m_Instance;
	}
}
