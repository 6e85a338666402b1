/*
 * Runs one gacha draw when the scene starts and stages its reveal. Start builds the rarity pools
 * from the character table, spends a ticket, draws a character or power-up item, and hooks the
 * animation callbacks. The draw method leaves the chosen name, the rarity sprite and a hidden
 * character instance in fields. When a draw animation ends, its callback swaps in the flash and
 * gate. Once the flash reaches frame 108 or finishes, Update or the flash callback shows the
 * result. isGachaSucessFlg, cleared by any failing step, decides whether a touch opens the
 * character dialog or takes the error path.
 */
using UnityEngine;
using System.Collections.Generic;
public class SceneGachaCtrl : MonoBehaviour {
	/// <summary>
	/// Used as the draw type only when the GlobalDataManager singleton is null.
	/// </summary>
	public int DebugGachaSelect = 0; //デバッグ用ガチャ選択
	public GameObject m_BackGround;
	public GameObject m_GachaSprite;
	/// <summary>
	/// The rarity draw shows this animation for UR, SSR and SR results; the silver one below is
	/// shown for R results.
	/// </summary>
	public GameObject m_gacha_gold_gacha_gold_ssa;
	public GameObject m_gacha_gold_gacha_silver_ssa;
	/// <summary>
	/// Played after the draw animation; reaching frame 108 and reaching its end are the two points
	/// where the result is revealed.
	/// </summary>
	public SsSprite m_FlashSprite;
	/// <summary>
	/// Replaced by the instance created from the drawn character's resource, which stays hidden
	/// until the reveal.
	/// </summary>
	public SsSprite m_CharaSprite;
	/// <summary>
	/// Parent for the drawn character or power-up item, shown at the reveal.
	/// </summary>
	public GameObject m_CharaBaseObject;
	public GameObject m_GateSprite;
	public GameObject m_MassageLabel;
	public GameObject m_MassagePanel;
	public GameObject m_PowerupItem;
	/// <summary>
	/// Set when the drawn name starts with pow, so the reveal shows m_PowerupItem instead of the
	/// character sprite.
	/// </summary>
	private bool m_isPowerupItemFlg = false;
	/// <summary>
	/// Limits DispPowerupItem, which the reveal can call every frame, to a single instantiation.
	/// </summary>
	private bool m_isPowerupItemDispFlg = false;
	/// <summary>
	/// Set by the first successful touch so that further touches do not open the character dialog
	/// again.
	/// </summary>
	private bool m_isDialogDispFlg = false;

	/// <summary>
	/// Key into GlobalDataManager.dictCharaStatus for the drawn character, or a pow item name; for
	/// a pow item it is also the resource path of the prefab.
	/// </summary>
	public string m_currentCharaName = string.Empty;
	/// <summary>
	/// Starts true and is cleared by a failing step: no ticket, a key missing from the status
	/// table, an empty sprite name, or an exception while building the character.
	/// </summary>
	private bool isGachaSucessFlg = true;

	/// <summary>
	/// Draw pools of dictCharaStatus keys by rarity, filled by GachaInit; the N pool also holds ten
	/// power-up item names.
	/// </summary>
	private List<string> m_CharaRarityGroupN;
	private List<string> m_CharaRarityGroupR;
	private List<string> m_CharaRarityGroupSR;
	private List<string> m_CharaRarityGroupSSR;
	private List<string> m_CharaRarityGroupUR;
	/// <summary>
	/// GachaInit sets this to the same list object as the UR pool, so both fields see the same
	/// entries.
	/// </summary>
	private List<string> m_LimitGachaCharaGroupUR;
	private List<string> m_LimitGachaCharaGroupSSR;
	private List<string> m_LimitGachaCharaGroupSR;

	public UISprite m_RearitySprite;
	public UILabel m_NameLabel;
	public UILabel m_CounterLabel;
	public UILabel m_CounterLabel2;
	/// <summary>
	/// Counts of draws per rarity in this scene, shown on the counter labels when g_DebugFlg is
	/// set.
	/// </summary>
	public int m_GachaN = 0;
	public int m_GachaR = 0;
	public int m_GachaSR = 0;
	public int m_GachaSSR = 0;
	public int m_GachaUR = 0;


