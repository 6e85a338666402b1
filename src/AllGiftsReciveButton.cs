/*
 * Claims every eligible pending gift with one tap. It walks the server manager's gift list and
 * asks the server to mark each gift as acquired. Each accepted gift is applied to the local save
 * data, and the gift list and grid are refreshed. Start must run before a click, because it finds
 * the grid that ItemAcquisitioned rebuilds and clears the new-notification counter. After the
 * loop, a dialog reports how many gifts were claimed.
 */
using UnityEngine;

public class AllGiftsReciveButton : MonoBehaviour {

	/// <summary>
	/// Found by name in Start. Its GiftItemGrid component is asked to rebuild after each granted
	/// gift.
	/// </summary>
	private UIGrid m_GiftItemGrid;
	private bool  m_OnceClickFlg;
	// Use this for initialization
	void Start () {
		m_GiftItemGrid = GameObject.Find ("GiftItemGrid").GetComponent<UIGrid>();

		// Opening this screen zeroes the counter that GiftInfoMark reads, so the new-info mark
		// only stays if unclaimed gifts remain.
		GlobalDataManager.gSaveGameData.AllUserNotificationNewInfoCount = 0;

		DialogManager.Instance.SetLabel ("Yes", "No", "Close");
	}

	void OnClick()
	{

		// A single tap is allowed for the life of this button, unless the server refused a gift.
		if (m_OnceClickFlg) return;
		
		bool getServerFlag = false;
		int getFlagCount = 0;
		
		m_OnceClickFlg = true;

		foreach (BackendlessConsts.UserPrivateGifts gift in MonoSingleton<ServerManager>.Instance.m_UserPrivateGifts) {
			
			// Only gifts that are non-null, have an object id, are not yet granted locally and are
			// active are sent to the server. The others are skipped without touching either flag.
			if(gift != null && gift.ObjectId != string.Empty
			   && !gift.isLocalAcquisitioned && gift.isActive){
				
				// getServerFlag holds the latest server answer. After the loop it is false if a
				// refusal broke the loop, and also when no gift was eligible at all.
				getServerFlag = MonoSingleton<ServerManager>.Instance.AcquisitionedGifts(gift.ObjectId);
				
				if(getServerFlag){
					ItemAcquisitioned(gift);
					// Marking the gift locally keeps a later tap of this button or of its row from
					// granting it twice.
					gift.isLocalAcquisitioned = true;
					getFlagCount ++;
				} else {
					// Stops at the first server refusal. Gifts claimed before it stay granted and
					// counted, and the button can be tapped again.
					m_OnceClickFlg = false;
					break;
				}
			}
		}
		
		if(getFlagCount > 0){
			// With three accepted gifts the message carries the count 3. If none was accepted, no
			// dialog appears.
			DialogManager.Instance.ShowSubmitDialog("ギフト取得" ,  string.Empty + getFlagCount + "件のギフトを受け取りました。" , (bool result) => {
				Debug.Log ("gift get");
			});
			
			// The unclaimed count is cleared only when no gift was refused.
			if(getServerFlag){
				GlobalDataManager.gSaveGameData.UnacquiredGiftsCount = 0;
			}
		}
	}

	/// <summary>
	/// Applies one gift by its type string. "Charactor" adds a character only when GiftId is
	/// non-empty. "PlatinumTicket" adds the quantity to platinum gacha tickets. "Item" goes to
	/// owned items. "JewelyPresent" adds the quantity to both the current and the present jewel
	/// counts. Any other type changes nothing but still triggers the sync and refresh below.
	/// </summary>
	private void ItemAcquisitioned(BackendlessConsts.UserPrivateGifts GiftItem){

		string acquisitionedItemName = string.Empty;

		if(GiftItem.GiftType.Equals("Charactor") && GiftItem.GiftId != string.Empty){
			//キャラ追加処理 in GlobalDataManager.newCharaAdd
			MonoSingleton<GlobalDataManager> .Instance.newCharaAdd(GiftItem.GiftId );
			acquisitionedItemName = "Charactor";
		}

		if(GiftItem.GiftType == "PlatinumTicket"){
			GlobalDataManager.gSaveGameData.Now_GachaTicketPlatinum += GiftItem.GiftQuantity;
			acquisitionedItemName = "PlatinumTicket";
		}

		if(GiftItem.GiftType.Equals("Item")){
			AddOwnersItem(GiftItem.GiftId, GiftItem.GiftQuantity);
			acquisitionedItemName = "Item";
		}

		if(GiftItem.GiftType.Equals("JewelyPresent")){
			GlobalDataManager.gSaveGameData.JewelyNow += GiftItem.GiftQuantity;
			GlobalDataManager.gSaveGameData.JewelyPresent += GiftItem.GiftQuantity;
		}
		
		// Pushes the save data to the server, then reloads gifts and rebuilds the grid. This
		// happens once per granted gift, not once per tap.
		MonoSingleton<ServerManager> .Instance.sendBaseInfo();
		
		MonoSingleton<ServerManager>.Instance.getGifts ();
		m_GiftItemGrid.gameObject.GetComponent<GiftItemGrid>().setItemValue ();

		Debug.Log("Reposition");
	}

	/// <summary>
	/// Adds Quantity to the owned-item entry keyed by the gift id, creating the entry if it is
	/// absent. A new entry gets GetOder incremented once and RetentionNumber increased by Quantity
	/// from the values its constructor leaves.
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
