/*
 * Sets the object's active state at start from a saved integer under m_KeyName.
 */
using UnityEngine;

public class CityPlayerPrefsCheck : MonoBehaviour
{
    public string m_KeyName;
    public Mode m_Mode;
    public bool m_isReverseMode;
    public int CheckValue = 1; 

    public enum Mode
    {
        Active,
    }

    void Start()
    {
        int iTutoPlay = PlayerPrefs.GetInt(m_KeyName, 0);
        bool isActive = true;
        if (m_isReverseMode == true)
        {
            isActive = false;
        }
                

        switch (m_Mode)
        {
            case Mode.Active:
                // A missing key reads as 0. The object is active when the value is 1 without
                // reverse mode, or when it isn't 1 with reverse mode.
                if (iTutoPlay != 1)
                {
                    gameObject.SetActive(m_isReverseMode);
                }
                else
                {
                    gameObject.SetActive(isActive);
                }
                break; 
        }

    }
}
