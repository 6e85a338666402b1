/*
 * Awards a treasure medal for the current stage and updates the treasure progress it feeds. Start
 * picks gold, silver or copper, and 2.6 s later DispMedal shows the medal, writes it to the
 * stage's save entry, recomputes the achievement rate of the treasure whose chapter group holds
 * the current chapter, and sends the medal to the server. Treasure and stage data come from the
 * game data editor tables, and the rate is stored in the save data field matching the treasure
 * name. A treasure whose stored rate was 0 also gets an announcement 0.5 s later.
 */
using UnityEngine;
using System.Collections.Generic;
using GameDataEditor;
public class SceneGetTreasure : MonoBehaviour {

	/// <summary>
	/// Medal values also serve as points in the rate formula: gold 3, silver 2, copper 1; a saved
	/// value of 0 stops the rate calculation.
	/// </summary>
	private const int GOLDMEDAL = 3;
	private const int SILVERMEDAL = 2;
	private const int COPPERDMEDAL = 1;
	public GameObject m_GoldTreasureSprite;
	public GameObject m_SilverTreasureSprite;
	public GameObject m_CopperTreasureSprite;
	public UILabel m_InfoLabel;
	/// <summary>
	/// Destroyed by the get button, and also by CheckMedal when a silver or copper draw does not
	/// beat the saved medal.
	/// </summary>
	public GameObject m_CloseObject;
	public GameObject m_HeaderSprite;
	public GameObject m_TreasureInvocationSprite;

	/// <summary>
	/// The drawn medal value, 0 until SelectMedal runs.
	/// </summary>
	private int m_DispMedal = 0;

	/// <summary>
	/// Title of the matched treasure, set by CheckTreasureInvocation and read by the delayed
	/// announcement.
	/// </summary>
	private string m_TargetTreasureNameDisp = string.Empty;


	// Use this for initialization
	void Start () {
		m_HeaderSprite.SetActive (false);
		m_GoldTreasureSprite.SetActive (false);
		m_SilverTreasureSprite.SetActive (false);
		m_CopperTreasureSprite.SetActive (false);
		m_TreasureInvocationSprite.SetActive (false);
		//金銀銅判定
		SelectMedal ();
		// Showing, saving and sending the medal all wait for this call 2.6 s later.
		Invoke("DispMedal",2.6f);
	}

	private void SelectMedal () {
		// Holding a TreasureHunter item guarantees gold and skips the comparison with the saved
		// medal.
		if (MonoSingleton<GlobalDataManager>.Instance.g_UseItemList.TreasureHunter > 0) {
			//宝アイテムボーナス　金メダル
			m_DispMedal = GOLDMEDAL;
		} else {
			//通常　ランダム抽選
			int ValMedal = Random.Range(1,100);
			// Integer Random.Range gives 1 to 99. Values 1-15 give gold (15 of 99), 16-50 give
			// silver (35), and 51-99 give copper (49); for example, 50 is silver.
			if (ValMedal <= 15) {
				m_DispMedal = GOLDMEDAL;
			}
			// Gold is never compared, while silver and copper are checked against the stage's
			// saved medal.
			if (ValMedal > 15 && ValMedal <= 50) {
				m_DispMedal = SILVERMEDAL;
				//今取れているメダルとの比較
				CheckMedal ();
			}
			if (ValMedal > 50) {
				m_DispMedal = COPPERDMEDAL;
				//今取れているメダルとの比較
				CheckMedal ();
			}
		}
	}

