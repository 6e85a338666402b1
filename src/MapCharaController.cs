/*
 * Drives a wandering map character. A repeating timer picks a random heading and walk speed. Each
 * physics step eases the speed, moves the character against the tile map's collision grid and
 * shows the animation that matches the step. Player contact, read from 2D collision callbacks,
 * reverses or cancels the heading along the player's axis. Leaving the m_DogPile trigger turns the
 * character back, while round walkers move on to the next leg of a four-way loop. The heading
 * m_Dir is shared state: move, the contact handlers and TurnAroundforPlayer write it, and
 * FixedUpdate reads it.
 */
using UnityEngine;
using CreativeSpore.RpgMapEditor;

public class MapCharaController : MonoBehaviour
{
    /// <summary>
    /// Tile checks sample a k_subDiv by k_subDiv grid of points over CollRect. With 6, the Lerp
    /// fraction steps by 1/5, so both edges and all four corners are among the samples.
    /// </summary>
    private const int k_subDiv = 6;

    [HideInInspector()]
    public int Direction;
    //********************************************
    //  歩く速さを「0.1」~「1.0」から「乱数」で決めます
    //********************************************
    [Range(0.1f, 1f)]
    public float m_walkSpeedMax = 0.5f;
    /// <summary>
    /// Seconds between move calls. Start adds a random 0 to 0.5 once, so a value of 3 gives a fixed
    /// interval somewhere between 3 and 3.5 seconds.
    /// </summary>
    [Range(0.1f, 10f)]
    public float m_CharaAgility = 3f;
    /// <summary>
    /// Target that m_speed eases toward while m_Dir is non-zero. The distance per step is m_Dir
    /// (whose length is m_walkSpeed) times m_speed times the frame time.
    /// </summary>
    public float MaxSpeed = 1f;
    /// <summary>
    /// Latest random speed chosen by move, between 0.1 and m_walkSpeedMax; it becomes the length of
    /// m_Dir.
    /// </summary>
    public float m_walkSpeed;

    [HideInInspector()]
    private SsAssetDatabase _ssDatabase;
    public string m_key_CharaName = "onasanA";
    public SsSprite m_DispSprite;
    public SsSprite m_SpriteAnime_Mae;
    public SsSprite m_SpriteAnime_Ushiro;
    public SsSprite m_SpriteAnime_Yoko;

    /// <summary>
    /// True from a player's collision enter until its exit; move and checkPlayerTouch both read it.
    /// </summary>
    public bool m_isBodyContactingObjects;

    /// <summary>
    /// Set by TurnAroundforPlayer. While true, FixedUpdate leaves the sprite facing the player and
    /// move picks no heading, until a move call finds no event running.
    /// </summary>
    private bool isTurnAroundforPlayer = false;
    // コリジョン
    public bool IsCollEnabled = true;
    /// <summary>
    /// DoCollisions assigns exactly one of these values per step: which axis was cancelled, and
    /// which way the blocked step pointed.
    /// </summary>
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
    public eCollFlags CollFlags;
    /// <summary>
    /// Box relative to the character's position: x runs from -0.15 to 0.10 and y from -0.25 to
    /// -0.05, so every sample point lies below the position.
    /// </summary>
    public Rect CollRect = new Rect(-0.15f, -0.25f, 0.25f, 0.2f);

    //おにぎりドック
    public GameObject m_DogPile;
    private bool m_isDogPileOutFlg;

    /// <summary>
    /// Collision from the latest player contact, kept only to find the player's position; it is
    /// cleared on exit.
    /// </summary>
    private Collision2D m_PlayerObjects;
    public Vector2 addForce = Vector2.zero;

    public GameObject m_grandLine;
    
