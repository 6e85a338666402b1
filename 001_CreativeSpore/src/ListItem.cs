using UnityEngine;

/// <summary>
/// キャラ一覧の1項目。どのキャラかを持つ
/// </summary>
public class ListItem : MonoBehaviour {
	public string m_KeyCharaName;
}