	/// <summary>
	/// メダルを表示する
	/// </summary>
	private void DispMedal () {
		switch (m_DispMedal) {
		case GOLDMEDAL :
			m_GoldTreasureSprite.SetActive (true);
			m_InfoLabel.text = "金メダルＧＥＴ!!";
			break;
		case SILVERMEDAL :
			m_SilverTreasureSprite.SetActive (true);
			m_InfoLabel.text = "銀メダルＧＥＴ!!";
			break;
		case COPPERDMEDAL :
			m_CopperTreasureSprite.SetActive (true);
			m_InfoLabel.text = "銅メダルＧＥＴ!!";
			break;
		}
		m_HeaderSprite.SetActive (true);
		//メダルGETを保存
		string CurrentStageName = GlobalDataManager.gSaveGameData.CurrentStageName;
		// Overwrites the stage's saved medal with the drawn one before the rate is recomputed,
		// since the rate sums saved medals including this stage.
		MonoSingleton<GlobalDataManager>.Instance.dictSaveMapStageData [CurrentStageName].getTreasureType = m_DispMedal;
		//お宝の達成率を再計算して保存する
		CheckTreasureInvocation();
		//サーバにメダル情報を送信
		setStageProgress (CurrentStageName, m_DispMedal);
	}

	/// <summary>
	/// 抽選したメダルと更新しているメダルの比較と消去前判定を行う
	/// </summary>
	private void CheckMedal() {

		string CurrentStageName = GlobalDataManager.gSaveGameData.CurrentStageName;
		// If the stage has no saved entry, or its saved medal is equal to or above the draw,
		// m_CloseObject is destroyed.
		if(!MonoSingleton<GlobalDataManager>.Instance.dictSaveMapStageData.ContainsKey(CurrentStageName)){
			//消去前判定      現状のゲットしているメダルがなければ消去しない
			Destroy (m_CloseObject);
			return;
		}
		if (MonoSingleton<GlobalDataManager>.Instance.dictSaveMapStageData [CurrentStageName].getTreasureType >= m_DispMedal) {
			//消去前判定      現状のゲットしているメダルが抽選したメダルと同じか上位なら消去しない
			Destroy (m_CloseObject);
		}
	}

	/// <summary>
	/// メダルゲットボタンを押す。
	/// </summary>
	public void OnGetBtnClick() {
		Destroy (m_CloseObject);
	}

	/// <summary>
	/// 獲得したメダルからお宝の達成率をチェックし、達成率が上がったら保存して表示する
	/// </summary>
	private void CheckTreasureInvocation() {

		// Keys are sorted so the scan order is fixed; the first treasure in key order whose
		// chapter group holds the current chapter is used.
		GDEDataManager.Init("gde_data",false);
		List<string> Treasurekeys;
		GDEDataManager.GetAllDataKeysBySchema("TreasureList", out Treasurekeys);
		Treasurekeys.Sort ();
		List<string> Stagekeys;
		GDEDataManager.GetAllDataKeysBySchema("StageData", out Stagekeys);
		Stagekeys.Sort ();
		string CurrentChapter = GlobalDataManager.gSaveGameData.CurrentChapterName;

		string TargetTreasureName = string.Empty;
		int MedalPoint = 0;
		bool isFindTreasureData = false;
		GDETreasureListData mTreasureData;
		List<string> TargetChapterList = null;
		//ステージチャプター判定
		foreach (var currentItem in Treasurekeys){
			TargetChapterList = null;	//リスト初期化
			GDEDataManager.DataDictionary.TryGetCustom(currentItem, out mTreasureData);
			TargetChapterList = mTreasureData.ChapterGroup;
			if ( GroupCheck( TargetChapterList ,CurrentChapter) ) {
				isFindTreasureData = true;
				TargetTreasureName = mTreasureData.TargetTreasureName;
				//●表示するお宝の名称を取得
				m_TargetTreasureNameDisp = mTreasureData.TreasureTitle;
				break;
			}
		}
		// If no treasure covers this chapter, nothing is recomputed or saved.
		if (!isFindTreasureData) {
			return;
		}
		//ターゲットに該当するステージをすべてチェックし、ゲットしたメダルの数を加算する
		int CheckStageCount = 0;
		// Every stage in the matched chapters must have a saved medal above 0; a stage with no
		// save entry or with 0 ends the method with nothing saved.
		foreach (var currentStageName in Stagekeys){
			GDEStageDataData mStageData;
			GDEDataManager.DataDictionary.TryGetCustom(currentStageName, out mStageData);
			if (GroupCheck( TargetChapterList , mStageData.ChapterName ) ) {
				if(MonoSingleton<GlobalDataManager>.Instance.dictSaveMapStageData.ContainsKey(mStageData.SceneName)){
					int CurrentMedal = MonoSingleton<GlobalDataManager>.Instance.dictSaveMapStageData[mStageData.SceneName].getTreasureType;
					if(CurrentMedal > 0){
						MedalPoint += CurrentMedal;
						CheckStageCount++;
					}else{
						isFindTreasureData = false;
						return;
					}
				}else{
					isFindTreasureData = false;
					return;
				}
			}
		}

		//メダルのポイントから達成率を計算する
		if (isFindTreasureData && CheckStageCount > 0) {
			// Each point is worth 100 / (stages × 3) percent. For example, three stages with gold,
			// silver and copper give 6 points × 100/9 ≈ 66.7, which floors to 66.
			float UpAchievementRate = (100f / (CheckStageCount * GOLDMEDAL));
			int NewAchievementRate = Mathf.FloorToInt((MedalPoint * UpAchievementRate));
			// 99 or more counts as 100, so an all-gold group whose product floors to 99 is full.
			if (NewAchievementRate >= 99) {		// 小数点第１位四捨五入のため、99以上は100にする
				NewAchievementRate = 100;
			}
			CheckTargetTreasureInvocation (TargetTreasureName, NewAchievementRate);
		}
	}