    //  向いている方向が、一定のタゲを超えたか
    public int loopCount;
    //********************************************
    //  キャラクターの方向性を決めるよ
    //********************************************
    public enum DirectionProperty
    {
        all,            // 全方向
        leftright,      // 左右移動
        updown,         // 上下移動
        round,          // 外周をぐるぐる
        stay,           // 停止

    };
    /// <summary>
    /// Chooses how move picks a heading; stay also makes FixedUpdate skip all movement.
    /// </summary>
    public DirectionProperty m_DirectionProperty;
    //********************************************


    //********************************************
    //  ぶつかったほうの方向性を探るよ
    //********************************************
    public enum CharacterDirection
    {
        none, left, right, up, down,
    };
    /// <summary>
    /// Direction from this character toward the touching or targeted player; none when there is no
    /// contact.
    /// </summary>
    public CharacterDirection m_PlayercontactingDir;
    /// <summary>
    /// Current leg of a round walker's loop. It starts as right and RoundDir advances it.
    /// </summary>
    public CharacterDirection m_RoundDir;
    public CharacterDirection ResidentDirDisp;
    private string Playert_tag = "Player";
    private string DOGPLE_TAG = "DogPile";
    //********************************************

    private EventManager m_EventManager;
    /// <summary>
    /// Heading and walk speed chosen by move and adjusted by the contact and trigger handlers;
    /// FixedUpdate turns it into the step offset.
    /// </summary>
    private Vector3 m_Dir;
    /// <summary>
    /// Offset for this physics step. DoCollisions may zero one or both axes before it is applied.
    /// </summary>
    public Vector3 m_newAddPos;

    void OnBecameInvisible()
    {
        // Disabling the component stops FixedUpdate, so a character off screen takes no steps and
        // runs no tile checks.
        this.enabled = false;
    }