	void Start(){
		// Restores normal time scale before any animation starts.
		Time.timeScale = 1.0f;
		// The pools must be built before the switch below, because both draw methods index into
		// them.
		GachaInit();
		int GachaType = 0;
		// The draw type comes from the global manager, or from DebugGachaSelect when no manager
		// instance exists.
		if (MonoSingleton<GlobalDataManager>.Instance != null) {
			GachaType = MonoSingleton<GlobalDataManager>.Instance.GachaSelectFlg;
		} else {
			GachaType = DebugGachaSelect;
		}
		// Each draw spends one ticket of its type. Without one nothing is drawn or spent, and the
		// touch shows the error.
		switch (GachaType) {
		case (int)GlobalDataManager.enGachaType.NomalGacha:
			if (GlobalDataManager.gSaveGameData.Now_GachaTicketNomal <= 0) {
				isGachaSucessFlg = false;
				break;
			}
			GlobalDataManager.gSaveGameData.Now_GachaTicketNomal--;
			GachaNomal();
			break;
		case (int)GlobalDataManager.enGachaType.RarityGacha:
			if (GlobalDataManager.gSaveGameData.Now_GachaTicketPlatinum <= 0) {
				isGachaSucessFlg = false;
				break;
			}
			GlobalDataManager.gSaveGameData.Now_GachaTicketPlatinum--;
			GachaRarity();
			break;
		// Any other type draws nothing and spends nothing, and it leaves isGachaSucessFlg true.
		default:
			break;
		}
		// All three draw animations share one end callback and play once at normal speed; the draw
		// methods decide which of them is active.
		m_GachaSprite.GetComponent<SsSprite>().AnimationFinished = Callback_GachaAnimationFinished;
		m_gacha_gold_gacha_gold_ssa.GetComponent<SsSprite>().AnimationFinished = Callback_GachaAnimationFinished;
		m_gacha_gold_gacha_silver_ssa.GetComponent<SsSprite>().AnimationFinished = Callback_GachaAnimationFinished;
		m_GachaSprite.GetComponent<SsSprite>().PlayCount = 1;
		m_gacha_gold_gacha_gold_ssa.GetComponent<SsSprite>().PlayCount = 1;
		m_gacha_gold_gacha_silver_ssa.GetComponent<SsSprite>().PlayCount = 1;
		m_GachaSprite.GetComponent<SsSprite>().Speed = 1.0f;
		m_gacha_gold_gacha_gold_ssa.GetComponent<SsSprite>().Speed = 1.0f;
		m_gacha_gold_gacha_silver_ssa.GetComponent<SsSprite>().Speed = 1.0f;
		// The flash stays hidden until a draw animation ends, and the character base, gate and
		// message stay hidden until the reveal.
		m_FlashSprite.AnimationFinished = Callback_FlashAnimationFinished;
		m_FlashSprite.PlayCount = 1;
		m_FlashSprite.Speed = 1.0f;
		m_FlashSprite.gameObject.SetActive(false);
		m_CharaBaseObject.gameObject.SetActive(false);
		m_GateSprite.gameObject.SetActive(false);
		m_MassageLabel.SetActive(false);
		// Sets the button labels for the error dialogs this scene may show.
		DialogManager.Instance.SetLabel ("Yes", "No", "Close");
	}


	void Update () {
		// Polled every frame: from frame 108 of the flash onward, the result is shown without
		// waiting for the flash to end. Repeating this each frame only re-sets the same states,
		// and DispPowerupItem creates its item just once.
		if (m_FlashSprite.AnimFrame >= 108) {
			if (!m_isPowerupItemFlg) {
				if(this.m_CharaSprite.gameObject != null){
					this.m_CharaSprite.gameObject.SetActive(true);
				}
			} else {
				//●パワーアップアイテムゲット
				DispPowerupItem ();
			}
			this.m_RearitySprite.gameObject.SetActive(true);
			m_CharaBaseObject.gameObject.SetActive(true);
			m_MassageLabel.SetActive(true);
		}
	}