	/// <summary>
	/// ●該当するお宝の達成率を見て、お宝を発動させる。達成率が変わった場合は保存する
	/// </summary>
	private bool CheckTargetTreasureInvocation(string TreasureName, int NewAchievementRate) {
		bool isInvocation = false;
		int CurrentAchievementRate = 0;

		// Reads the stored rate for the named treasure; an unknown name leaves it at 0.
		switch (TreasureName) {
		case "treManaChargeSpeed":
			CurrentAchievementRate = GlobalDataManager.gSaveGameData.treManaChargeSpeed;
			break;
		case "treManaMax":
			CurrentAchievementRate = GlobalDataManager.gSaveGameData.treManaMax;
			break;
		case "treCharaProductSpeed":
			CurrentAchievementRate = GlobalDataManager.gSaveGameData.treCharaProductSpeed;
			break;
		case "treStageClearExp":
			CurrentAchievementRate = GlobalDataManager.gSaveGameData.treStageClearExp;
			break;
		case "treCastleHP":
			CurrentAchievementRate = GlobalDataManager.gSaveGameData.treCastleHP;
			break;
		case "treEnemyManaCost":
			CurrentAchievementRate = GlobalDataManager.gSaveGameData.treEnemyManaCost;
			break;
		case "treCharaHP":
			CurrentAchievementRate = GlobalDataManager.gSaveGameData.treCharaHP;
			break;
		case "treCharaAttack":
			CurrentAchievementRate = GlobalDataManager.gSaveGameData.treCharaAttack;
			break;
		case "treCannonAttack":
			CurrentAchievementRate = GlobalDataManager.gSaveGameData.treCannonAttack;
			break;
		case "treTonBombAttack":
			CurrentAchievementRate = GlobalDataManager.gSaveGameData.treTonBombAttack;
			break;
		case "treCannonLength":
			CurrentAchievementRate = GlobalDataManager.gSaveGameData.treCannonLength;
			break;
		case "treTonBombLength":
			CurrentAchievementRate = GlobalDataManager.gSaveGameData.treTonBombLength;
			break;
		case "treCanonChargeSpeed":
			CurrentAchievementRate = GlobalDataManager.gSaveGameData.treCanonChargeSpeed;
			break;
		case "treActionPointMax":
			CurrentAchievementRate = GlobalDataManager.gSaveGameData.treActionPointMax;
			break;
		}
		//新規お宝の場合はdisp情報を表示する
		if (CurrentAchievementRate == 0) {
            Invoke("TreasureInvocationDisp",0.5f);
		}

		// The new rate is written whether it rose or fell; an unknown name writes nothing.
		switch (TreasureName) {
		case "treManaChargeSpeed":
			GlobalDataManager.gSaveGameData.treManaChargeSpeed = NewAchievementRate;
			break;
		case "treManaMax":
			GlobalDataManager.gSaveGameData.treManaMax = NewAchievementRate;
			break;
		case "treCharaProductSpeed":
			GlobalDataManager.gSaveGameData.treCharaProductSpeed = NewAchievementRate;
			break;
		case "treStageClearExp":
			GlobalDataManager.gSaveGameData.treStageClearExp = NewAchievementRate;
			break;
		case "treCastleHP":
			GlobalDataManager.gSaveGameData.treCastleHP = NewAchievementRate;
			break;
		case "treEnemyManaCost":
			GlobalDataManager.gSaveGameData.treEnemyManaCost = NewAchievementRate;
			break;
		case "treCharaHP":
			GlobalDataManager.gSaveGameData.treCharaHP = NewAchievementRate;
			break;
		case "treCharaAttack":
			GlobalDataManager.gSaveGameData.treCharaAttack = NewAchievementRate;
			break;
		case "treCannonAttack":
			GlobalDataManager.gSaveGameData.treCannonAttack = NewAchievementRate;
			break;
		case "treTonBombAttack":
			GlobalDataManager.gSaveGameData.treTonBombAttack = NewAchievementRate;
			break;
		case "treCannonLength":
			GlobalDataManager.gSaveGameData.treCannonLength = NewAchievementRate;
			break;
		case "treTonBombLength":
			GlobalDataManager.gSaveGameData.treTonBombLength = NewAchievementRate;
			break;
		case "treCanonChargeSpeed":
			GlobalDataManager.gSaveGameData.treCanonChargeSpeed = NewAchievementRate;
			break;
		case "treActionPointMax":
			GlobalDataManager.gSaveGameData.treActionPointMax = NewAchievementRate;
			break;
		}
		return isInvocation;
	}

