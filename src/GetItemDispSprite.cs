/*
 * Shows the current number of collected items and pulses the sprite between scale 1 and 1.5. After
 * 1 second it tweens back to scale 1 once.
 */
using UnityEngine;

public class GetItemDispSprite : MonoBehaviour {
	
	public 	UILabel m_GetItemCountDisp;
	
	public void ItemGet(){
		//テキストを代入
		m_GetItemCountDisp.text = MonoSingleton<GlobalDataManager>.Instance.g_BattleData.getItems.Count.ToString();
		//サイズを起動
		TweenScale.Begin(gameObject ,0.2f,Vector3.one);
		gameObject.GetComponent<TweenScale>().from 	= Vector3.one;
		gameObject.GetComponent<TweenScale>().to 	= new Vector3(1.5f	,1.5f	,1f);
		gameObject.GetComponent<TweenScale>().style = UITweener.Style.PingPong;		
		Invoke("init" , 1.0f);
	}
	
	private void init(){
		TweenScale.Begin(gameObject ,0.4f,Vector3.one);
		gameObject.GetComponent<TweenScale>().to 	= Vector3.one;
		gameObject.GetComponent<TweenScale>().style = UITweener.Style.Once;	
	}
}