	//ガチャアニメーションが終了したことを検出する
	protected void Callback_GachaAnimationFinished( SsSprite sprite ) {
		// Called for whichever draw animation ends; it hides all three animations and starts the
		// flash and gate.
		m_GachaSprite.gameObject.SetActive(false);
		m_gacha_gold_gacha_gold_ssa.gameObject.SetActive(false);
		m_gacha_gold_gacha_silver_ssa.gameObject.SetActive(false);
		m_FlashSprite.gameObject.SetActive(true);
		m_GateSprite.gameObject.SetActive(true);
	}

	//背景フラッシュアニメーションが終了したことを検出する
	protected void Callback_FlashAnimationFinished( SsSprite sprite ) {
		// Performs the same reveal as Update, so the result also shows when the flash ends; the
		// flash itself is hidden here.
		m_FlashSprite.gameObject.SetActive(false);
		if (!m_isPowerupItemFlg) {
			if(this.m_CharaSprite.gameObject != null){
				this.m_CharaSprite.gameObject.SetActive(true);
			}
		} else {
			//●パワーアップアイテムゲット
			DispPowerupItem ();
		}
		this.m_RearitySprite.gameObject.SetActive(true);
		m_CharaBaseObject.gameObject.SetActive(true);
		m_GateSprite.SetActive(true);
	}



	//通常ガチャ
	private void GachaNomal() {
		
		// The normal draw uses only the plain draw animation.
		m_GachaSprite.gameObject.SetActive(true);
		m_gacha_gold_gacha_gold_ssa.gameObject.SetActive(false);
		m_gacha_gold_gacha_silver_ssa.gameObject.SetActive(false);
		// Float Random.Range includes both ends, so percentage lies in [0, 1]. Below 0.03 gives SR
		// (about 3%), 0.03 to 0.36 gives R (about 33%), and the rest gives N (about 64%); for
		// example, 0.2 picks R.
		float percentage = UnityEngine.Random.Range(0.0f,1.0f);
		if (0.03 > percentage){
			int RarityGroupNum = m_CharaRarityGroupSR.Count;
			// Integer Random.Range excludes its maximum, so the index runs from 0 to Count-1 and
			// each name in the pool is equally likely.
			int SelectCharaNum = UnityEngine.Random.Range(0, RarityGroupNum);
			m_currentCharaName = m_CharaRarityGroupSR[SelectCharaNum];
			m_GachaSR++;
			m_RearitySprite.spriteName = "RaritySR";
		}
		else if (0.03 <= percentage && 0.36 >= percentage){
			int RarityGroupNum = m_CharaRarityGroupR.Count;
			int SelectCharaNum = UnityEngine.Random.Range(0, RarityGroupNum);
			m_currentCharaName = m_CharaRarityGroupR[SelectCharaNum];
			m_GachaR++;
			m_RearitySprite.spriteName = "RarityR";
		}
		else{
			int RarityGroupNum = m_CharaRarityGroupN.Count;
			int SelectCharaNum = UnityEngine.Random.Range(0, RarityGroupNum);
			m_currentCharaName = m_CharaRarityGroupN[SelectCharaNum];
			m_GachaN++;
			m_RearitySprite.spriteName = "RarityN";
		}
		//●パワーアップアイテムゲット
		if (m_currentCharaName.Substring (0, 3) == "pow") {
			m_isPowerupItemFlg = true;
			m_RearitySprite.spriteName = string.Empty;
			m_NameLabel.text = "パワーアップアイテム";
		//●キャラゲット
		}else{
			// Only the first-class sprite and name are used. An empty result comes from a key
			// missing in dictCharaStatus or from an empty first-class sprite name.
			string SelectCharaSpriteName = selectCharaSprite ((int)GlobalDataManager.enClass.First);
			if (SelectCharaSpriteName != string.Empty) {
				try {
					// Any exception from here on, such as Instantiate given no loaded resource, is
					// caught and marks the draw failed without showing a dialog; the error then
					// appears on touch.
					this.m_CharaSprite = Instantiate (Resources.Load<SsSprite> (SelectCharaSpriteName), transform.position, transform.rotation) as SsSprite;
                    this.m_CharaSprite.transform.parent = m_CharaBaseObject.transform;
                    float charaScale = GlobalDataManager.dictCharaStatus[m_currentCharaName].DispCharaScale;
                    this.m_CharaSprite.transform.localScale = new Vector3(charaScale, charaScale, 1);
                    this.m_CharaSprite.gameObject.layer = LayerMask.NameToLayer("CharaStatus");
					this.m_CharaSprite.name = SelectCharaSpriteName;
					// Starts from this object's world position so that z is kept, then takes x and
					// y from the status table and applies them as a local position under the
					// character base.
					Vector3 charaPos = transform.position;
					charaPos.x = GlobalDataManager.dictCharaStatus[m_currentCharaName].DispCharaPosX;
					charaPos.y =  GlobalDataManager.dictCharaStatus[m_currentCharaName].DispCharaPosY;
					this.m_CharaSprite.transform.localPosition = charaPos;
					// Hidden until the reveal in Update or in the flash callback.
					this.m_CharaSprite.gameObject.SetActive (false);
					m_isPowerupItemFlg = false;
					// Made kinematic so that physics does not move the character on the result
					// screen.
					if(this.m_CharaSprite.rigidbody2D != null){
						this.m_CharaSprite.rigidbody2D.isKinematic = true;
					}
					m_NameLabel.text = getCharaName ((int)GlobalDataManager.enClass.First);
				} catch (System.Exception) {
					Debug.Log ("☆☆☆☆　GachaNomal selectCharaSpriteName Noting! m_currentCharaName=" + m_currentCharaName);
					isGachaSucessFlg = false;
				}
			} else {
				DialogManager.Instance.ShowSubmitDialog ("エラー", "エラーが発生しました。", result => {
					Debug.Log(string.Empty);
				});
				Debug.Log ("★★★★★　GachaNomal selectCharaSpriteName Noting!");
				isGachaSucessFlg = false;
			}
		}
		//デバック用６ガチャ回数表示
		if (MonoSingleton<GlobalDataManager>.Instance.g_DebugFlg) {
			string DispGachaMsg = string.Empty;
			DispGachaMsg = "N:" + m_GachaN.ToString () + System.Environment.NewLine;
			DispGachaMsg += "R:" + m_GachaR.ToString () + System.Environment.NewLine;
			DispGachaMsg += "SR:" + m_GachaSR.ToString () + System.Environment.NewLine;
			m_CounterLabel.text = DispGachaMsg;
		}
	}

