using UnityEngine;

/// <summary>
/// 街のアイテムポップアップのボタン（"CityItemBtn"）
/// </summary>
public class PopupCityItemOpen : MonoBehaviour {

	/// <summary>
	/// ポップアップ表示中フラグ（表示中はプレイヤーが止まる）
	/// </summary>
	public bool m_isCityItemPopupDisp = false;
}
