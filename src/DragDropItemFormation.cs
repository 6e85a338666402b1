using UnityEngine;

/// <summary>
/// 編成に並べたキャラの項目
/// </summary>
public class DragDropItemFormation : MonoBehaviour {
	public string m_KeyCharaName;

	/// <summary>
	/// 戻り先（置かれているスロットのItemBase）
	/// </summary>
	public GameObject ReturnObject;

	// タップで置かれているスロットを選択
	void OnClick(){
		ReturnObject.SendMessage("OnClick");
	}
}