	//レアリティ調整ガチャ
	private void GachaRarity() {
		// The rarity draw hides the plain animation and shows gold or silver depending on the
		// result.
		m_GachaSprite.gameObject.SetActive(false);
		// Integer Random.Range gives 0 to 99. Values 0-4 give UR (5%), 5-20 give SSR (16%), 21-50
		// give SR (30%), and 51-99 give R (49%); for example, 20 falls in SSR and 21 in SR.
		int charaValue = UnityEngine.Random.Range(0, 100);
		if (charaValue < 5) {
			int RarityGroupNum = m_CharaRarityGroupUR.Count;
			int SelectCharaNum = UnityEngine.Random.Range(0, RarityGroupNum);
			m_currentCharaName = m_CharaRarityGroupUR[SelectCharaNum];
			m_GachaUR++;
			m_RearitySprite.spriteName = "RarityUR";
			m_gacha_gold_gacha_gold_ssa.gameObject.SetActive(true);
			m_gacha_gold_gacha_silver_ssa.gameObject.SetActive(false);
		} else if (charaValue >= 5 && charaValue <= 20) {
			int RarityGroupNum = m_CharaRarityGroupSSR.Count;
			int SelectCharaNum = UnityEngine.Random.Range(0, RarityGroupNum);
			m_currentCharaName = m_CharaRarityGroupSSR[SelectCharaNum];
			m_GachaSSR++;
			m_RearitySprite.spriteName = "RaritySSR";
			m_gacha_gold_gacha_gold_ssa.gameObject.SetActive(true);
			m_gacha_gold_gacha_silver_ssa.gameObject.SetActive(false);
		} else if (charaValue > 20 && charaValue <= 50) {
			int RarityGroupNum = m_CharaRarityGroupSR.Count;
			int SelectCharaNum = UnityEngine.Random.Range(0, RarityGroupNum);
			m_currentCharaName = m_CharaRarityGroupSR[SelectCharaNum];
			m_GachaSR++;
			m_RearitySprite.spriteName = "RaritySR";
			m_gacha_gold_gacha_gold_ssa.gameObject.SetActive(true);
			m_gacha_gold_gacha_silver_ssa.gameObject.SetActive(false);
		} else {
			int RarityGroupNum = m_CharaRarityGroupR.Count;
			int SelectCharaNum = UnityEngine.Random.Range(0, RarityGroupNum);
			m_currentCharaName = m_CharaRarityGroupR[SelectCharaNum];
			m_GachaR++;
			m_RearitySprite.spriteName = "RarityR";
			m_gacha_gold_gacha_gold_ssa.gameObject.SetActive(false);
			m_gacha_gold_gacha_silver_ssa.gameObject.SetActive(true);
		}
		// There is no power-up check here, since the R, SR, SSR and UR pools hold only table keys.
		string SelectCharaSpriteName = selectCharaSprite ((int)GlobalDataManager.enClass.First);
		if (SelectCharaSpriteName != string.Empty) {
			try {
				this.m_CharaSprite = Instantiate (Resources.Load<SsSprite> (SelectCharaSpriteName), transform.position, transform.rotation) as SsSprite;
				this.m_CharaSprite.transform.parent = m_CharaBaseObject.transform;
                float charaScale = GlobalDataManager.dictCharaStatus[m_currentCharaName].DispCharaScale;
                this.m_CharaSprite.transform.localScale = new Vector3(charaScale, charaScale, 1);
                this.m_CharaSprite.gameObject.layer = LayerMask.NameToLayer("CharaStatus");
                this.m_CharaSprite.name = SelectCharaSpriteName;
				Vector3 charaPos = transform.position;
				charaPos.x = GlobalDataManager.dictCharaStatus[m_currentCharaName].DispCharaPosX;
				charaPos.y =  GlobalDataManager.dictCharaStatus[m_currentCharaName].DispCharaPosY;
				this.m_CharaSprite.transform.localPosition = charaPos;
				this.m_CharaSprite.gameObject.SetActive (false);
				if(this.m_CharaSprite.rigidbody2D != null){
					this.m_CharaSprite.rigidbody2D.isKinematic = true;
				}
				m_NameLabel.text = getCharaName ((int)GlobalDataManager.enClass.First);
			} catch (System.Exception) {
				Debug.Log ("☆☆☆☆　GachaRarity selectCharaSpriteName Noting! m_currentCharaName=" + m_currentCharaName);
				isGachaSucessFlg = false;
			}
		} else {
			DialogManager.Instance.ShowSubmitDialog ("エラー", "エラーが発生しました。", result => {
				Debug.Log(string.Empty);
			});
			Debug.Log("★★★★★　GachaRarity selectCharaSpriteName Noting!" );
			isGachaSucessFlg = false;
		}
		//デバック用６ガチャ回数表示
		if (MonoSingleton<GlobalDataManager>.Instance.g_DebugFlg) {
			string DispGachaMsg = string.Empty;
			DispGachaMsg = "N:" + m_GachaN.ToString() + System.Environment.NewLine;
			DispGachaMsg += "R:" + m_GachaR.ToString() + System.Environment.NewLine;
			DispGachaMsg += "SR:" + m_GachaSR.ToString() + System.Environment.NewLine;
			DispGachaMsg += "SSR:" + m_GachaSSR.ToString() + System.Environment.NewLine;
			DispGachaMsg += "UR:" + m_GachaUR.ToString() + System.Environment.NewLine;
			m_CounterLabel2.text = DispGachaMsg;
		}
	}

