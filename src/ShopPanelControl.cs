/*
 * Keeps the panel's state through updateMessage. While idle, only "show" activates the panel and
 * returns true. While showing, it returns true until close deactivates the panel; the next message
 * then returns false and resets the panel to idle.
 */
using UnityEngine;

class ShopPanelControl: BaseObject
{
	public bool m_isClose;
	bool m_isShowing;

	//実行
	public void close(){
		gameObject.SetActive (false);
		m_isClose = true;
	}
	
	//メッセージ次第で処理を分岐させる。
	public override bool updateMessage( string message, string[] parameters )
	{	
		if(!m_isShowing){
			switch(message)
			{
			case "show":
				gameObject.SetActive(true);
				m_isClose = false;
				m_isShowing = true;
				return true;
			}
			return false;
		}else{
			if(!m_isClose){
					return true;
				}else{
				m_isShowing = false;
				return false;
			}
		}
    }
}
