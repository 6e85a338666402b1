using UnityEngine;

/// <summary>
/// 編成のスロット。置かれている項目を持つ
/// </summary>
public class ItemBase : MonoBehaviour {
	public GameObject saveItem;
}
