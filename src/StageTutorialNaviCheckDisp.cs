/*
 * Keeps this object visible only while the tutorial is not complete and the stored
 * FirstStageTutorial_No count is below 14.
 */
using UnityEngine;

public class StageTutorialNaviCheckDisp : MonoBehaviour
{
    void Start()
    {
        bool isTutorial_Complate = bool.Parse(PlayerPrefs.GetString("isTutorial_Complate", "false"));
        int nCount = PlayerPrefs.GetInt("FirstStageTutorial_No", 0);
        if (isTutorial_Complate || nCount >= 14)
        {
            this.gameObject.SetActive(false);
        }
        else
        {
            this.gameObject.SetActive(true);
        }
    }
}
