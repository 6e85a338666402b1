/*
 * Shows the status of the character picked in a list and lets the player spend pooled experience
 * to level it up. Start reads the character key from the selected item held by GlobalDataManager,
 * then dispStatus fills every label and spawns the class-specific SsSprite, using the static
 * master data dictCharaStatus and the save data dictSaveCharaStatus. LevelupButton_onClick checks
 * the cost from CalcNextExp, raises Level and deducts TotalExpNow, lets CharaStatusLevelup
 * recompute stats and redraw, and then reports progress to the server.
 */
using UnityEngine;
using System.Collections.Generic;
public class SceneCharaStatus : MonoBehaviour {

	/// <summary>
	/// Key into both dictCharaStatus and dictSaveCharaStatus; it stays null when Start finds no
	/// selected item, so dispStatus and the level-up handler depend on it being set first.
	/// </summary>
	private string currentCharaName;
	private GameObject CharaStatusObject;
	public UILabel m_CharaInfomationLabel;
	public UILabel m_TitleNameLabel;
	public UILabel m_LevelLabel;
	public UILabel m_ExpLabel;
	public UILabel m_AbilityLabel;
	public UILabel m_AttackTypeLabel;
	public UILabel m_TotalExpLabel;
	public UILabel m_JewelryLabel;
	public GameObject m_ClassChengeEffect;
	public ParticleSystem m_LevelupEffect;
	public UILabel m_HPLabel;
	public UILabel m_AttackPointLabel;
	public UILabel m_weightLabel;
	public UILabel m_AttributeLabel;
	public UISprite m_RaritySprite;
	private bool isClassChangeFlg;
	private SsSprite charaSprite;
	/// <summary>
	/// After a successful level-up this is trimmed and compared with the save's CurrentStageName to
	/// mark that stage's tutorial complete.
	/// </summary>
	public string TutorialStageName = "BattleGrassland001_01_01";

	void Start () {
		CharaStatusObject = GameObject.Find("CharaStatusObject");
		GameObject selectedItem = MonoSingleton<GlobalDataManager>.Instance.g_SelectedStatusItem;
		if(selectedItem != null){
			
			// ListItem takes precedence; otherwise the item is expected to carry a
			// pwListItemChara.
			if(selectedItem.GetComponent<ListItem>() != null){
				currentCharaName = selectedItem.GetComponent<ListItem>().m_KeyCharaName;
			}else{
				currentCharaName = selectedItem.GetComponent<pwListItemChara>().m_KeyCharaName;
			}
			dispStatus();
		}

		m_ClassChengeEffect.SetActive(false);
		m_LevelupEffect.Stop ();
	}

