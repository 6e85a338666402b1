/*
 * Puts a chosen character from the list into a team slot and switches the screen back to the team
 * view. OnSelectedItem rejects characters that have already joined. Otherwise it rewrites the slot
 * button held in GlobalDataManager.g_SelectedItem, or, when there is none, builds a new button
 * from the "Item0" resource in the next free slot line. It then marks the character as joined,
 * slides the list and its header away, and after DURATION DelayDisp slides the team panel and
 * header into place. Holding a press for over a second opens a yes/no dialog from Update.
 */
using UnityEngine;

public class PowerupListItem : MonoBehaviour {
	/// <summary>
	/// Seconds used for every tween here and as the Invoke delay, so DelayDisp starts as the
	/// outgoing tweens finish.
	/// </summary>
	public const float DURATION = 0.2f;
	GameObject m_UIRootFormation;	// キャラ出撃設定BaseUIのGameObject
	GameObject CharaBtnPanel;
	GameObject Draggable;
	GameObject HeaderTeam;
	GameObject HeaderList;
	UILabel InfoLabel;
	public string m_KeyCharaName;   // キャラ名

	void OnEnable(){
	}
	
	// Use this for initialization
	void Start () {
		// These are scene-wide lookups by exact object name, so the tweens below depend on these
		// names matching.
		m_UIRootFormation = GameObject.Find("UI Root Formation");
		CharaBtnPanel = GameObject.Find("CharaBtnPanel");
		Draggable = GameObject.Find("Draggable");
		HeaderTeam = GameObject.Find("HeaderTeam");
		HeaderList = GameObject.Find("HeaderList");
	}
	
	public void OnSelectedItem( GameObject go )
	{
		// A character that is already in the team plays the NG sound and nothing else changes.
		if (MonoSingleton<GlobalDataManager>.Instance.getTeamJoinFlg(m_KeyCharaName) ){
			MonoSingleton<SoundManager>.Instance.PlaySE((int)SoundNumberManager.SE.RECV_NG);
			return;
		}
		GameObject uiBtnGO = MonoSingleton<GlobalDataManager>.Instance.g_SelectedItem;
		// A slot is already selected, so its previous character's join flag is cleared before the
		// new character's sprite and slot mapping replace it.
		if (uiBtnGO != null){
			// 置き換え
			string name = uiBtnGO.GetComponentInChildren<DragDropItemFormation>().m_KeyCharaName;
			// 参加フラグ解除
			MonoSingleton<GlobalDataManager>.Instance.setTeamJoinFlg(name, false);
			uiBtnGO.transform.GetChild(0).GetComponentInChildren<UISprite>().spriteName = MonoSingleton<GlobalDataManager>.Instance.getCharaSpriteName(m_KeyCharaName);
			// このスロットに対応付け
			MonoSingleton<GlobalDataManager>.Instance.setCharaLine(uiBtnGO.name, m_KeyCharaName);
			
		}
		else{
			//Instantiateを使って複製
			// 空きスロット探し
			string charaLine = MonoSingleton<GlobalDataManager>.Instance.CharaLineNumbering();
			// An empty result from CharaLineNumbering is treated as no free slot, which plays the
			// NG sound and stops.
			if (charaLine != string.Empty){
				GameObject buttonGarage = GameObject.Instantiate(Resources.Load<GameObject>("Item0")) as GameObject;
				buttonGarage.transform.GetChild(0).GetComponentInChildren<UISprite>().spriteName = MonoSingleton<GlobalDataManager>.Instance.getCharaSpriteName(m_KeyCharaName);
				// 戻り先オブジェクトネームセット
				buttonGarage.GetComponent<DragDropItemFormation>().m_KeyCharaName = m_KeyCharaName;
				// The button and the selected ItemBase point at each other: ReturnObject here and
				// saveItem a few lines down.
				buttonGarage.GetComponent<DragDropItemFormation>().ReturnObject = MonoSingleton<GlobalDataManager>.Instance.g_SelectedItemBase;//(config番号に該当するItemBaseが入る
				buttonGarage.transform.parent = CharaBtnPanel.transform;
				buttonGarage.transform.position = MonoSingleton<GlobalDataManager>.Instance.g_SelectedItemBase.transform.position;
				// Assigning transform.parent keeps the world transform and can change localScale,
				// so the scale is reset to 1 after the reparent and position copy.
				buttonGarage.transform.localScale = new Vector3(1f,1f,1f);
				MonoSingleton<GlobalDataManager>.Instance.g_SelectedItemBase.GetComponent<ItemBase>().saveItem = buttonGarage;
				uiBtnGO = buttonGarage;

				// The slot line string becomes the button name, and the later setCharaLine and
				// setCharaLineRetObj calls use that name as their key.
				buttonGarage.name = charaLine;	//Nameの命名規則
				// このスロットに対応付け
				MonoSingleton<GlobalDataManager>.Instance.setCharaLine(charaLine, m_KeyCharaName); //今押されたスロットに対応付け
				MonoSingleton<GlobalDataManager>.Instance.setCharaLineRetObj(MonoSingleton<GlobalDataManager>.Instance.g_SelectedItemBase.name, charaLine); //config番号と押されたスロットネーム対応付け
			}
			else{
				MonoSingleton<SoundManager>.Instance.PlaySE((int)SoundNumberManager.SE.RECV_NG);
				return;
			}
		}
		//SE
		MonoSingleton<SoundManager>.Instance.PlaySE((int)SoundNumberManager.SE.RECV_OK);
		// 選択したアイテムにキー名追加
		uiBtnGO.GetComponentInChildren<DragDropItemFormation>().m_KeyCharaName = m_KeyCharaName;
		// 参加フラグをオン
		MonoSingleton<GlobalDataManager>.Instance.setTeamJoinFlg(m_KeyCharaName, true);
		//TowPositionでヘッダーと一覧削除
		TweenPosition.Begin(Draggable, DURATION, new Vector3(1500, 30, 0));
		// Only the header's x changes; y and z are kept so it slides horizontally.
		TweenPosition.Begin(HeaderList, DURATION, new Vector3(-1000,HeaderList.transform.localPosition.y,HeaderList.transform.localPosition.z));
		Invoke("DelayDisp",DURATION);
		
		// Runs in both branches; for a new button it repeats the mapping already stored above with
		// the same values.
		MonoSingleton<GlobalDataManager>.Instance.setCharaLineRetObj(MonoSingleton<GlobalDataManager>.Instance.g_SelectedItemBase.name, uiBtnGO.name);
	}