	//パワーアップアイテムの表示
	private void DispPowerupItem() {
		// The reveal may call this every frame, so the flag limits it to one instance.
		if (!this.m_isPowerupItemDispFlg) {
			Debug.Log ("DispPowerupItem:currentCharaName =" + m_currentCharaName);
			// The drawn pow name itself is used as the resource path of the item prefab.
			this.m_PowerupItem = Instantiate(Resources.Load<GameObject>(m_currentCharaName), transform.position, transform.rotation)as GameObject;
			this.m_PowerupItem.transform.parent = m_CharaBaseObject.transform;
			this.m_PowerupItem.layer = LayerMask.NameToLayer("CharaStatus");
			this.m_PowerupItem.transform.localPosition = new Vector3 (0, 0, -50);
			this.m_PowerupItem.transform.localScale = new Vector3 (100, 100, -50);
			this.m_isPowerupItemDispFlg = true;
		}
	}

	//キャラパワーアップ
	private void CharaPowerup(string CharaName) {
		// Raises the saved level by one only for a character already in the save data; other names
		// are ignored.
		if (GlobalDataManager.dictSaveCharaStatus.ContainsKey (CharaName)) {
			GlobalDataManager.dictSaveCharaStatus [CharaName].Level++;
		}
	}

	//ガチャ初期化
	private void GachaInit() {
		// Clears any previous result and hides the rarity sprite until the reveal.
		m_currentCharaName = string.Empty;
		m_RearitySprite.spriteName = string.Empty;
		m_NameLabel.text = string.Empty;
		m_RearitySprite.gameObject.SetActive (false);
		// Lists are created fresh each time, so calling this again does not duplicate entries.
		m_CharaRarityGroupN = new List<string>();
		m_CharaRarityGroupR = new List<string>();
		m_CharaRarityGroupSR = new List<string>();
		m_CharaRarityGroupSSR = new List<string>();
		m_CharaRarityGroupUR = new List<string>();
		m_LimitGachaCharaGroupUR = new List<string>();

		int saveCharaCount = GlobalDataManager.dictSaveCharaStatus.Count;
		// Added before the table scan, so the ten power-up names sit at the front of the N pool,
		// each as likely as one N character.
		addPowerUpItemForNomal ();
		foreach (KeyValuePair<string, GlobalDataManager.CharaStatus> currentPair in GlobalDataManager.dictCharaStatus){
			// Only supporters with an empty LimitGacha enter the pools; a rarity outside the five
			// cases is dropped.
			if (GlobalDataManager.dictCharaStatus[currentPair.Key].isSupporter && GlobalDataManager.dictCharaStatus[currentPair.Key].LimitGacha == string.Empty) {
				switch (GlobalDataManager.dictCharaStatus[currentPair.Key].Rarity) {
				case (int)GlobalDataManager.enRarity.N:
					m_CharaRarityGroupN.Add (currentPair.Key);
					break;
				case (int)GlobalDataManager.enRarity.R:
					m_CharaRarityGroupR.Add (currentPair.Key);
					break;
				case (int)GlobalDataManager.enRarity.SR:
					m_CharaRarityGroupSR.Add (currentPair.Key);
					break;
				case (int)GlobalDataManager.enRarity.SSR:
					m_CharaRarityGroupSSR.Add (currentPair.Key);
					break;
				case (int)GlobalDataManager.enRarity.UR:
					m_CharaRarityGroupUR.Add (currentPair.Key);
					break;
				}
			}
		}
		// Assigns the reference, so this field and the UR pool are the same list.
		m_LimitGachaCharaGroupUR = m_CharaRarityGroupUR;
	}

