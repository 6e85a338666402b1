/*
 * One row of the gift list, given its data through m_GiftItemData before Start. Start shows the
 * message, the year-first start date, the title, and an icon whose sprite name is the gift id.
 * GiftItemOnclick asks the server to mark the gift acquired. If the server accepts, the row grants
 * the gift locally, shows a dialog naming its type, syncs, refreshes the list and grid, and lowers
 * the new-notification count.
 */
using UnityEngine;

public class GiftItem : MonoBehaviour {

	//data setup
	public string m_GiftID;
	public string m_objectId;
	public UISprite m_IconSprite;
	public UILabel m_InfoLabel;
	public UILabel m_DayLabel;
	public UILabel m_ItemNameLabel;
	
	private UIGrid m_GiftItemGrid;
	private bool m_isOnceFlg;

	public BackendlessConsts.UserPrivateGifts m_GiftItemData;
	// Use this for initialization
	void Start () {
		m_GiftItemGrid = GameObject.Find ("GiftItemGrid").GetComponent<UIGrid>();
		init ();
	}

	private void init(){

		// Without data the row keeps its prefab labels, and a tap grants nothing.
		if(m_GiftItemData == null){
			return;
		}

		m_InfoLabel.text = m_GiftItemData.DispMassage;
		m_DayLabel.text = m_GiftItemData.StartDate.ToString("yyyy/MM/dd");
		m_ItemNameLabel.text = m_GiftItemData.DispTitle;
		m_IconSprite.spriteName = m_GiftItemData.GiftId;

		DialogManager.Instance.SetLabel ("Yes", "No", "Close");
	}

	//タッチ無効化
	public void GiftItemOnclick(){
		if (m_isOnceFlg) {
						return;
				}

		bool getServerFlag = false;
		// The flag is set before the server call and never cleared in this class, so even a
		// refused claim leaves this row unclickable.
		m_isOnceFlg = true;
		if(m_GiftItemData != null && m_GiftItemData.ObjectId != string.Empty){
			getServerFlag = MonoSingleton<ServerManager>.Instance.AcquisitionedGifts(m_GiftItemData.ObjectId);
			// Stores the server answer, so a refused gift stays unclaimed locally and
			// AllGiftsReciveButton can still claim it.
			m_GiftItemData.isLocalAcquisitioned = getServerFlag;
		}

		if(getServerFlag){
			ItemAcquisitioned();
		}
	}
	
	/// <summary>
	/// Grants by type like the bulk button's per-gift method, and also names the type in the
	/// dialog. Any other type leaves the name empty.
	/// </summary>
	private void ItemAcquisitioned(){

		string acquisitionedItemName = string.Empty;
		//キャラならば
		if(m_GiftItemData.GiftType.Equals("Charactor") && m_GiftItemData.GiftId != string.Empty){
			//キャラ追加処理 in GlobalDataManager.newCharaAdd
			MonoSingleton<GlobalDataManager> .Instance.newCharaAdd(m_GiftItemData.GiftId );
			acquisitionedItemName = "Charactor";
		}
		
		if(m_GiftItemData.GiftType.Equals("PlatinumTicket")){
			GlobalDataManager.gSaveGameData.Now_GachaTicketPlatinum += m_GiftItemData.GiftQuantity;
			acquisitionedItemName = "PlatinumTicket";
		}
		
		if(m_GiftItemData.GiftType.Equals("Item")){
			AddOwnersItem(m_GiftItemData.GiftId, m_GiftItemData.GiftQuantity);
			acquisitionedItemName = "Item";
		}

		if(m_GiftItemData.GiftType.Equals("JewelyPresent")){
			GlobalDataManager.gSaveGameData.JewelyNow += m_GiftItemData.GiftQuantity;
			GlobalDataManager.gSaveGameData.JewelyPresent += m_GiftItemData.GiftQuantity;
			acquisitionedItemName = "JewelyPresent";
		}

		DialogManager.Instance.ShowSubmitDialog("ギフト取得" ,  string.Empty + acquisitionedItemName + "をＧＥＴしました！",(bool result) => {
			Debug.Log (string.Empty);
		});

		MonoSingleton<ServerManager> .Instance.sendBaseInfo();

		MonoSingleton<ServerManager>.Instance.getGifts ();
		m_GiftItemGrid.gameObject.GetComponent<GiftItemGrid>().setItemValue ();
		Debug.Log("Reposition");

		// Decremented only while positive, so the counter never drops below zero.
		if(GlobalDataManager.gSaveGameData.AllUserNotificationNewInfoCount > 0){
			GlobalDataManager.gSaveGameData.AllUserNotificationNewInfoCount --;
		}
	}

	/// <summary>
	/// Adds Quantity to the owned-item entry for the gift id, creating it with GetOder incremented
	/// once when absent.
	/// </summary>
	private void AddOwnersItem(string itemName, int Quantity){
		if(MonoSingleton<GlobalDataManager>.Instance.dictSaveOwnedItems.ContainsKey(itemName)){
			MonoSingleton<GlobalDataManager>.Instance.dictSaveOwnedItems[itemName].RetentionNumber += Quantity;
		}else{
			GlobalDataManager.OwnedItems newItem = new GlobalDataManager.OwnedItems();
			newItem.Name = itemName;
			newItem.GetOder ++;
			newItem.RetentionNumber += Quantity;
			MonoSingleton<GlobalDataManager>.Instance.dictSaveOwnedItems.Add(itemName, newItem);
		}
	}
}
