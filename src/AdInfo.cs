


/// <summary>
/// Ad settings looked up by SceneName, which matches iMobileBanner.CurrentSceneName.
/// </summary>
public class AdInfo{
	public IMobileSdkAdsUnityPlugin.AdType? AdType { get; set; }
	
	
	/// <summary>
	///    表示名を取得または設定します。
	/// </summary>
	public string DisplayName { get; set; }

	public string SceneName { get; set; }
	
	/// <summary>
	///    広告の幅を取得または設定します。
	/// </summary>
	public int? AdWidth { get; set; }
	
	/// <summary>
	///    広告の高さを取得または設定します。
	/// </summary>
	public int? AdHeight { get; set; }
	
	/// <summary>
	///    テストアプリケーションIDを取得または設定します。
	/// </summary>
	public string TestPID { get; set; }
	
	/// <summary>
	///    テストメディアIDを取得または設定します。
	/// </summary>
	public string TestMID { get; set; }
	
	/// <summary>
	///    テストスポットIDを取得または設定します。
	/// </summary>
	public string TestSID { get; set; }
	
	/// <summary>
	/// Null until the banner is first shown. iMobileBanner uses null to decide whether to register
	/// the ad.
	/// </summary>
	public int? AdViewId { get; set; }
	
	/// <summary>
	///    アプリケーションIDを取得または設定します。
	/// </summary>
	public string PID { get; set; }
	
	/// <summary>
	///    メディアIDを取得または設定します。
	/// </summary>
	public string MID { get; set; }
	
	/// <summary>
	///    スポットIDを取得または設定します。
	/// </summary>
	public string SID { get; set; }
	
}
