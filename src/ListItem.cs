/*
 * Tapping the entry clears the NEW mark of its character, records the entry as the selected status
 * item, and opens the character status popup.
 */
using UnityEngine;

/// <summary>
/// キャラ一覧の1項目。どのキャラかを持ち、タップでそのキャラのステータスを開く
/// </summary>
public class ListItem : MonoBehaviour {
	public string m_KeyCharaName;

	// タップ　見たのでNEW表示を消し、ステータス画面を開く
	void OnClick(){
		GlobalDataManager.dictSaveCharaStatus[m_KeyCharaName].NewDispFlg = false;
		MonoSingleton<GlobalDataManager>.Instance.g_SelectedStatusItem = gameObject;
		MonoSingleton<SceneManager>.Instance.ShowPopupSceneSecond("SceneCharaStatus");
	}
}
