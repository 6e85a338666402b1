/*
 * Shows the power-up navi button when the flag is false and hides it when the flag is true; a null
 * button reference is ignored.
 */
using UnityEngine;

public class PowerupNaviBase : MonoBehaviour {
    public GameObject m_PowerupNaviButton;


    public void CharaStatusNaviDisp(bool flg)
    {
        if (flg == false)
        {
            if (m_PowerupNaviButton != null)
            {
                m_PowerupNaviButton.SetActive(true);
            }
        }
        else
        {
            if (m_PowerupNaviButton != null)
            {
                m_PowerupNaviButton.SetActive(false);
            }
        }
    }
}