	//通常ガチャ対象にパワーアップアイテムを追加する
	private void addPowerUpItemForNomal() {
		m_CharaRarityGroupN.Add ("powActionPoint");
		m_CharaRarityGroupN.Add ("powBattleMana");
		m_CharaRarityGroupN.Add ("powBombPower");
		m_CharaRarityGroupN.Add ("powCannonCharge");
		m_CharaRarityGroupN.Add ("powCannonLength");
		m_CharaRarityGroupN.Add ("powCastleHP");
		m_CharaRarityGroupN.Add ("powManaCharge");
		m_CharaRarityGroupN.Add ("powManaMax");
		m_CharaRarityGroupN.Add ("powMonsterProduct");
		m_CharaRarityGroupN.Add ("powStageExp");
	}

	//キャラスプライトを取得
	private string selectCharaSprite (int currentClass){
		// Returns empty for an unknown key and marks the draw failed; a class value outside the
		// three cases returns empty without marking it.
		string selectCharaSpriteName = string.Empty;
		if (GlobalDataManager.dictCharaStatus.ContainsKey (m_currentCharaName)) {
			switch (currentClass) {
			case (int)GlobalDataManager.enClass.First:
				selectCharaSpriteName = GlobalDataManager.dictCharaStatus [m_currentCharaName].DispCharaNameClass1;
				break;
			case (int)GlobalDataManager.enClass.Second:
				selectCharaSpriteName = GlobalDataManager.dictCharaStatus [m_currentCharaName].DispCharaNameClass2;
				break;
			case (int)GlobalDataManager.enClass.Third:
				selectCharaSpriteName = GlobalDataManager.dictCharaStatus [m_currentCharaName].DispCharaNameClass3;
				break;
			}
		} else {
			isGachaSucessFlg = false;
		}
		return selectCharaSpriteName;
	}