	void dispStatus(){
		// The saved class (1 to 3) picks which column of name, text, property and sprite is shown.
		int dispClass = GlobalDataManager.dictSaveCharaStatus[currentCharaName].Class;

		m_TotalExpLabel.text = GlobalDataManager.gSaveGameData.TotalExpNow.ToString();

		m_TitleNameLabel.text= selectCharaName(dispClass,currentCharaName);
		m_CharaInfomationLabel.text= selectCharaInfomation(dispClass);
		dispLevel(GlobalDataManager.dictSaveCharaStatus[currentCharaName].Level);


		string AttackTypeLabelTxt = GlobalDataManager.dictCharaStatus[currentCharaName].AttackType;
		// Only the exact value "single" shows the single-target label; every other value,
		// including an empty one, shows the area-attack label.
		if(AttackTypeLabelTxt == "single"){
			AttackTypeLabelTxt = "単体攻撃";
		}else{
			AttackTypeLabelTxt = "範囲攻撃";
		}
		m_AttackTypeLabel.text= AttackTypeLabelTxt;
		m_AbilityLabel.text= selectCharaProperty(dispClass,currentCharaName);
		
		// Shows the cost of the next level, which is the same value LevelupButton_onClick checks,
		// not the exp still missing.
		m_ExpLabel.text= CalcNextExp(currentCharaName).ToString();

		// The prefab is loaded only on the first draw or while isClassChangeFlg is set; otherwise
		// the existing sprite is reused and only renamed, re-parented and re-placed.
		if(charaSprite == null || isClassChangeFlg){
			Destroy(charaSprite);
			charaSprite = Instantiate(Resources.Load<SsSprite>(selectCharaSprite(dispClass,currentCharaName)),Vector3.zero,transform.rotation) as SsSprite;
		}
		charaSprite.name =selectCharaSprite(dispClass,currentCharaName);

		charaSprite.transform.parent = CharaStatusObject.transform;
		
		float animScale= GlobalDataManager.dictCharaStatus[currentCharaName].DispCharaScale;

		charaSprite.transform.localScale= new Vector3(animScale,animScale,0);

		
		charaSprite.transform.localPosition = new Vector3( 0,0,0);
		charaSprite.transform.tag = "CharaStatus";
		charaSprite.gameObject.layer = LayerMask.NameToLayer("CharaStatus");
		// Only z comes from the container's world position; x and y come from master data, and the
		// result is applied as a local offset under CharaStatusObject.
		Vector3 pos = CharaStatusObject.transform.position;
		pos.x = GlobalDataManager.dictCharaStatus[currentCharaName].DispCharaPosX;
		pos.y = GlobalDataManager.dictCharaStatus[currentCharaName].DispCharaPosY;
		charaSprite.transform.localPosition = pos;
		// Kinematic, so gravity and collisions do not move the preview.
		if(charaSprite.rigidbody2D != null){
			charaSprite.rigidbody2D.isKinematic = true;
		}


		//サポーターのステータスを算出
		//ＨＰ
		int smithHPTrePower = GlobalDataManager.gSaveGameData.treCharaHP;
		// The same bonus as in battle: treCharaHP 20 shows nowHP 200 as 200 * 1.3 = 260.
		int calcHP =(int)(GlobalDataManager.dictSaveCharaStatus[currentCharaName].nowHP * (1 + 1.5f * ((float)smithHPTrePower / 100)));
		m_HPLabel.text = calcHP.ToString();

		//攻撃
		int smithATKTrePower = GlobalDataManager.gSaveGameData.treCharaAttack;
		// The same bonus is applied to attack and the cast truncates it: treCharaAttack 10 shows
		// nowAttackPoint 55 as 55 * 1.15 = 63.25, displayed as 63.
		int calcAttackPoint =(int)(GlobalDataManager.dictSaveCharaStatus[currentCharaName].nowAttackPoint * (1 + 1.5f * ((float)smithATKTrePower / 100)));
		m_AttackPointLabel.text = calcAttackPoint.ToString();



		
		//重量
		//mass値から対応する文字を返す
		if(charaSprite.rigidbody2D != null){
			// Without a Rigidbody2D the weight label keeps whatever text it had.
			m_weightLabel.text = getCharaWeight(charaSprite.rigidbody2D.mass);
		}
		//属性定義
		string charaAttribute = GlobalDataManager.dictCharaStatus[currentCharaName].CharaType;
		m_AttributeLabel.text = MonoSingleton<GlobalDataManager>.Instance.setCharaAttribute(charaAttribute);

		m_RaritySprite.spriteName = getRaritySpriteName();
	}

	/// <summary>
	/// Maps mass to a weight class: below 1 is light, exactly 1 is standard, above 1 up to 5 is
	/// heavy, and anything above 5 is open weight; mass 5 gives heavy and 5.5 gives open weight.
	/// </summary>
	private string getCharaWeight(float weight){
		
		string returnStr = string.Empty;

		if(weight < 1){
			returnStr = "軽量級";
		}else if(weight == 1){
			returnStr = "標準";
		}else if(weight > 1 && weight <= 5){
			returnStr = "重量級";
		}else{
			returnStr = "無差別級";
		}

		return returnStr;

	}

	//レアリティから対応するスプライト名を返す
	private string getRaritySpriteName(){

		string str = string.Empty;
		
		int rarity = GlobalDataManager.dictCharaStatus[currentCharaName].Rarity;
		// Rarity 1 to 5 maps to the N, R, SR, SSR and UR sprites; any other value leaves the
		// sprite name empty.
		switch (rarity) {
		case 1:
			str = "RarityN";
			break;
		case 2:
			str = "RarityR";
			break;
		case 3:
			str = "RaritySR";
			break;
		case 4:
			str = "RaritySSR";
			break;
		case 5:
			str = "RarityUR";
			break;
		}
		
		return str;
	}
	
