using UnityEngine;

/// <summary>
/// スコアクラス
/// </summary>
public class Score : MonoBehaviour {

	/// <summary>
	///ポイントを保持
	/// </summary>
	public int point;


	void Start() {
		// Keeps point across scene loads; without this the score resets on every scene change.
		DontDestroyOnLoad(this);
	}

 	void Update () {
		
	}


}
