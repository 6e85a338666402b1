/*
 * Hides this object at start once the saved tutorial-complete flag reads true.
 */
using UnityEngine;

public class TutrialCheckDisp : MonoBehaviour {

	void Start () {
		
		// 初見プレイヤーへのチュートリアルが視聴済みの場合は非表示になる
		bool isTutorial_Complate = bool.Parse(PlayerPrefs.GetString("isTutorial_Complate", "false"));
		if (isTutorial_Complate)
		{
			gameObject.SetActive(false);	
		}
	}
}
