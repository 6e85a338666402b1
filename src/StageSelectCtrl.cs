/*
 * Builds the stage-select list for the chapter in g_ChapterSelectNow. It shows the crown sprite if
 * that chapter belongs to any treasure list, clears the grid, and goes through every StageData
 * record. For each record whose scene has saved stage data and whose chapter matches, it adds a
 * StageInfoItem row filled from the record and the save. The header comes from the matching
 * records, and the grid is laid out on its next update.
 */
using UnityEngine;

using System.Collections.Generic;
using System;

public class StageSelectCtrl : MonoBehaviour {

	/// <summary>
	/// Uses the same numbering as the EVENTS_ constants in MapMarkCtrl.
	/// </summary>
	public enum EVENTLIST {
		NO_EVENTS = 0,		// 何も無し
		MONSTERJOIN=1,		// モンスター加入時のイベント処理
		FORMATIONOPEN=2,	// 陣形〇〇の開放発生時のイベント処理
		EVENTSTAGEOPEN=3,	// 追加ステージ開放時のイベント処理
	}

	public UILabel m_HeaderLabel;
	public GameObject m_ItemGrid;
	public GameObject m_StageInfoItemPrefabs_org;
	public GameObject m_ClearLabel;
	public GameObject m_ClownSprite;

	/// <summary>
	/// Rows are named 99_, 98_ and so on, in the order the records are visited.
	/// </summary>
	private int ListCount = 99;
	public string mKey_GroupName;

	// Use this for initialization
	void Start () {

		m_ClownSprite.SetActive (TresureTargetStageCheck ());

		//クリアイヤーLabel
		m_ClearLabel.SetActive (false);

		GridClear();

		GameDataEditor.GDEDataManager.Init("gde_data");
		List<string> cKeys;
		GameDataEditor.GDEDataManager.GetAllDataKeysBySchema("StageData", out cKeys);


		foreach (string cKey in cKeys)
		{
			
			GameDataEditor.GDEStageDataData StageData_cKey;
			GameDataEditor.DictionaryExtensions.TryGetCustom(GameDataEditor.GDEDataManager.DataDictionary, cKey, out StageData_cKey);
			string mKey_SceneAssetName = StageData_cKey.SceneName;
			
				// A stage with no saved record gets no row, even when it is in the selected
				// chapter.
				if (MonoSingleton<GlobalDataManager>.Instance.dictSaveMapStageData.ContainsKey (mKey_SceneAssetName)
				    && StageData_cKey.ChapterName == (MonoSingleton<GlobalDataManager>.Instance.g_ChapterSelectNow)) {
					GameObject obj = null;
					obj = NGUITools.AddChild (m_ItemGrid, m_StageInfoItemPrefabs_org);
					obj.name = ListCount + "_" + m_StageInfoItemPrefabs_org.name;
		
					obj.GetComponent<StageInfoItem>().m_TargetSceneName = mKey_SceneAssetName;
					obj.GetComponent<StageInfoItem>().m_TitleLabel.text = StageData_cKey.DispTitle;
					obj.GetComponent<StageInfoItem>().m_DescriptionLabel.text = StageData_cKey.DispDescription;
					obj.GetComponent<StageInfoItem>().m_stageActionPoint = StageData_cKey.ActionPointCost;
					obj.GetComponent<StageInfoItem>().m_CurrentChapterName = StageData_cKey.ChapterName;

					int CurrentStageClearTimes = MonoSingleton<GlobalDataManager>.Instance.dictSaveMapStageData [mKey_SceneAssetName].CurrentStageClearTimes;
					Boolean ClearFlg = false;
					// A stage counts as cleared once its clear count is above 0.
					if(CurrentStageClearTimes > 0){
							ClearFlg = true;
					}
						
					obj.GetComponent<StageInfoItem>().m_StageClearFlg = ClearFlg;

					obj.GetComponent<StageInfoItem> ().m_FirstTouchFlg = MonoSingleton<GlobalDataManager>.Instance.dictSaveMapStageData [mKey_SceneAssetName].isFirstTouchFlg;
					
					ListCount--;
				// Each match overwrites the header, so the last matching record wins; with no
				// match the header is left unchanged.
				m_HeaderLabel.text = StageData_cKey.DispChapterName;
					Debug.Log("keys=" + StageData_cKey.DispDescription);
				}
			
		}
		// repositionNow makes the UIGrid lay out its children on its next update, after all rows
		// are added.
		m_ItemGrid.GetComponent<UIGrid>().repositionNow = true;
		
	}

	private void  GridClear() {
		List<Transform> children =  m_ItemGrid.GetComponent<UIGrid>().GetChildList();
		
		foreach (Transform child in children) {
			// Removing the child from the grid first keeps the deferred Destroy from leaving it in
			// the Reposition below.
			m_ItemGrid.GetComponent<UIGrid>().RemoveChild(child);
			NGUITools.Destroy(child.gameObject);
		}
		
		m_ItemGrid.GetComponent<UIGrid>().Reposition();
		m_ItemGrid.transform.parent.GetComponentInParent<UIScrollView>().ResetPosition();

	}

	/// <summary>
	/// このステージシリーズにトレジャーステージを含んでいるか？
	/// </summary>
	/// <returns><c>true</c>, if the selected chapter belongs to a treasure list, <c>false</c> otherwise.</returns>
	private bool TresureTargetStageCheck() {
		bool result = false;
		
		GameDataEditor.GDEDataManager.Init("gde_data");
		GameDataEditor.GDETreasureListData TreasureListData_c;
		List<string> TreasureListData_KEY;
		
		GameDataEditor.GDEDataManager.GetAllDataKeysBySchema("TreasureList", out TreasureListData_KEY);
		// The keys are sorted so the lists are checked in key order.
		TreasureListData_KEY.Sort();
		foreach (string TreasureListData_PKEY in TreasureListData_KEY) {
		
			GameDataEditor.DictionaryExtensions.TryGetCustom(GameDataEditor.GDEDataManager.DataDictionary, TreasureListData_PKEY,out TreasureListData_c);
			// The check stops at the first treasure list whose ChapterGroup contains the selected
			// chapter.
			if (TreasureListData_c.ChapterGroup.Contains( MonoSingleton<GlobalDataManager>.Instance.g_ChapterSelectNow)){
				result = true;
				
				break;
			}
			
		}
		
		return result;
	}
	
}
