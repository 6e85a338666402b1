using UnityEngine;

/// <summary>
/// マップに置いたアイテムの固有ID
/// 取ったアイテムはステージのPlacementItemUIDに記録され、次から置かれない
/// </summary>
public class ItemUID : MonoBehaviour {
	public string uid = string.Empty;
}
