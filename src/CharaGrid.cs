/*
 * Fills an NGUI grid with one list item for each obtained character. The grid is rebuilt at Start
 * and again whenever this object becomes visible to a camera. Each rebuild first destroys the
 * grid's children. It then adds a ListItem0 child for every saved status whose get flag is set,
 * and fills its sprite, level, cost, team and new labels. Finally it repositions the grid and
 * resets the parent scroll view.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharaGrid : MonoBehaviour {

	//オブジェクト取得用
	private GameObject m_Item;							//アイテム
	public UIGrid m_ItemGrid;							//アイテム入れるパネル取得用

	//Item参照用
	UISprite m_CharaSprite;
	GameObject m_TeamLabel;
	UILabel    m_LevelLabel;
	UILabel    m_ProductCost;


	//Gridのセット
	void Start () {
		m_ItemGrid = this.gameObject.GetComponent<UIGrid>();

		setItemValue();

	}

    //カメラが映ったときにもセットする
    void OnBecameVisible()
    {
        setItemValue();
    }

	//キャラ一覧のセット
	public void setItemValue(){

		// Numbers items from 1 in dictionary order, so they are named ListItem1, ListItem2 and so
		// on. The count rises only for obtained characters, so the numbers have no gaps.
		int count = 1;

		GridClear();

		foreach (KeyValuePair<string,GlobalDataManager.saveCharaStatus> chara in GlobalDataManager.dictSaveCharaStatus)
		{
			if(chara.Value.isGetFlg)
			{
				m_Item = null;
				// NGUITools.AddChild parents the new item under this grid object, so the
				// Reposition call after the loop lays it out with the others.
				m_Item = NGUITools.AddChild (this.gameObject,Resources.Load<GameObject>("ListItem0"));

				//オブジェクトを取得
				//(キャラテクスチャ)
				m_CharaSprite = m_Item.transform.FindChild("CharaSprite").GetComponent<UISprite>();
				//(チームラベル)
				m_TeamLabel = m_Item.transform.FindChild("TeamLabel").gameObject;
				//(レベルラベル)
				m_LevelLabel = m_Item.transform.FindChild ("LevelLabel").GetComponent<UILabel> ();
				//(紋章力)
				m_ProductCost = m_Item.transform.FindChild ("ManaLabel").GetComponent<UILabel> ();

				//タップしたとき縮小する処理を追加
		        m_Item.GetComponent<UIButton>().tweenTarget = m_Item;

				//名前
				m_Item.name = "ListItem"+count;
				
				//CharaStatusのKey
				m_Item.GetComponent<ListItem>().m_KeyCharaName = chara.Value.key_CharaName;

				//タグ
				m_Item.tag = "PopupButton1";//ポップアップのボタンタグ

				//チーム入りしてたら表示、していなかったら非表示
				bool teamJoin = false;
				teamJoin = chara.Value.isTeamJoin == true ? true : false;
				m_TeamLabel.gameObject.SetActive(teamJoin);

				//新規だったら表示
				bool isNewDisp = false;
				isNewDisp = chara.Value.NewDispFlg == true ? true : false;
				m_Item.transform.FindChild ("NewLabel").gameObject.SetActive (isNewDisp);

				//レベル
				m_LevelLabel.text = "Lv."+chara.Value.Level; 
				//紋章力
				m_ProductCost.text = chara.Value.nowProductCost+string.Empty;
				
				count++;

				// キャラベースマスタからキャラ名を取得
				m_CharaSprite.spriteName = GlobalDataManager.dictCharaStatus[chara.Value.key_CharaName].ItemNameClass1;

                //ボタンの通常スプライトもキャラのスプライトにする
				m_Item.GetComponent<UIButton>().normalSprite = GlobalDataManager.dictCharaStatus[chara.Value.key_CharaName].ItemNameClass1;
				
			}
		}
		
		//グリッド更新
		m_ItemGrid.repositionNow = true;
		m_ItemGrid.Reposition ();

		//Grid内のScrollViewをリセット(グリッドを見たときにリセットされていない場合がある)
		this.transform.parent.GetComponentInParent<UIScrollView> ().ResetPosition ();
	}

	//グリッドのクリアし子要素全削除
	void GridClear(){
		// Each child is taken out of the grid before it is destroyed, so the Reposition that
		// follows no longer counts it.
		List<Transform> childs = m_ItemGrid.GetChildList ();
		foreach(Transform chara in childs)
		{
			m_ItemGrid.RemoveChild(chara);
			NGUITools.Destroy(chara.gameObject);
		}
		m_ItemGrid.Reposition ();

		//Grid内のScrollViewをリセット(グリッドを見たときにリセットされていない場合がある)
		this.transform.parent.GetComponentInParent<UIScrollView> ().ResetPosition ();
	}
	
	// Update is called once per frame
	void Update () {

	}
}
