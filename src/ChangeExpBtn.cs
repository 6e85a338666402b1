using UnityEngine;

/// <summary>
/// 経験値アイテム交換ボタン
/// </summary>
public class ChangeExpBtn : MonoBehaviour {

	/// <summary>
	/// 交換する経験値アイテム（CommonYesNoDialog が選択中のものを持つ）
	/// </summary>
	public enum ExpItem
	{
	};
}
