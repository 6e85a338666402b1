/*
 * Spawns the player's supporter characters when buttons are pressed. Start fills the supporters
 * array, in list order, with prefabs loaded from Resources for each supporter entry in
 * GlobalDataManager. selectBtn maps a pressed button to an array index and calls Spawn. Update
 * only shows or hides the max-count label, based on the global supporter count.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 自軍スポーンクラス
/// </summary>
public class SpawnerSupporter : MonoBehaviour {
	
	public GameObject [] supporters;
	public float spawnTime = 1f;		// The amount of time between each spawn.
	public float spawnDelay = 1f;		// The amount of time before spawning starts.
	public GameObject Supporter_solder;
	private GameObject p_parent;
	public int charaSu;	                   // キャラクターの数
	
	public float zoomSizeMin = 1.0f;	  
	public float zoomSizeMax = 3.0f;	  
	
	public Vector3 oldSize;
	public float size;
	
	public UIButton m_charaBtn1;
	public UIButton m_charaBtn2;
	public UIButton m_charaBtn3;
	public UIButton m_charaBtn4;
	public UIButton m_charaBtn5;
	public UIButton m_charaBtn6;
	
	private GameObject m_CharaApperMaxLabel;
	
	void Awake () {
		
		Supporter_solder = GameObject.Find ("Supporter_solder");
		p_parent = GameObject.Find("BaseUI");
		oldSize =new Vector3(0.02f , 0.02f , 0.02f);
	}
	
	// キャラクター配置設定
	void Start () {
		// CharaApperMaxLabelを見えなくしたい。
		m_CharaApperMaxLabel = GameObject.Find("CharaApperMaxLabel"); 
		
		// グローバルデータ取得
		List<GlobalDataManager.SupporterCharInfo> speciallyCharaList = MonoSingleton<GlobalDataManager>.Instance.getSupporterCharaInfo();
		int i = 0;
		GameObject tempSpiteAnime;
		// Entry i of the global list goes into slot i of supporters, so the array must already
		// have at least as many slots as the list has entries, or SetValue throws. A null
		// AnimeSpriteName leaves its slot null.
		foreach (GlobalDataManager.SupporterCharInfo data in speciallyCharaList) {
			// アサインしてくるためには画像がなければだめ。アサインされない
			if(data.AnimeSpriteName != null){
				tempSpiteAnime = Resources.Load<GameObject>(data.AnimeSpriteName);
			}else{
				tempSpiteAnime = null;
			}
			supporters.SetValue(tempSpiteAnime,i);
			i++;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// キャラアップ画像が見れなかったら処理しない
		if(m_CharaApperMaxLabel==null){return;}
		
		// 出現上限を超えていたら、ここで表示
		if(MonoSingleton<GlobalDataManager>.Instance.g_CharaApperCountSupporter >= MonoSingleton<GlobalDataManager>.Instance.g_CharaApperCountMax){
			// Shown once the global supporter count reaches g_CharaApperCountMax; Update does
			// nothing if the label was not found at Start.
			m_CharaApperMaxLabel.SetActive(true);
		}else{
			m_CharaApperMaxLabel.SetActive(false);
		}
	}
	
	/// <summary>
	/// ボタン判定から該当物プレファブを参照してスポーン開始
	/// </summary>
	/// <param name="go"></param>
	public void selectBtn(GameObject go){
		int supporterIndex = 0;
		// The index is the last character of the button's name; for example, a button named
		// CharaBtn3 spawns supporters[3]. Only 0 to 9 can be chosen, and a name ending in a
		// non-digit makes int.Parse throw.
		supporterIndex = int.Parse(go.name.Substring(go.name.Length - 1,1));
		Spawn(supporterIndex);
	}
	
	// 生成処理
	void Spawn (int supporterIndex) {
		// No cap check happens here; the global count is only raised afterwards and read by Update
		// for the label. The clone is then renamed to the prefab's name, which drops Unity's
		// (Clone) suffix.
		GameObject go = (GameObject)Instantiate(supporters[supporterIndex], transform.position, transform.rotation);
		// キャラクターの名前をオブジェクトにつけておく
		go.name = supporters[supporterIndex].name;
		GameObject goAttackErea = new GameObject(go.name + "AttackErea" + charaSu);
		go.transform.parent = p_parent.transform;
		goAttackErea.transform.parent = p_parent.transform;
		goAttackErea.transform.localScale = new Vector3(1, 1, 1);
		Vector3 moveVec = go.transform.position;
		moveVec.z = Random.Range (1f,3f) * -2f;
		go.transform.position = moveVec;
		go.transform.localScale *= p_parent.transform.localScale.x;
		goAttackErea.transform.localScale *= p_parent.transform.localScale.x;
		
		// 試験的に付与。
		goAttackErea.AddComponent<BoxCollider2D>();
		goAttackErea.AddComponent<CharaAttackController>();
		//　攻撃判定をするリソースから親リソースの参照持たせる。
		goAttackErea.GetComponent<CharaAttackController>().m_baseObject = go;
		
		go.GetComponent<CharaController>().AttackEreaObject = goAttackErea;
		
		charaSu ++;
		MonoSingleton<GlobalDataManager>.Instance.g_CharaApperCountSupporter ++;
	}
}
