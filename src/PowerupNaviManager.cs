/// <summary>
/// パワーアップ画面のナビの段階（PlayerPrefs "PoweupNavi_No"、PowerupNaviCtrl の数え方）
/// </summary>
public class PowerupNaviManager {

	public enum POWERNAVI_NUM
	{
		NONE				= 0,	// 0: ナビ開始前。この画面の説明
		TO_POWERUP			= 0,	// 0: パワーアップ画面へ来たところ（キャラのタップは受けない）
		POWERUP_CHARA		= 1,	// 1: モンスターのアイコンをタップ
		POWERUP_CHARASTATUS	= 2,	// 2: モンスターのステータス画面
		POWSPEUPGUIDE		= 8,	// 8: 設備「マナチャージ」のパワーアップ
		POWERUP10			= 10,	// 10: 「戻る」の案内。これを過ぎると画面を閉じられる
	};
}
