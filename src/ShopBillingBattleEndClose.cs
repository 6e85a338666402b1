/*
 * Clicking this object destroys the GameObject assigned to m_colseObj.
 */
using UnityEngine;

public class ShopBillingBattleEndClose : MonoBehaviour {
	public GameObject m_colseObj;
	
	void OnClick()
	{
		Destroy(m_colseObj);
	}
}
