/*
 * Reveals one result item by first showing a treasure box. After a staggered delay it plays a
 * flash and swaps the box for the item sprite.
 */
using UnityEngine;

public class GetItemStageResult : MonoBehaviour {
	
	public	float 			m_ItemDispNo;
	public	string			m_spriteName;
	private	TweenAlpha		m_FlashSprite;
	private	GameObject		m_TresureBoxSprite; 
	private GameObject		m_GetItemSprite;	
	
	void Start () {
		m_GetItemSprite		= transform.FindChild("GetItemSprite").gameObject;
		m_FlashSprite 		= transform.FindChild("FlashSprite").GetComponent<TweenAlpha>() ;
		m_TresureBoxSprite	= transform.FindChild("TresureBoxSprite" ).gameObject ;
		
		m_GetItemSprite.GetComponent<UISprite>().spriteName	= m_spriteName;
		m_TresureBoxSprite.SetActive(true);
		m_GetItemSprite.SetActive(false);
		m_FlashSprite.gameObject.SetActive(false);
		// The fixed 1-second delay plus DelayDisp's delay gives the total wait before the flash.
		Invoke("DelayDisp", 1f);
	}
	
	private void DelayDisp(){
		// Each slot waits 0.4 seconds longer than the one before; slot 2 waits 0.8 + 0.5 = 1.3
		// seconds, so it flashes 2.3 seconds after Start.
		float delayTime =	(m_ItemDispNo*0.4f)+0.5f;
		Invoke("PlayFlash",delayTime);
	}
	
	private void PlayFlash(){
		m_FlashSprite.gameObject.SetActive(true);
		// The tween is reset before playing so the flash starts from its first alpha each time.
		m_FlashSprite.ResetToBeginning();
		m_FlashSprite.enabled =true;
		m_FlashSprite.PlayForward();
		//切り替え
		m_TresureBoxSprite.SetActive(false);
		m_GetItemSprite.SetActive(true);	
	}

}
