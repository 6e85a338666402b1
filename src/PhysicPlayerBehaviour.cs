/*
 * Moves the player each physics step along Dir, easing speed toward MaxSpeed and sliding along
 * blocking tiles of the tile map. Collision handling compares the intended position with
 * m_vPrevPos, the position after the previous step. It reverts y, then x, then both to their
 * previous values until the sampled box is clear, and records the blocked sides in CollFlagsUD and
 * CollFlagsLR. Two flags set through the public setters, one for events and one for city items,
 * freeze the step while either is false.
 */
using UnityEngine;
using CreativeSpore.RpgMapEditor;

public class PhysicPlayerBehaviour : MonoBehaviour
{
    private const int k_subDiv = 6;
    //  移動のベクトル
    public Vector3 Dir;
    public Vector3 newAddPos;
    public float m_sqrMagnitude;

    private Vector3 m_vPrevPos;
    public float MaxSpeed = 1f;
    private float m_speed;

    // コリジョン
    public bool IsCollEnabled = true;
    [System.Flags]
    public enum eCollFlags
    {
        NONE = 0,
        DOWN = 1,
        LEFT = 2,
        RIGHT = 3,
        UP = 4,
        BOTH = 5,

    };
    /// <summary>
    /// Offsets from the position: x runs from -0.14 to 0.14 and y from -0.26 to -0.04.
    /// </summary>
    public Rect CollRect = new Rect(-0.14f, -0.26f, 0.28f, 0.22f);
    public eCollFlags CollFlagsLR;
    public eCollFlags CollFlagsUD;
    /// <summary>
    /// A squared length above 0.01 means Dir is longer than 0.1.
    /// </summary>
    public bool IsMoving
    {
        get { return Dir.sqrMagnitude > 0.01; }
    }

    void Start()
    {
        // Seeds the previous position so the first revert has a valid spot.
        m_vPrevPos = transform.position;
    }

    private bool isPlayerMoveFlgByEvents = true;
    private bool isPlayerMoveFlgByCityItems = true;
    
    //********************************************
    //  プレイヤーの速度を管理
    //********************************************
    //********************************************
    //  プレイヤーの当たり判定を管理
    //********************************************
    void FixedUpdate()
    {
        CreativeSpore.RpgMapEditor.RpgMapHelper.DebugDrawRect(transform.position, CollRect, Color.white);
        //  「PhysicsPlayerBehaviour」から持ってきた
        if (Dir.sqrMagnitude > 0)
        {
            // Same easing as the map characters: at dt 0.02, about 98.6% of the gap to MaxSpeed
            // closes each step.
            m_speed += (MaxSpeed - m_speed) / Mathf.Pow(2, Time.deltaTime);
        }
        else
        {
            m_speed = m_speed / Mathf.Pow(2, Time.deltaTime);
        }
        Dir.z = 0;
        m_sqrMagnitude = Dir.sqrMagnitude;
        //m_speedに換算したもの(Vector3型)
        //  移動の指定していいところ
        newAddPos = Dir * m_speed * Time.deltaTime;

        //  どうやら、「LastUpdate」で取っていた座標を維持させようとしているらしい
        //  rigidbodypの取っていた座標
        if (IsCollEnabled)
        {
            stayDoCollisions();
        }
        else
        {
            transform.position += newAddPos;
        }
    }
    // 指定位置が衝突しているかをチェックする
    //  当たり判定が入っていくマス目を現在位置にプラスしている
    public bool IsColliding(Vector3 vPos)
    {
        // Same 6 by 6 sample grid over CollRect; NONE and OVERLAY tiles never block.
        Vector3 vCheckedPos = Vector3.zero;
        for (int iY = 0; iY < k_subDiv; ++iY)
        {
            for (int iX = 0; iX < k_subDiv; ++iX)
            {
                //  一番元
                vCheckedPos.x = vPos.x + Mathf.Lerp(CollRect.x, CollRect.x + CollRect.width, iX / (float)(k_subDiv - 1));
                vCheckedPos.y = vPos.y + Mathf.Lerp(CollRect.y, CollRect.y + CollRect.height, iY / (float)(k_subDiv - 1));
                AutoTileMap.eTileCollisionType ecoll = AutoTileMap.Instance.GetAutotileCollisionAtPosition(vCheckedPos);
                if (ecoll != AutoTileMap.eTileCollisionType.NONE && ecoll != AutoTileMap.eTileCollisionType.OVERLAY)
                {   
                    return true;
                }
            }
        }
        return false;
    }

