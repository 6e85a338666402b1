/*
 * Builds the gift list: it fills the grid with one row per gift in the server manager's user gift
 * list that is active and not yet claimed locally. Start asks the server manager for gifts and
 * then builds the list, and OnBecameVisible rebuilds it. Each build clears the old rows, adds a
 * "GiftItem" prefab row for each gift that qualifies and gives that row its gift record. It then
 * lays out the grid, scrolls back to the top, shows the no-gifts label if no rows were made, and
 * refreshes the widgets 0.1 s later.
 */
using UnityEngine;
using System.Collections.Generic;

public class GiftItemGrid : MonoBehaviour {

	public GameObject m_NoGiftsLabel;
	private GameObject m_Item;
	public UIGrid m_ItemGrid;
	private UISprite m_IconSprite;
	private GameObject m_InfoLabel;
	private UILabel m_ItemNameLabel;
	private GameObject m_GiftScrollView;
	// Use this for initialization
	void Start () {
		// The public grid reference is replaced here by the UIGrid on this same object.
		m_ItemGrid = gameObject.GetComponent<UIGrid>();
		m_GiftScrollView = GameObject.Find("GiftScrollView");
		MonoSingleton<ServerManager>.Instance.getGifts();
		setItemValue();
	}

	/// <summary>
	/// Raises the became visible event.
	/// </summary>
	void OnBecameVisible() {
		setItemValue();
	}

	public void setItemValue(){
		m_NoGiftsLabel.SetActive(false);
		// i numbers the rows GiftItem1, GiftItem2 and so on, so it ends one above the count of
		// rows made.
		int i = 1;
		// Clearing first keeps repeated calls from stacking duplicate rows.
		GridClear();
		foreach (BackendlessConsts.UserPrivateGifts ugifts in MonoSingleton<ServerManager>.Instance.m_UserPrivateGifts)
		{
			string DeadlineDate = ugifts.DeadlineDate.ToString ("yyyy/MM/dd");
			string StartDate = ugifts.StartDate.AddHours (-1).ToString ("yyyy/MM/dd");
			if (ugifts.isActive && !ugifts.isLocalAcquisitioned)
			{
				//アイテム格納
				m_Item = null;
				m_Item = NGUITools.AddChild(
					gameObject, 
					(GameObject)Resources.Load("GiftItem", typeof(GameObject))
					);
				
				m_Item.name = "GiftItem" + i;

				// StageInfoItem switches buttons on and off by this tag, so gift rows are switched
				// along with them.
				m_Item.tag = "PopupButton1";
				
				GiftItem gift = m_Item.GetComponent<GiftItem>();

				gift.m_GiftItemData = ugifts;

				i ++;
			}
		}
		m_ItemGrid.Reposition();

		//更新時はいったん先頭に戻る
		transform.parent.GetComponentInParent<UIScrollView>().ResetPosition();
		// The label is keyed to the rows made, so a list of only claimed or inactive gifts
		// shows the label too.
		if(i == 1){
			m_NoGiftsLabel.SetActive(true);
		}
	
		// Invoke calls by method name, so renaming redraw breaks this call.
		Invoke("redraw", 0.1f);
	}
	
	private void redraw(){
		NGUITools.ExecuteAll<UIWidget>(m_ItemGrid.gameObject, "Start");
		NGUITools.ExecuteAll<UIWidget>(gameObject.transform.parent.gameObject, "Start");
	}

	public void GridClear() {
		List<Transform> children =  m_ItemGrid.GetChildList();
		
		foreach (Transform child in children) {
			NGUITools.Destroy(child.gameObject);
		}
		
		m_ItemGrid.Reposition();
		transform.parent.GetComponentInParent<UIScrollView>().ResetPosition();
	}

	public void RemoveChild (GiftItem child)
	{
		// Destroy only takes effect at the end of the frame, so the row is detached first and the
		// Reposition below lays out only the remaining rows.
		child.gameObject.transform.parent = null;
		NGUITools.Destroy(child.gameObject);
		m_ItemGrid.Reposition();
	}
}