	/// <summary>
	/// All the arithmetic is integer: with ExpInitValue 100, ExpIncValue 10 and level 3, the cost
	/// is 100 + 10 * (6 + 1) + 2 * 5 = 180; at level 1 the last two terms are 0, so the cost is
	/// just ExpInitValue.
	/// </summary>
	private int CalcNextExp(string currentCharaName){
		int nexExp = 0;
		int initExp = GlobalDataManager.dictCharaStatus[currentCharaName].ExpInitValue;
		int expIncValue = GlobalDataManager.dictCharaStatus[currentCharaName].ExpIncValue;
		int charaLevel = GlobalDataManager.dictSaveCharaStatus[currentCharaName].Level;
		//次の経験値を算出 
		nexExp = initExp + expIncValue * (charaLevel * (charaLevel + 1) / 2 + (charaLevel - 2) ) + (charaLevel - 1) * (expIncValue / 2);
		return nexExp;
	}


	/// <summary>
	/// Each select method returns the current character's column for class 1, 2 or 3, and an empty
	/// string for any other class.
	/// </summary>
	private string selectCharaInfomation(int currentClass){
		
		string str = string.Empty;
		
		switch(currentClass){
		case 1:
			str = GlobalDataManager.dictCharaStatus[currentCharaName].CharaInfomation1;
			break;
		case 2:
			str = GlobalDataManager.dictCharaStatus[currentCharaName].CharaInfomation2;
			break;
		case 3:
			str = GlobalDataManager.dictCharaStatus[currentCharaName].CharaInfomation3;
			break;
		}
		return str;
	}

	private string selectCharaName(int currentClass,string currentCharaName){
		
		string str = string.Empty;
		
		switch(currentClass){
		case 1:
			str = GlobalDataManager.dictCharaStatus[currentCharaName].CharaNameClass1;
			break;
		case 2:
			str = GlobalDataManager.dictCharaStatus[currentCharaName].CharaNameClass2;
			break;
		case 3:
			str = GlobalDataManager.dictCharaStatus[currentCharaName].CharaNameClass3;
			break;
		}
		return str;
	}


	private string selectCharaProperty(int currentClass,string currentCharaName){

		string str = string.Empty;
		
		switch(currentClass){
		case 1:
			str = GlobalDataManager.dictCharaStatus[currentCharaName].CharaProperty1;
			break;
		case 2:
			str = GlobalDataManager.dictCharaStatus[currentCharaName].CharaProperty2;
			break;
		case 3:
			str = GlobalDataManager.dictCharaStatus[currentCharaName].CharaProperty3;
			break;
		}
		return str;	
	}

	/// <summary>
	/// The returned name is both the Resources path loaded in dispStatus and the name given to the
	/// spawned sprite.
	/// </summary>
	private string selectCharaSprite(int currentClass,string currentCharaName){
		
		string str = string.Empty;

		switch(currentClass){
		case 1:
			str = GlobalDataManager.dictCharaStatus[currentCharaName].DispCharaNameClass1;
			break;
		case 2:
			str = GlobalDataManager.dictCharaStatus[currentCharaName].DispCharaNameClass2;
			break;
		case 3:
			str = GlobalDataManager.dictCharaStatus[currentCharaName].DispCharaNameClass3;
			break;
		}
		return str;
	}