	//取得したキャラクターの名前を表示する
	private string getCharaName (int currentClass){
		// Same lookup as selectCharaSprite but for the display name; an unknown key returns empty
		// and marks the draw failed.
		string selectCharaName = string.Empty;
		if (GlobalDataManager.dictCharaStatus.ContainsKey (m_currentCharaName)) {
			switch (currentClass) {
			case (int)GlobalDataManager.enClass.First:
				selectCharaName = GlobalDataManager.dictCharaStatus [m_currentCharaName].CharaNameClass1;
				break;
			case (int)GlobalDataManager.enClass.Second:
				selectCharaName = GlobalDataManager.dictCharaStatus [m_currentCharaName].CharaNameClass2;
				break;
			case (int)GlobalDataManager.enClass.Third:
				selectCharaName = GlobalDataManager.dictCharaStatus [m_currentCharaName].CharaNameClass3;
				break;
			}
		}
		else {
			isGachaSucessFlg = false;
		}
		return selectCharaName;
	}

	/// <summary>
	/// On a failed draw the error dialog is shown, the pause released and the scene's parent destroyed after 0.5 s;
	/// on success the character dialog opens once, guarded by m_isDialogDispFlg against repeated
	/// touches.
	/// </summary>
	public void OnTouchGachaScreen(){
		if (!isGachaSucessFlg) {
			DialogManager.Instance.ShowSubmitDialog ("エラー", "エラーが発生しました。", result => {
				Debug.Log(string.Empty);
			});
			Debug.Log("エラーが発生しました。　m_currentCharaName =" + m_currentCharaName);
			MonoSingleton<SceneManager>.Instance.ClosePopupSceneSecond ();
			Destroy (this.transform.parent.gameObject, 0.5f);
		} else {
			if (!m_isDialogDispFlg) {
				// Hands the drawn name to the global manager before opening SceneCharaDialog; for
				// a power-up draw this is the pow item name.
				MonoSingleton<GlobalDataManager>.Instance.g_SelectedCharaName = m_currentCharaName;
				MonoSingleton<SceneManager>.Instance.ShowPopupSceneSecond ("SceneCharaDialog");
				m_isDialogDispFlg = true;
				m_GachaSprite.gameObject.SetActive(false);
				m_FlashSprite.gameObject.SetActive(false);
				m_GateSprite.gameObject.SetActive(false);
				Destroy (this.transform.parent.gameObject, 0.5f);
			}
		}
	}
}

public static class GameObjectExtensions {
	/// <summary>
	/// Sets the layer on this object and then, depth first, on every descendant, since enumerating
	/// a Transform yields its direct children.
	/// </summary>
	public static void SetLayerRecursively(this GameObject self, int layer) {
		self.layer = layer;
		foreach (Transform childTrans in self.transform) {
			SetLayerRecursively(childTrans.gameObject, layer);
		}
	}
}
