/*
 * Tapping the slot stores the slot and its placed item (saveItem, possibly empty) as the current
 * selection in GlobalDataManager.
 */
using UnityEngine;

/// <summary>
/// 編成のスロット。置かれている項目を持つ
/// </summary>
public class ItemBase : MonoBehaviour {
	public GameObject saveItem;

	// タップでこのスロットを選択（置かれている項目があれば入れ替え対象）
	void OnClick(){
		MonoSingleton<GlobalDataManager>.Instance.g_SelectedItemBase = gameObject;
		MonoSingleton<GlobalDataManager>.Instance.g_SelectedItem = saveItem;
	}
}