	/// <summary>
	/// The cost is taken at the current level before Level rises, and a pool exactly equal to the
	/// cost is enough. At pwLevelMax (shown as Max), or without the exp, nothing changes.
	/// </summary>
	public void LevelupButton_onClick(){

		//（ GlobalDataManager.TotalExpNow ｰ  ExpInitValue + ExpIncValue （CharaLevel * （CharaLevel ＋ 1） ／ 2 ＋ （CharaLevel ー 2）） ＋（CharaLevel ー 1） * （ExpIncValue  ／ 2））＞＝0
		int totalExp = GlobalDataManager.gSaveGameData.TotalExpNow;
		int nextExp = CalcNextExp(currentCharaName);
		// Level must be strictly below pwLevelMax, so a character one level short of the cap can
		// still level up once, after which it shows Max.
		if((totalExp - nextExp) >= 0 && GlobalDataManager.dictSaveCharaStatus[currentCharaName].Level < GlobalDataManager.gSaveGameData.pwLevelMax){
			// Level must rise before CharaStatusLevelup, which reads it to recompute HP and
			// attack; the exp is spent first so that its redraw shows the new total.
			GlobalDataManager.dictSaveCharaStatus[currentCharaName].Level++;
			totalExp -= nextExp;
			GlobalDataManager.gSaveGameData.TotalExpNow = totalExp;
			CharaStatusLevelup();
			// Runs after Level is updated, so the server receives the new level.
			sendCharaInfo();


			if(TutorialStageName.Trim() == GlobalDataManager.gSaveGameData.CurrentStageName){
				MonoSingleton<GlobalDataManager>.Instance.dictSaveMapStageData[TutorialStageName].isTutorialComplate = true;
			}

			// パワーアップ画面のナビ：パワーアップできたら次の案内へ
			if(PlayerPrefs.GetInt("PoweupNavi_No", 0) == 4){
				// Advances the navigation only from step 4, so later level-ups leave the other
				// steps alone.
				PlayerPrefs.SetInt("PoweupNavi_No", 5);
			}

		}
	}

	/// <summary>
	/// Recomputes nowHP and nowAttackPoint through calcSupporterLevelup, from the master base
	/// values and the already raised Level, then redraws and plays the level-up particles.
	/// </summary>
	private void CharaStatusLevelup(){
		
		int charaHitPoint = GlobalDataManager.dictCharaStatus[currentCharaName].HitPoint;
		int charaLevel = GlobalDataManager.dictSaveCharaStatus[currentCharaName].Level;
		int class_Num = GlobalDataManager.dictSaveCharaStatus[currentCharaName].Class;
		int charaAttackPoint = GlobalDataManager.dictCharaStatus[currentCharaName].AttackPoint;

		GlobalDataManager.dictSaveCharaStatus[currentCharaName].nowHP = MonoSingleton<GlobalDataManager>.Instance.calcSupporterLevelup(charaHitPoint, charaLevel);
		GlobalDataManager.dictSaveCharaStatus[currentCharaName].nowAttackPoint = MonoSingleton<GlobalDataManager>.Instance.calcSupporterLevelup(charaAttackPoint, charaLevel);


		dispStatus();
		m_LevelupEffect.Play();
	}

	/// <summary>
	/// Any level at or above pwLevelMax shows as Lv.Max: with a cap of 30, level 30 shows Lv.Max
	/// and level 29 shows Lv.29.
	/// </summary>
	private void dispLevel(int level){

		string dispLevel;

		int maxLvNum = GlobalDataManager.gSaveGameData.pwLevelMax;
		if(maxLvNum <= level){
			dispLevel = "Max";
		}else{
			dispLevel = level.ToString();
		}
		m_LevelLabel.text = "Lv." + dispLevel;
	}
	/// <summary>
	/// Reports the character's name and level to the server as string pairs; Rarity is included
	/// only when the master data has this character.
	/// </summary>
	private void sendCharaInfo(){
		
		Dictionary<string, string> mData = new Dictionary<string, string>();
		mData.Add ("ProgressMode", "CharactorList");
		mData.Add ("CharaName", currentCharaName);
		string lv = GlobalDataManager.dictSaveCharaStatus[currentCharaName].Level.ToString();
		mData.Add ("Level", lv);
		if(GlobalDataManager.dictCharaStatus.ContainsKey(currentCharaName)){
			mData.Add ("Rarity", GlobalDataManager.dictCharaStatus[currentCharaName].Rarity.ToString());
		}
		MonoSingleton<ServerManager>.Instance.sendProgressInfo(mData);
	}


}
