/*
 * Builds one draggable formation item for each character on the team when the panel starts. It
 * walks the global character line mapping and skips slots whose value is empty or has no saved
 * status. For each remaining character it loads the Item0 resource under this panel and pins it to
 * the scene object named by the slot key, and that object records the item as its saved item.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharaBtnPanelCtrl : MonoBehaviour {

	//オブジェクト取得用
	private GameObject m_Item;							//アイテム
	private UIPanel m_Panel;							//アイテム入れるパネル取得用

	// Use this for initialization
	void Start () {
	
		m_Panel = GetComponent<UIPanel>();

		setItems();
	}

	void setItems(){
		foreach ( KeyValuePair<string,string> charaLine in MonoSingleton<GlobalDataManager>.Instance.g_CharaLine)
		{
			if(charaLine.Value == string.Empty){
				continue;
			}
			if(!GlobalDataManager.dictSaveCharaStatus.ContainsKey(charaLine.Value)){
				continue;
			}
			
			//参加中のキャラはアイテム作る
			if (GlobalDataManager.dictSaveCharaStatus[charaLine.Value].isTeamJoin){
				m_Item = null;
				m_Item = Instantiate (Resources.Load<GameObject>("Item0")) as GameObject;
				m_Item.GetComponent<DragDropItemFormation>().m_KeyCharaName = charaLine.Value;
				m_Item.transform.GetChild(0).GetComponentInChildren<UISprite>().spriteName =  MonoSingleton<GlobalDataManager>.Instance.getCharaSpriteName (charaLine.Value);
				
				// The slot key gives the name of a scene object. The item is placed at that
				// object's position and returns there when dropped. If Find returns null, the
				// position access below throws.
				GameObject objedt = GameObject.Find(MonoSingleton<GlobalDataManager>.Instance.getChraLineRetObj (charaLine.Key));
				m_Item.GetComponent<DragDropItemFormation> ().ReturnObject = objedt;
				m_Item.transform.parent =  m_Panel.transform;
				
				
				m_Item.transform.position = objedt.transform.position;
				m_Item.transform.localScale = new Vector3(1,1,1);
				
				m_Item.name = charaLine.Key;
				objedt.GetComponent<ItemBase> ().saveItem = m_Item;
				
			}

		}

	}
}
