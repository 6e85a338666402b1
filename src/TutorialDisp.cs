/*
 * Shows or hides one tutorial marker for a single stage, based on that stage's saved tutorial
 * flags. Start always hides it first, and DispNavi then sets it visible or hidden only when the
 * current stage equals TargetStageName. Update hides it again once that stage's tutorial is marked
 * complete.
 */
using UnityEngine;

public class TutorialDisp : MonoBehaviour
{
	public enum DispMode
	{
		TutorialPlayNow,		// いま訓練してます状態
		TutorialPlayComplate,	// 訓練完了
	}
	public bool isFirstDisp = true;
	public DispMode m_DispMode;
	
	public string TargetStageName = "BattleGrassland001_01_01";

	void Start()
	{
		// 画近くでは非表示から指定をする
		gameObject.SetActive(false);
		
		// With isFirstDisp false, the object stays hidden until something calls DispNavi.
		if (isFirstDisp)
		{
			DispNavi();
		}
	}
	
	public void DispNavi()
	{
		// The inspector value is trimmed, so stray spaces don't block the match with the saved
		// stage name.
		if (TargetStageName.Trim() != GlobalDataManager.gSaveGameData.CurrentStageName)
		{
			return;
		}
	
		bool isTutorialPlay = false;
		bool isTutorialComplate = false;
		bool isNextStageOpenedFlg = false;
		
		// With no saved stage data, all three flags stay false, so either mode ends up hidden.
		if (MonoSingleton<GlobalDataManager>.Instance.dictSaveMapStageData != null 
		    && MonoSingleton<GlobalDataManager>.Instance.dictSaveMapStageData.Count > 0)
		{
			isTutorialPlay = MonoSingleton<GlobalDataManager>.Instance.dictSaveMapStageData[TargetStageName].isTutorialPlay;						// ステージ訓練中かどうかのフラグ
			isTutorialComplate = MonoSingleton<GlobalDataManager>.Instance.dictSaveMapStageData[TargetStageName].isTutorialComplate;
			isNextStageOpenedFlg = MonoSingleton<GlobalDataManager>.Instance.dictSaveMapStageData[TargetStageName].isNextStageOpenedFlg;
		}
		
		switch (m_DispMode)
		{
		case DispMode.TutorialPlayNow:
			if (isTutorialPlay && !isTutorialComplate)
			{
				gameObject.SetActive(true);		
			}
			else 
			{
				gameObject.SetActive(false);		
			}
			break;
		
		// This mode needs both the tutorial flag and the next-stage flag; completion is not
		// checked here.
		case DispMode.TutorialPlayComplate:
			if (isTutorialPlay && isNextStageOpenedFlg)
			{
				gameObject.SetActive(true);		
			}
			else 
			{
				gameObject.SetActive(false);		
			}
			break;
		}
	}
	
	public void HideNavi()
	{
		gameObject.SetActive(false);
	}
	
	void Update()
	{
		if (TargetStageName.Trim() != GlobalDataManager.gSaveGameData.CurrentStageName)
		{
			return;
		}
	
		bool isTutorialComplate = false;
		bool isNextStageOpenedFlg = false;
		
		isTutorialComplate = MonoSingleton<GlobalDataManager>.Instance.dictSaveMapStageData[TargetStageName].isTutorialComplate;
		isNextStageOpenedFlg = MonoSingleton<GlobalDataManager>.Instance.dictSaveMapStageData[TargetStageName].isNextStageOpenedFlg;
		
		if (isTutorialComplate)
		{
			gameObject.SetActive(false);	
		}
	}
}
