/*
 * Shows an end-of-battle screen that ignores clicks for 1.5 seconds and then reveals the touch
 * prompt. A later click stops all sound, asks the scene manager to go to the world map and
 * destroys the close object.
 */
using UnityEngine;

public class BattleFinishEndless : MonoBehaviour {

	public GameObject m_CloseObject;
    private SceneManager m_SceneManager;

    public GameObject m_TouchLabel;
    private bool m_CloseWaitFlg = true;
	// Use this for initialization
	void Start () {
        this.m_SceneManager = GameObject.Find("SceneManager").GetComponent<SceneManager>();
        this.m_TouchLabel.SetActive(false);
        Invoke("setCloseWaitFlg", 1.5f);
	}
	
    private void setCloseWaitFlg()
    {
        this.m_CloseWaitFlg = false;
        this.m_TouchLabel.SetActive(true);
    }
	
	void OnClick()
    {

        // Clicks before the delayed setCloseWaitFlg call fires are dropped.
        if (this.m_CloseWaitFlg)
        {
            return;
        }

        MonoSingleton<SoundManager>.Instance.StopSE();
        MonoSingleton<SoundManager>.Instance.StopBGM();

		this.m_SceneManager.transBattleEndtoWorldMap();
		Destroy (this.m_CloseObject);

	}
}