	void DelayDisp(){
		// Builds a position that puts HeaderTeam's corner in the top-left of the screen: with a
		// width of 1280 and a header width of 400, x = -(640 - 200) = -440, and y is derived the
		// same way from the heights.
		Vector3 vec = new Vector3(0,0,0);
		float	wide = GlobalDataManager.SCREEN_WIDTH * 0.5f;
		float	headerWide = HeaderList.GetComponent<UISprite>().width * 0.5f;
		vec.x -= (wide - headerWide);
		float	hight = GlobalDataManager.SCREEN_HIGHT * 0.5f;		
		float	headerHight= HeaderList.GetComponent<UISprite>().height * 0.5f;
		vec.y += (hight - headerHight);
		
		TweenPosition.Begin(CharaBtnPanel, DURATION, new Vector3(-500,CharaBtnPanel.transform.localPosition.y,CharaBtnPanel.transform.localPosition.z));
		TweenPosition.Begin(HeaderTeam, DURATION, vec);
	}

	/// <summary>
	/// The same two-step slide as after a selection, with the list and header pushed to ±1280
	/// before DelayDisp runs.
	/// </summary>
	public void BackDisp(){
		TweenPosition.Begin(Draggable, DURATION, new Vector3(1280, 0, 0));
		TweenPosition.Begin(HeaderList, DURATION, new Vector3(-1280,HeaderList.transform.localPosition.y,HeaderList.transform.localPosition.z));
		Invoke("DelayDisp",DURATION);
	}

	/// <summary>
	/// Long-press state: OnPress stamps the press time and Update compares it against
	/// longTapDuration seconds.
	/// </summary>
	bool tapFlg = false;
	float lastTap = 0.0f;
	float longTapDuration = 1.0f;
	void OnPress(bool isDown) {
		if( isDown ){
			tapFlg = true;
			lastTap = Time.realtimeSinceStartup;

		}else{
			tapFlg = false;
		}
	}

	void Update(){

		if( tapFlg ) {
			// realtimeSinceStartup ignores Time.timeScale, so this timing also works while the
			// game is paused; clearing tapFlg opens the dialog only once per press.
			if (Time.realtimeSinceStartup - lastTap > longTapDuration) {

				MonoSingleton<SceneManager>.Instance.ShowPopupSceneAdd("SceneDialogYesNo");
				tapFlg = false;
			}
		}
	}
}
