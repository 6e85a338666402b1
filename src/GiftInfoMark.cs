/*
 * Shows the info mark while there are new notifications or unclaimed gifts. Start sets the initial
 * state, and Update rechecks every frame, so the mark hides as soon as the gift screens zero both
 * counters.
 */
using UnityEngine;

public class GiftInfoMark : MonoBehaviour {

	public GameObject m_InfoMarkSprite;

	// Use this for initialization
	void Start () {
		int getCount = GlobalDataManager.gSaveGameData.AllUserNotificationNewInfoCount;
		int getGiftCount =  GlobalDataManager.gSaveGameData.UnacquiredGiftsCount;

		// Either counter above zero shows the mark. Zero or negative values in both hide it.
		if(getGiftCount > 0
		    ||getCount > 0){
			m_InfoMarkSprite.SetActive(true);
		} else {
			m_InfoMarkSprite.SetActive(false);
		}

	}
	
	// Update is called once per frame
	void Update () {

		int getCount = GlobalDataManager.gSaveGameData.AllUserNotificationNewInfoCount;
		int getGiftCount =  GlobalDataManager.gSaveGameData.UnacquiredGiftsCount;
		
		if(getGiftCount > 0
		   ||getCount > 0){
			m_InfoMarkSprite.SetActive(true);
		} else {
			m_InfoMarkSprite.SetActive(false);
		}
	}
}
