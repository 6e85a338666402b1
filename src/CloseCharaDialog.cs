/*
 * Closes a character-status dialog on click once the saved PoweupNavi_No step exceeds 5, hiding
 * the power-up navigation and destroying CloseObject.
 */
using UnityEngine;

public class CloseCharaDialog : MonoBehaviour {
    public GameObject CloseObject;
    private PowerupNaviBase m_UIRootPowerUp;

    // Use this for initialization
    void Start () {
    m_UIRootPowerUp = GameObject.Find ("UIRootPowerUp").GetComponent<PowerupNaviBase>();
    }
    
    void OnClick () {
		if (PlayerPrefs.GetInt ("PoweupNavi_No", 0) <= 5) {
			return;
		}

        // A stored 6 or 7 becomes 7; values above 7 are kept.
        if (PlayerPrefs.GetInt("PoweupNavi_No", 0) <= 7)
        {
            PlayerPrefs.SetInt("PoweupNavi_No", 7);
        }

        m_UIRootPowerUp.CharaStatusNaviDisp(false);
        GameObject.Destroy(CloseObject);
    }
}