    private void TreasureInvocationDisp()
    {
        m_TreasureInvocationSprite.SetActive(true);
        // The label is found by child name under the announcement sprite and shows the title
        // stored by CheckTreasureInvocation.
        m_TreasureInvocationSprite.transform.FindChild("TreasureInvocationDisp").GetComponent<UILabel>().text = "お宝「" + m_TargetTreasureNameDisp + "」発動！！";
        Debug.Log("お宝発動表示");
    }
	/// <summary>
	/// Groupに該当するかをチェック
	/// </summary>
	/// <returns><c>true</c>, if check was groped, <c>false</c> otherwise.</returns>
	/// <param name="TargetChapterList">Target chapter list.</param>
	/// <param name="checkChapterName">Check chapter name.</param>
	private bool GroupCheck( List<string> TargetChapterList , string checkChapterName ) {
		bool isGroup = false;
		// Uses an exact, case-sensitive string match; an empty list returns false.
		foreach (string currentChapter in TargetChapterList) {
			if (currentChapter == checkChapterName) {
				//該当した
				isGroup = true;
				break;
			}
		}
		return isGroup;
	}

	/// <summary>
	/// ステージ情報をサーバに送信
	/// </summary>
	private void setStageProgress(string stageName, int TresureType){
		//サーバに情報を保存
		Dictionary<string, string> sendDic = new Dictionary<string, string>();
		// Sends the medal's numeric value under TresureType, together with the stage name.
		sendDic.Add("ProgressMode","StageProgress");
		sendDic.Add("StageName",stageName );
		sendDic.Add("TresureType", TresureType.ToString());
		MonoSingleton<ServerManager>.Instance.sendProgressInfo(sendDic);
		sendDic.Clear();
	}
}
