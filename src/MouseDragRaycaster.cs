/*
 * Turns left mouse clicks into touches on map objects. A coroutine waits for a press, converts the
 * mouse position to world space and casts a ray straight down from it against m_detectionLayer,
 * then calls ObjectTouchFlgSet on a hit object's BaseObject. Start picks either the world-map
 * loop, which ignores running events, or the general loop, which waits while m_eventManager
 * reports events running.
 */
using UnityEngine;
using System.Collections;

class MouseDragRaycaster : MonoBehaviour
{
    public LayerMask m_detectionLayer;
    public EventManager m_eventManager = null;//ぶつかれるように

    void Start()
    {
        // The scene name must match exactly; any other scene uses the event-aware loop.
        string scene = Application.loadedLevelName;
        if (scene == "worldmap")
        {
            StartCoroutine("updateByCoroutineWorldMap");
        }
        else {
            StartCoroutine("updateByCoroutine");
        }

    }

    IEnumerator updateByCoroutine()
    {
        // 睨んでいるオブジェクトに対しイベント処理を実行している間は、処理を抜けます

        for (; ; )
        {
            // Both conditions are checked again each frame, so a click made while an event runs is
            // dropped, not queued.
            while ((!Input.GetMouseButtonDown(0)) || m_eventManager.isExecutingEvents())
            {
                yield return 0;
            }

            // マウス位置の取得
            Vector2 pos2d = Input.mousePosition;


            // ドラッグを検出し、タップしたレイキャストのポイントを取得し、検出後にレイワードとしてマップから判断
            Vector2 tapPoint = Camera.main.ScreenToWorldPoint(pos2d);
            RaycastHit2D hit2D = Physics2D.Raycast(tapPoint, -Vector2.up, Mathf.Infinity, m_detectionLayer.value);

            //タップしたレイキャストがレイヤーに受けた衝突していたら
            if (hit2D && hit2D.collider.gameObject.GetComponent<BaseObject>() != null)
            {
                //NPC、宝箱、乗り物はここでチェックしてたら
                hit2D.collider.gameObject.GetComponent<BaseObject>().ObjectTouchFlgSet();
            }
            // Waits one frame before looking for the next press.
            yield return 0;
        }
    }

    IEnumerator updateByCoroutineWorldMap()
    {
        for (; ; )
        {
            while (!Input.GetMouseButtonDown(0))
            {
                yield return 0; 
            }

            // マウス位置の取得
            Vector2 pos2d = Input.mousePosition;


            // ドラッグを検出し、タップしたレイキャストのポイントを取得し、検出後にレイワードとしてマップから判断
            Vector2 tapPoint = Camera.main.ScreenToWorldPoint(pos2d);
            RaycastHit2D hit2D = Physics2D.Raycast(tapPoint, -Vector2.up, Mathf.Infinity, m_detectionLayer.value);

            //タップしたレイキャストがレイヤーに受けた衝突していたら
            if (hit2D && hit2D.collider.gameObject.GetComponent<BaseObject>() != null)
            {
                hit2D.collider.gameObject.GetComponent<BaseObject>().ObjectTouchFlgSet();
            }
            yield return 0;
        }

    }
}
