using UnityEngine;

public class charaAdd : MonoBehaviour {

	//追加するキャラ名
	public string AddCharaName;

	public void addChara(){

		//追加したいキャラ名をそのままAddメソッド内で記入すれば取得、保管してくれる。
		MonoSingleton<GlobalDataManager>.Instance.newCharaAdd(AddCharaName);
	}


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