    //	画面に映ると呼ばれます
    void OnBecameVisible()
    {
        this.enabled = true;
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.tag == Playert_tag)
        {
            //プレイヤーと、接触状態に入ります
            m_isBodyContactingObjects = true;
            //そして、何にぶつかってきたか探ります
            m_PlayerObjects = col;
            // The contact direction must be known before checkPlayerTouch decides whether to
            // reverse or stop.
            m_PlayercontactingDir = PlayerContactingDir();
            checkPlayerTouch();
        }
    }

    void OnCollisionExit2D(Collision2D col)
    {
        if (col.gameObject.tag == Playert_tag)
        {
            m_isBodyContactingObjects = false;
            m_PlayercontactingDir = CharacterDirection.none;
            m_PlayerObjects = null;
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Only the assigned m_DogPile object counts, and only while it carries the DogPile tag.
        if (m_DogPile == other.gameObject && m_DogPile.gameObject.tag == DOGPLE_TAG)
        {
            //おにぎりドックの中に入りました
            m_isDogPileOutFlg = false;
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (m_DogPile == other.gameObject && other.gameObject.tag == DOGPLE_TAG)
        {
            // おにぎりドックの外へ出ます
            m_isDogPileOutFlg = true;
            // The direction of the last step tells which way the character crossed out, so that
            // axis of the heading is flipped back the way it came.
            checkDogPileOut(getCharactorDirection(m_newAddPos));
            //ぐるぐる回ってるやつだけ、さらに回転方向を変えなければならないので
            if( m_DirectionProperty == DirectionProperty.round)
            {
                // checkDogPileOut ignores round walkers, so they advance to the next leg of the
                // loop instead.
                RoundDir();
            }
        }
    }

    void Start()
    {
        // Both lookups use fixed scene object names; if either object or component is missing,
        // these lines fail with a null reference.
        _ssDatabase = GameObject.Find("SpriteStudioDatabase").GetComponent<SsAssetDatabase>();
        m_EventManager = GameObject.Find("System").GetComponent<EventManager>();

        if (m_DispSprite)
        {
            m_DispSprite.AnimationFinished = this.Callback_AnimationFinished;
            m_DispSprite.Speed = 1f;
        }
        else {
            Debug.LogError("SsSprite Not Found. " + this.gameObject.name);
        }
        ChangeAnime(m_SpriteAnime_Mae.name);
        m_grandLine =  GameObject.Find("GrandLine1");

        m_RoundDir = CharacterDirection.right;
        // move runs at once and then repeats at the rate fixed here. The random part makes
        // characters with the same agility turn at different moments.
        InvokeRepeating("move", 0f, m_CharaAgility + Random.Range(0f, 0.5f));
    }

    //********************************************
    //  どうやら、FixedUpdateでLateUpdateを辞めて
    //  rigidbody2Dで取っていた座標を維持させようとしているらしい
    //********************************************
    void FixedUpdate()
    {
        if (m_DirectionProperty.Equals(DirectionProperty.stay))
        {
            //普通にキャラが通れるようにはしてるけど、重複しちゃうと、後ろ表示になるから
            Vector3 charapos = transform.position;
            // Depth follows y (z = y * 0.01); for example, y = -2 gives z = -0.02.
            charapos.z = charapos.y * 0.01f;
            transform.position = charapos;
            return;
        }
        CreativeSpore.RpgMapEditor.RpgMapHelper.DebugDrawRect(transform.position, CollRect, Color.white);
        if (m_Dir.sqrMagnitude > 0)
        {
            // Eases m_speed toward MaxSpeed. Dividing by 2^dt (about 1.014 at dt = 0.02) closes
            // about 98.6% of the gap each step, so from 0 with MaxSpeed 1 it reaches about 0.986
            // at once.
            m_speed += (MaxSpeed - m_speed) / Mathf.Pow(2, Time.deltaTime);
        }
        else
        {
            // With no heading, the speed decays by the same factor each step (1 becomes about
            // 0.986 at dt = 0.02), so it never reaches exactly zero.
            m_speed = m_speed / Mathf.Pow(2, Time.deltaTime);
        }
        m_Dir.z = 0;
        // m_Dir already carries the walk speed. For example, m_Dir (0.3, 0) with m_speed 1 and dt
        // 0.02 gives a step of 0.006 on x.
        m_newAddPos = m_Dir * m_speed * Time.deltaTime;

        if (IsCollEnabled)
        {
            DoCollisions();
        }
        else
        {
            transform.position += m_newAddPos;
        }
        // The heading of the step actually taken, after collisions, picks the sprite. A fully
        // blocked step yields none and keeps the current animation.
        CharacterDirection CharaDir = getCharactorDirection(m_newAddPos);

        if (!isTurnAroundforPlayer)
        {
            CharaDirDisp(CharaDir);
        }

    }

    /// <summary>
    /// Picks a new heading and walk speed. A random value, in a range set by m_DirectionProperty,
    /// is mapped by ConvertDir, while round walkers keep m_RoundDir. A heading into a touching
    /// player, or any heading while turned toward the player, is replaced by none.
    /// </summary>
    void move()
    {

        //方向性を運よく決める
        int ranValue = 0;

        switch (m_DirectionProperty)
        {
            case DirectionProperty.stay: break;

            // Random.Range with ints excludes the upper bound, so all gets 0 to 4: none, left,
            // right, down or up.
            case DirectionProperty.all: ranValue = Random.Range(0, 5); break;

            // 0 to 2 maps to none, left or right.
            case DirectionProperty.leftright: ranValue = Random.Range(0, 3); break;

            case DirectionProperty.updown:
                // 0 to 2 becomes 0, 3 or 4 after the shift, which is none, down or up.
                ranValue = Random.Range(0, 3);
                if (ranValue != 0)
                {
                    ranValue += 2;
                }
                break;
            // Stay and round leave the value at 0; round uses m_RoundDir below instead.
            case DirectionProperty.round: break;
        }

        addForce = Vector2.zero;

        // The float overload includes both ends, so the speed lies in 0.1 to m_walkSpeedMax.
        m_walkSpeed = Random.Range(0.1f, m_walkSpeedMax);

        CharacterDirection dirpata;
        if (m_DirectionProperty == DirectionProperty.round)
        {
            dirpata = m_RoundDir;
        }
        else {
            dirpata = ConvertDir(ranValue);
        }
        if (m_isBodyContactingObjects || isTurnAroundforPlayer)
        {
            // Walking into the player is cancelled here rather than reversed.
            if (m_PlayercontactingDir == dirpata || isTurnAroundforPlayer)
            {
                
                string AnimationName = m_DispSprite.Animation.name;
                dirpata = CharacterDirection.none;
                //プレイヤーにあったらなら、そっちに立ち向かう気がついたらいなくなるね。Map画面だけ
                if (!m_EventManager.GetComponent<EventManager>().isExecutingEvents())
                {
                    // The flag is cleared only when no event runs, so during an event the
                    // character keeps facing the player. The heading stays none for this tick
                    // either way.
                    isTurnAroundforPlayer = false;
                }
            }
        }
        // The vector's length is the walk speed; for example, left at 0.4 gives (-0.4, 0).
        switch (dirpata)
        {
            case CharacterDirection.none: break;
            case CharacterDirection.left: addForce = Vector2.right * -m_walkSpeed; break;
            case CharacterDirection.right: addForce = Vector2.right * m_walkSpeed; break;
            case CharacterDirection.down: addForce = Vector2.up * -m_walkSpeed; break;
            case CharacterDirection.up: addForce = Vector2.up * m_walkSpeed; break;
        }
        m_Dir.x = addForce.x;
        m_Dir.y = addForce.y;
        m_Dir.z = 0f;
    }

    // アニメーション 終了時のフック
    protected void Callback_AnimationFinished( SsSprite sprite )
    {
    
    }

    // アニメーション の変更
    // 指定文字列と現在のアニメーション名が異なれば変更が行われます。
    public bool ChangeAnime( string name )
    {
      

        // CharaDirDisp calls this every physics step, so skipping an unchanged name keeps the
        // running animation from restarting.
        if (EqulasAnime(name)) {
            return false;
        }

        // アニメーションの変更
        m_DispSprite.Animation = _ssDatabase.GetAnime( name );
        m_DispSprite.Play();

        return true;
    }

    // アニメーション名のチェック
    // 指定文字列と現在のアニメーション名が一致しているかをチェック.
    public bool EqulasAnime( string name )
    {
        // False when no animation is set, so the first ChangeAnime call always loads one.
        return ( m_DispSprite.Animation                                       // アニメーションが設定されているか
              && m_DispSprite.Animation.name == name );   // 指定文字列と現在のアニメーションと名前が一致しているか
    }

    /// <summary>
    /// Current eased speed factor; it starts at 0 and FixedUpdate moves it toward MaxSpeed.
    /// </summary>
    private float m_speed;
    // @param : vPos
    public bool IsColliding(Vector3 vPos)
    {   // 指定位置が衝突しているかをチェックする
        // Returns true at the first sample point that lies on a blocking tile, and false only when
        // all 36 points are clear.
        Vector3 vCheckedPos = Vector3.zero;
        for (int iY = 0; iY < k_subDiv; ++iY)
        {   // Yをサブ分割して左右の当たりをチェック
            for (int iX = 0; iX < k_subDiv; ++iX)
            {
                // With the default box, the x offsets are -0.15, -0.10, -0.05, 0, 0.05 and 0.10.
                vCheckedPos.x = vPos.x + Mathf.Lerp(CollRect.x, CollRect.x + CollRect.width, iX / (float)(k_subDiv - 1));
                vCheckedPos.y = vPos.y + Mathf.Lerp(CollRect.y, CollRect.y + CollRect.height, iY / (float)(k_subDiv - 1));
                AutoTileMap.eTileCollisionType ecoll = AutoTileMap.Instance.GetAutotileCollisionAtPosition(vCheckedPos);
                // Tiles reported as NONE or OVERLAY never block; every other collision type does.
                if (ecoll != AutoTileMap.eTileCollisionType.NONE && ecoll != AutoTileMap.eTileCollisionType.OVERLAY)
                {   // チップと衝突したら
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Applies m_newAddPos with sliding along walls. If the full step hits a blocking tile, it
    /// first drops the y part, then tries dropping only the x part, and cancels the whole step only
    /// when both attempts still collide.
    /// </summary>
    private void DoCollisions()
    {
        Vector3 vPos = m_newAddPos;
        Vector3 vCheckedPos = transform.position + vPos;

        //  XとYの座標を求め
        Vector3 vTempPos = transform.position + m_newAddPos;

        CollFlags = eCollFlags.NONE;         // コリジョンフラグの初期化
        if (IsColliding(vCheckedPos))
        {   // 新しい場所が衝突している
            // Yの衝突がないか?
            vPos.y = 0;
            vCheckedPos = transform.position + vPos;
            if (!IsColliding(vCheckedPos))
            {   // Yを加算しなければ衝突がなくなる
                m_newAddPos.y = 0;
                // Reaching here means the y step was non-zero: a negative y gives DOWN, a positive
                // one gives UP.
                if (vTempPos.y < transform.position.y)
                    CollFlags = eCollFlags.DOWN;
                else
                    CollFlags = eCollFlags.UP;
            }
            else
            {
                // Xで衝突判定
                vPos = m_newAddPos;
                // This attempt starts again from the full step, so only x is dropped.
                vPos.x = 0;
                vCheckedPos = transform.position + vPos;
                if (!IsColliding(vCheckedPos))
                {   // Xを加算しなければ衝突がなくなる
                    m_newAddPos.x = 0;
                    // A negative x step gives LEFT, otherwise RIGHT.
                    if (vTempPos.x < transform.position.x)
                        CollFlags = eCollFlags.LEFT;
                    else
                        CollFlags = eCollFlags.RIGHT;
                }
                else
                {   // 両方をゼロにしても衝突するなら 角は衝突しているはず
                    // 移動無効
                    m_newAddPos.x = 0;
                    m_newAddPos.y = 0;
                    CollFlags = eCollFlags.BOTH;
                }
            }
        }
        transform.position += m_newAddPos;

        Vector3 charapos = transform.position;
        // The same y-based depth as the stay branch, refreshed after every move.
        charapos.z = charapos.y * 0.01f;
        transform.position = charapos;
    }

    //  プレイヤーにあった時の処理
    //  同じ方向にぶつからないように
    private void checkPlayerTouch()
    {

        // Does nothing once contact has ended. Walking straight into the player flips that axis of
        // m_Dir, unless the character is a round walker or turned toward the player. Otherwise
        // only the axis pointing at the player is zeroed, so a character walking right past a
        // player below keeps its x motion.
        if (!m_isBodyContactingObjects)
        {
            return;
        }

        // 現在の方向
        CharacterDirection currentDir = getCharactorDirection(m_Dir);
        ResidentDirDisp = currentDir;// デバッグ
                                     
        // ターゲットの方向
        
        if (currentDir == m_PlayercontactingDir && m_DirectionProperty != DirectionProperty.round && !isTurnAroundforPlayer)
        {
            // 衝突していて同じ方向なら、移動方向を逆にする
            switch (currentDir)
            {
                case CharacterDirection.up:
                    // Abs keeps the speed and forces the sign away from the player; for example,
                    // 0.3 upward becomes -0.3.
                    m_Dir.y = -Mathf.Abs(m_Dir.y); break;
                case CharacterDirection.down:
                    m_Dir.y = Mathf.Abs(m_Dir.y); break;
                case CharacterDirection.left:
                    m_Dir.x = Mathf.Abs(m_Dir.x); break;
                case CharacterDirection.right:
                    m_Dir.x = -Mathf.Abs(m_Dir.x); break;
            }
        }
        else
        {
            // それ以外は移動をとめる
            switch (m_PlayercontactingDir)
            {
                // Blocks only the axis that faces the player; none leaves m_Dir unchanged.
                case CharacterDirection.up:
                    m_Dir.y = 0; break;
                case CharacterDirection.down:
                    m_Dir.y = 0; break;
                case CharacterDirection.left:
                    m_Dir.x = 0; break;
                case CharacterDirection.right:
                    m_Dir.x = 0; break;
            }
        }
    }

    //  プレイヤーにあったが、ドックから抜けた時の処理
    private void checkDogPileOut(CharacterDirection ResidentDir)
    {

        //  キャラの方向性属性が「round」でないキャラたちは、「メインエントリ」が最初に処理されます
        if (m_DirectionProperty == DirectionProperty.round)
        {
            // Round walkers are turned by RoundDir instead.
            return;
        }
        //  ぶつかる前の方向転換
        if (ResidentDir == CharacterDirection.right)
        {
            // Each case forces the axis of the last step to point the other way; for example, a
            // rightward step with m_Dir.x 0.3 sets it to -0.3. A step with no heading changes
            // nothing.
            m_Dir.x = -Mathf.Abs(m_Dir.x);
        }
        else if (ResidentDir == CharacterDirection.left)
        {
            m_Dir.x = Mathf.Abs(m_Dir.x);
        }
        else if (ResidentDir == CharacterDirection.down)
        {
            m_Dir.y = Mathf.Abs(m_Dir.y);
        }
        else if (ResidentDir == CharacterDirection.up)
        {
            m_Dir.y = -Mathf.Abs(m_Dir.y);
        }
    }

    //*****************************************************
    //  方向を求める
    //*****************************************************
    private CharacterDirection getCharactorDirection(Vector3 dir)
    {

        // A zero vector (no step) has no heading and reports none.
        CharacterDirection currentDir = CharacterDirection.none;
        if (dir.sqrMagnitude == 0)
        {
            return currentDir;
        }
        dir = dir.normalized;
        // Atan2 gives -180 to 180 degrees, which is shifted to 0 to 360 below.
        float angle = Mathf.Atan2(dir.y, dir.x) * 180f / Mathf.PI;

        if (angle < 0)
        {
            angle += 360;
        }

        // Each direction covers 90 degrees, with its upper edge included. So (1, 1) at 45 is
        // right, (-1, 1) at 135 is up, (-1, -1) at 225 is left and (1, -1) at 315 is down.
        if ((0 <= angle && angle <= 45) || (315 < angle && angle < 360))
        {
            currentDir = CharacterDirection.right;
        }
        else if (45 < angle && angle <= 135)
        {
            currentDir = CharacterDirection.up;
        }
        else if (135 < angle && angle <= 225)
        {
            currentDir = CharacterDirection.left;
        }
        else if (225 < angle && angle <= 315)
        {
            currentDir = CharacterDirection.down;
        }
        return currentDir;
    }
    //*****************************************************
    //  プレイヤーの方向
    //*****************************************************
    private CharacterDirection PlayerContactingDir()
    {
        CharacterDirection currentDir = CharacterDirection.none;
        // Direction from this character to the player; none without a stored contact.
        if ((m_PlayerObjects != null) && m_isBodyContactingObjects)
        {

            // Collision2D.transform is the other object's transform, here the player's.
            Vector3 diffPlayerPos = m_PlayerObjects.transform.position - transform.position;

            diffPlayerPos = diffPlayerPos.normalized;

            currentDir = getCharactorDirection(diffPlayerPos);
        }
        return currentDir;
    }
    //  デバック用。「move()」の一部
    private CharacterDirection ConvertDir(int dir)
    {
        CharacterDirection dirpata = CharacterDirection.none;

        // Values outside 0 to 4 also give none.
        switch (dir)
        {
            case 0: dirpata = CharacterDirection.none; break;

            case 1: dirpata = CharacterDirection.left; break;

            case 2: dirpata = CharacterDirection.right; break;

            case 3: dirpata = CharacterDirection.down; break;

            case 4: dirpata = CharacterDirection.up; break;
        }
        return dirpata;
    }

    private void CharaDirDisp(CharacterDirection charaDir)
    {
        // Left and right share the side animation and differ only by the horizontal flip; none
        // keeps the current animation.
        switch (charaDir)
        {
            case CharacterDirection.none: break;

            case CharacterDirection.left:
                m_DispSprite.hFlip = false;
                ChangeAnime(m_SpriteAnime_Yoko.name);
                break;

            case CharacterDirection.right:
                m_DispSprite.hFlip = true;
                ChangeAnime(m_SpriteAnime_Yoko.name);
                break;

            case CharacterDirection.down:
                ChangeAnime(m_SpriteAnime_Mae.name);
                break;

            case CharacterDirection.up:
                ChangeAnime(m_SpriteAnime_Ushiro.name);
                break;
        }
    }

    private void RoundDir()
    {
        // Advances the loop left, up, right, down and back to left, and moves the character 0.05
        // back against its old heading. It then calls move so the new leg starts now instead of at
        // the next timer tick.
        Vector3 pos = transform.position;

        switch (m_RoundDir)
        {
            case CharacterDirection.left:
                m_RoundDir = CharacterDirection.up;
                pos.x += 0.05f;
                break;
            case CharacterDirection.right:
                m_RoundDir = CharacterDirection.down;
                pos.x -= 0.05f;
                break;
            case CharacterDirection.down:
                m_RoundDir = CharacterDirection.left;
                pos.y += 0.05f;
                break;
            case CharacterDirection.up:
                m_RoundDir = CharacterDirection.right;
                pos.y -= 0.05f;
                break;
        }
        transform.position = pos;
        move();
    }

    //********************************************
    //  プレイヤーに制圧されたら、プレイヤーに立ち向かいます
    //********************************************
    //                  :
    //                  :
    //  プレイヤー    :<<<< 通常キャラ
    //                  :
    //                  :
    public CharacterDirection TurnAroundforPlayer(Transform player)
    {
        //　プレイヤーへの方向
        CharacterDirection nowDir = PlayerDirection(player);
        // Records the player's direction, stops all motion, faces the player and returns the
        // opposite direction. For example, a player to the left gives right.
        m_PlayercontactingDir = nowDir;
        isTurnAroundforPlayer = true;
        //  完全に衝突処理
        m_newAddPos = Vector3.zero;
        // m_Dir stays zero while turned, because move picks none until the flag clears.
        m_Dir = Vector3.zero;

        CharaDirDisp(nowDir);
        // none is returned when the player sits exactly on this position, since the difference
        // vector is then zero.
        CharacterDirection antiDir = CharacterDirection.none;

        //　プレイヤーへの方向
        switch (nowDir)
        {
            case CharacterDirection.down:
                antiDir = CharacterDirection.up;
                break;
            case CharacterDirection.up:
                antiDir = CharacterDirection.down;
                break;
            case CharacterDirection.left:
                antiDir = CharacterDirection.right;
                break;
            case CharacterDirection.right:
                antiDir = CharacterDirection.left;
                break;
        }

        return antiDir;
    }

    private CharacterDirection PlayerDirection(Transform player)
    {
        // Same angle test as PlayerContactingDir, but it works from any given transform.
        CharacterDirection nowDir = CharacterDirection.none;
        Vector3 diffPlayerPos = player.transform.position - transform.position;
        diffPlayerPos = diffPlayerPos.normalized;
        nowDir = getCharactorDirection(diffPlayerPos);
        return nowDir;
    }
}
