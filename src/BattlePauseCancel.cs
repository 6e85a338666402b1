using UnityEngine;

/// <summary>
/// 戦闘ポーズボックス　キャンセルボタン
/// </summary>
public class BattlePauseCancel : MonoBehaviour
{
	public GameObject CloseObject;

	SceneManager sm;

	// Use this for initialization
	void Start ()
	{
		sm = GameObject.Find("SceneManager").GetComponent<SceneManager>();
	}

	/// <summary>
	/// 「閉じる」が押されたことに反応するやつ
	/// </summary>
	void OnClick()
	{
		sm.BattlePauseCancel();
		// The flag is cleared so that Update resumes its timeScale control.
		MonoSingleton<GlobalDataManager>.Instance.g_isPauseFlg = false;
		Destroy(CloseObject);
	}

}
