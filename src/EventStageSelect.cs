/*
 * Builds the event stage list popup. Start hides the clear label and m_ClownSprite, empties the
 * grid, then fills it. In no-server mode the rows come from the local game data editor records.
 * Otherwise they come from the server's event list, filtered against those local records. Each
 * shown event becomes an EventStageItem row, copying fields from the record and from saved stage
 * data. A default save entry is added for stages the save lacks. The header ends up showing the
 * chapter name of the last row created.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GameDataEditor;


public class EventStageSelect : MonoBehaviour {
    
	public enum EVENTLIST  	{
		NO_EVENTS=0,
		MONSTERJOIN,			
		FORMATIONOPEN,
		EVENTSTAGEOPEN,
	};
	
	public UILabel m_HeaderLabel;
	public GameObject m_ItemGrid;
	public GameObject m_EventStageItemBtnPrefabs_org;
	public GameObject m_ClearLabel;
	public GameObject m_ClownSprite;
	
	/// <summary>
	/// Counts down from 99 and prefixes each row's name, so rows are named 99_, 98_ and so on in
	/// creation order.
	/// </summary>
	private int ListCount = 99;
	
	// Use this for initialization
	void Start () {
		m_ClownSprite.SetActive (false);
		m_ClearLabel.SetActive (false);

		GridClear ();

		if (MonoSingleton<ServerManager>.Instance.m_NoServerMode) {
			createEventsLocal ();
		} else {
			// createEventsServer reads m_EventStageList immediately, so it depends on this call
			// having filled the list by then.
			MonoSingleton<ServerManager>.Instance.getEventStageData();
			createEventsServer();
		}
	}

	void createEventsServer(){

		GDEDataManager.Init("gde_data");
		
		List<string> localEventStageKeys;
		GDEDataManager.GetAllDataKeysBySchema( "EventStageList", out localEventStageKeys );
		
		// Server time, not the device clock, decides which events are current.
		DateTime tempNow = MonoSingleton<ServerManager>.Instance.GetServerTime();
		
		string todayDateTime = tempNow.ToString ("yyyy/MM/dd HH:mm:ss");
		// DayOfWeek.ToString gives English names such as "Monday", which EvenTargetYoubi must
		// match exactly.
		string week = tempNow.DayOfWeek.ToString ();
		
		foreach (BackendlessConsts.EventStageList tempESL in MonoSingleton<ServerManager>.Instance.m_EventStageList) {
			
			if(!tempESL.isEventActive) continue;
			
			// Both ends are inclusive, so an event whose start or end equals the current second is
			// still listed.
			string startDate = tempESL.EventStartDateTime.ToString("yyyy/MM/dd HH:mm:ss");
			string endDate = tempESL.EventEndDateTime.ToString("yyyy/MM/dd HH:mm:ss");
			
			// The dates are compared as strings. This works only because the year-first
			// fixed-width format sorts the same way as time.
			if(tempESL.EventType.Equals("DesignatedDate") && startDate.CompareTo(todayDateTime) <= 0 && endDate.CompareTo(todayDateTime) >= 0){
				
				createEventStageItem(tempESL, localEventStageKeys);

			}
			
			if(tempESL.EventType.Equals("DayOfWeek")	&& week.Equals(tempESL.EvenTargetYoubi) ){
				
				createEventStageItem(tempESL , localEventStageKeys);
			}
		}
		
		// Asks the grid to lay out the new children on its next update.
		m_ItemGrid.GetComponent<UIGrid>().repositionNow = true;
	}

	/// <summary>
	/// A server event gets a row only if at least one active local record has the same scene name.
	/// Otherwise it returns without creating anything.
	/// </summary>
	private void createEventStageItem(BackendlessConsts.EventStageList key, List<string> localEventStageKeys) {


		bool tangible = false;
		foreach(string eachKeys in localEventStageKeys){
			
			GDEEventStageListData tempdat;
			GDEDataManager.DataDictionary.TryGetCustom(eachKeys, out tempdat);
			
			if(!tempdat.isEventActive) continue;
			if(tempdat.EventStageSceneName.Equals(key.EventStageSceneName)){
				tangible = true;
			}
		}
		
		if(!tangible){
			return;
		}
		
		GameObject ESIBtn = null;
		
		// AddChild parents the new row under the grid. The fields set below are read when that
		// row's Start runs.
		ESIBtn = NGUITools.AddChild(m_ItemGrid, m_EventStageItemBtnPrefabs_org);
		ESIBtn.name = ListCount + "_" + m_EventStageItemBtnPrefabs_org.name;
		ESIBtn.GetComponent<EventStageItem>().m_TargetSceneName = key.EventStageSceneName;
		ESIBtn.GetComponent<EventStageItem>().m_TitleLabel.text = key.DispTitle;
		ESIBtn.GetComponent<EventStageItem>().m_DescriptionLabel.text = key.DispDescription;
		ESIBtn.GetComponent<EventStageItem>().m_stageActionPoint = key.ActionPointCost;
		ESIBtn.GetComponent<EventStageItem>().m_CurrentChapterName = key.EventChapterName;
		ESIBtn.GetComponent<EventStageItem>().m_DeadlineDate = key.EventEndDateTime;
		ESIBtn.GetComponent<EventStageItem>().m_EventType = key.EventType;


		
		//クリアした場合
		//Stageデータ確認
		
		if(MonoSingleton<GlobalDataManager> .Instance.dictSaveMapStageData.ContainsKey(key.EventStageSceneName)){
			
			ESIBtn.GetComponent<EventStageItem>().m_StageClearTimes = MonoSingleton<GlobalDataManager> .Instance.dictSaveMapStageData[key.EventStageSceneName].CurrentStageClearTimes;
			
			ESIBtn.GetComponent<EventStageItem>().m_FirstTouchFlg = MonoSingleton<GlobalDataManager> .Instance.dictSaveMapStageData[key.EventStageSceneName].isFirstTouchFlg;
		}

		ListCount--;

		// Overwritten for every row, so the header shows the last created row's chapter.
		m_HeaderLabel.text = key.EventChapterName;
		
		Debug.Log("keys=" + key.DispDescription);

		// The save entry is added after the row has read the save, so a brand-new stage still
		// shows New.
		if( !MonoSingleton<GlobalDataManager> .Instance.dictSaveMapStageData.ContainsKey(key.EventStageSceneName)) {
			CreateDictSaveMapStageData (key);
		}
	}
	
	/// <summary>
	/// Removes and destroys every grid child, re-lays out the empty grid, and resets the scroll
	/// view found above the grid's parent.
	/// </summary>
	private void GridClear(){
		
		List<Transform> tempList = m_ItemGrid.GetComponent<UIGrid>().GetChildList();
		
		
		foreach(Transform tempTransform in tempList){
	        m_ItemGrid.GetComponent<UIGrid>().RemoveChild(tempTransform);  
	        NGUITools.Destroy(tempTransform.gameObject); 
        }
        
        m_ItemGrid.GetComponent<UIGrid>().Reposition();    
        m_ItemGrid.transform.parent.GetComponentInParent<UIScrollView>().ResetPosition();
	}

	/// <summary>
	/// Adds a default save entry: zero clears, stage type 1, stage number 0, next stage not opened,
	/// no tutorial, empty conditions, and clear experience from the record. Empty keys and keys
	/// already present add nothing.
	/// </summary>
	public void CreateDictSaveMapStageData(BackendlessConsts.EventStageList stagedata){


		string Key = stagedata.EventStageSceneName;
		
		if(!MonoSingleton<GlobalDataManager> .Instance.dictSaveMapStageData.ContainsKey(Key) 
		                                                                       && Key != string.Empty)
		{
			//新規データを作る
			GlobalDataManager.MapStageData newData = new GlobalDataManager.MapStageData();
			newData.CurrentStageClearTimes = 0;
			newData.StageType = 1;
			newData.isNextStageOpenedFlg = false;
			newData.StageClearExp = stagedata.StageClearExp;
			newData.StageNo = 0;
			newData.StageName = Key;
			newData.isTutorialPlay = false;
			newData.isTutorialComplate = false;
			newData.Conditions = string.Empty;

			MonoSingleton<GlobalDataManager> .Instance.dictSaveMapStageData.Add(Key , newData );
		}
	}

	private void createEventsLocal(){
		
		// Local mode uses the device clock at minute precision.
		string todayDateTime = System.DateTime.Now.ToString ("yyyy/MM/dd HH:mm");
		string week = System.DateTime.Now.DayOfWeek.ToString ();
		
		GDEDataManager.Init("gde_data");
		
		List<string> keys;
		GDEDataManager.GetAllDataKeysBySchema( "EventStageList", out keys );		
		
		foreach (string eachkey in keys) {
			GDEEventStageListData tempEventStageList;
			GDEDataManager.DataDictionary.TryGetCustom(eachkey, out tempEventStageList);
			
			if(!tempEventStageList.isEventActive) continue;
			
			// The check below compares text. The stored start and end strings must use the same
			// year-first layout as todayDateTime for the window test to follow time order.
			string startDate = string.Format (tempEventStageList.EventStartDateTime , "yyyy/MM/dd HH:mm");
			string endDate = string.Format (tempEventStageList.EventEndDateTime , "yyyy/MM/dd HH:mm");
			
			if(tempEventStageList.EventType.Equals("DesignatedDate") && startDate.CompareTo(todayDateTime) <= 0 && endDate.CompareTo(todayDateTime) >= 0){
				
				createEventStageItemLocal(tempEventStageList);
			}
			
			if(tempEventStageList.EventType.Equals("DayOfWeek")	&& week.Equals(tempEventStageList.EvenTargetYoubi) ){
				
				createEventStageItemLocal(tempEventStageList);
			}
		}
		
		m_ItemGrid.GetComponent<UIGrid>().repositionNow = true;
	}

	/// <summary>
	/// Local variant with no cross-check against other records. The deadline is parsed from the
	/// record string with DateTime.Parse, which throws on text it cannot read as a date.
	/// </summary>
	private void createEventStageItemLocal(GDEEventStageListData key) {
		
		GameObject ESIBtn = null;
		
		ESIBtn = NGUITools.AddChild(m_ItemGrid, m_EventStageItemBtnPrefabs_org);
		ESIBtn.name = ListCount + "_" + m_EventStageItemBtnPrefabs_org.name;
		ESIBtn.GetComponent<EventStageItem>().m_TargetSceneName = key.EventStageSceneName;
		ESIBtn.GetComponent<EventStageItem>().m_TitleLabel.text = key.DispTitle;
		ESIBtn.GetComponent<EventStageItem>().m_DescriptionLabel.text = key.DispDescription;
		ESIBtn.GetComponent<EventStageItem>().m_stageActionPoint = key.ActionPointCost;
		ESIBtn.GetComponent<EventStageItem>().m_CurrentChapterName = key.EventChapterName;
		ESIBtn.GetComponent<EventStageItem>().m_DeadlineDate = DateTime.Parse(key.EventEndDateTime);
		ESIBtn.GetComponent<EventStageItem>().m_EventType = key.EventType;
		
		//クリアした場合
		//Stageデータ確認
		
		if(MonoSingleton<GlobalDataManager> .Instance.dictSaveMapStageData.ContainsKey(key.EventStageSceneName)){
			
			ESIBtn.GetComponent<EventStageItem>().m_StageClearTimes = MonoSingleton<GlobalDataManager> .Instance.dictSaveMapStageData[key.EventStageSceneName].CurrentStageClearTimes;
			
			ESIBtn.GetComponent<EventStageItem>().m_FirstTouchFlg = MonoSingleton<GlobalDataManager> .Instance.dictSaveMapStageData[key.EventStageSceneName].isFirstTouchFlg;
		}
		
		ListCount--;
		
		m_HeaderLabel.text = key.EventChapterName;
		
		Debug.Log("keys=" + key.DispDescription);
		
		if( !MonoSingleton<GlobalDataManager> .Instance.dictSaveMapStageData.ContainsKey(key.EventStageSceneName)) {
			CreateDictSaveMapStageDataLocal (key);
		}
	}

	
	/// <summary>
	/// Same defaults as CreateDictSaveMapStageData, but taken from a local record.
	/// </summary>
	public void CreateDictSaveMapStageDataLocal(GDEEventStageListData stagedata){
		
		
		string Key = stagedata.EventStageSceneName;
		
		if(!MonoSingleton<GlobalDataManager> .Instance.dictSaveMapStageData.ContainsKey(Key) 
		   && Key != string.Empty)
		{
			//新規データを作る
			GlobalDataManager.MapStageData newData = new GlobalDataManager.MapStageData();
			newData.CurrentStageClearTimes = 0;
			newData.StageType = 1;
			newData.isNextStageOpenedFlg = false;
			newData.StageClearExp = stagedata.StageClearExp;
			newData.StageNo = 0;
			newData.StageName = Key;
			newData.isTutorialPlay = false;
			newData.isTutorialComplate = false;
			newData.Conditions = string.Empty;
			
			MonoSingleton<GlobalDataManager> .Instance.dictSaveMapStageData.Add(Key , newData );
		}
	}
}
