/*
 * Closes a popup by deactivating m_CloseObject and restoring m_ShopPanel's alpha to fully opaque.
 */
using UnityEngine;

public class ObjectCloser : MonoBehaviour
{
    //  住人とは別にイベント発生期編
    public GameObject m_CloseObject;
    public UIPanel m_ShopPanel;

    public void closePanel()
    {
        //外す
        m_CloseObject.gameObject.SetActive(false);
        //透明度を元に戻す
        m_ShopPanel.alpha = 1;
        
    }
}