    //********************************************
    //ぶつかっていたら、ぶつかった方向に移動しなくしているのかぁ
    //********************************************
    private Vector3 m_vTempPos;
    private Vector3 m_vCheckedPos;
    private Vector3 m_vNewPos;

    private void stayDoCollisions()
    {
        // Either flag being false zeroes the step, but depth and m_vPrevPos are still refreshed
        // below.
        if (!isPlayerMoveFlgByEvents || !isPlayerMoveFlgByCityItems)
        {
            newAddPos = Vector3.zero;
        }


        m_vNewPos = transform.position + newAddPos;


        m_vTempPos = m_vNewPos;
        m_vCheckedPos = m_vNewPos;

        CollFlagsLR = eCollFlags.NONE;
        CollFlagsUD = eCollFlags.NONE;

        //  あたったところにあるのか
        if (IsColliding(m_vCheckedPos))
        {
            // Yの衝突がないか?
            m_vCheckedPos.y = m_vPrevPos.y;
            // Tries the new x with the old y. If that is clear, the player slides horizontally and
            // CollFlagsUD records which way the y step pointed.
            if (!IsColliding(m_vCheckedPos))
            {   // Y修正座標で衝突チェックし衝突しない場合は Y を修正
                m_vTempPos.y = m_vPrevPos.y;
                CollFlagsUD = (m_vPrevPos.y > m_vNewPos.y) ? eCollFlags.DOWN : eCollFlags.UP;
            }
            else
            {
                // Xで衝突判定
                m_vCheckedPos = m_vNewPos;
                // Starts again from the full new position and keeps only the old x.
                m_vCheckedPos.x = m_vPrevPos.x;
                if (!IsColliding(m_vCheckedPos))
                {   // Xを加算しなければ衝突がなくなる
                    m_vTempPos.x = m_vPrevPos.x;
                    CollFlagsLR = (m_vPrevPos.x > m_vNewPos.x) ? eCollFlags.LEFT : eCollFlags.RIGHT;
                }
                else
                {   // 両方をゼロにしても衝突するなら 角は衝突しているはず
                    // 移動無効
                    m_vTempPos = m_vPrevPos;
                    // With both axes reverted, the player stays put and both flags are set from
                    // the attempted step.
                    CollFlagsUD = (m_vPrevPos.y > m_vNewPos.y) ? eCollFlags.DOWN : eCollFlags.UP;
                    CollFlagsLR = (m_vPrevPos.x > m_vNewPos.x) ? eCollFlags.LEFT : eCollFlags.RIGHT;
                }
            }
            transform.position = m_vTempPos;
        }



        //キャラクターの描画が埋もれることが無いよーに
        m_vTempPos.z = (m_vTempPos.y + 0.3f) * 0.01f;
        // Depth is (y + 0.3) * 0.01; for example, y = 1 gives z = 0.013.
        transform.position = m_vTempPos;
        // This stored position is what the next step's reverts fall back to.
        m_vPrevPos = transform.position;
    }
    //********************************************


    public void setPlayerMoveByEvents(bool flg)
    {
        isPlayerMoveFlgByEvents = flg;
    }

    public void setPlayerMoveFlgByCityItem(bool flg)
    {
        isPlayerMoveFlgByCityItems = flg;
    }

}
