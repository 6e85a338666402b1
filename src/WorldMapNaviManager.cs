/// <summary>
/// 世界地図のナビの段階（PlayerPrefs "WorldMapNavi_No"、WorldMapNaviCtrl の数え方）
/// </summary>
public class WorldMapNaviManager {

	public enum WORLDMAPNAVI_NUM
	{
		NONE				= 0,	// 0: ナビ開始
		POWERUPNAVI			= 7,	// 7: パワーアップ画面へ案内中
		OTHERADVISECLEAR	= 8,	// 8: パワーアップを終えて、次はギミックステージ
	};
}
