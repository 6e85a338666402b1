/*
 * Runs one battle unit, enemy or supporter, as a small state machine over CharacterStatusFlag:
 * nomal (walking), attack and damage. Start reads the unit's status and FixedUpdate then runs
 * every physics step: CharaMotionUpdate advances attacks and sends hits by SendMessage, after
 * which walking forces and any pending jump are applied. ReceiveDamage and ReceiveNockBack move
 * the unit into the damage state, and Callback_AnimationFinished, fired by the sprite, returns it
 * to nomal or destroys it on death. Lockout flags such as m_isDamageFlg and m_isShockWaveNow are
 * cleared by delayed Invoke calls. All animations play through the single m_SpriteWalkAnime
 * sprite, which ChangeAnime switches between named animations.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The GameObject's tag decides the side in Start: "enemy" targets "supporter" and faces +x, and
/// any other tag targets "enemy" and faces -x.
/// </summary>
public class CharaController : MonoBehaviour {

	/// <summary>
	/// Key into GlobalDataManager.dictCharaStatus, dictSaveCharaStatus and dictEnemyAppearCount. If
	/// dictCharaStatus lacks it, setCharaStatus destroys the unit.
	/// </summary>
	public string m_key_CharaName = "zonbi";
	//キャラ情報
	public GlobalDataManager.CharaStatus m_CharaStatus;

	[HideInInspector]
	public int Direction;

	[HideInInspector]
	public string Target_tag;

	/// <summary>
	/// Destroyed together with this unit in OnDestroy.
	/// </summary>
	public GameObject AttackEreaObject;

	/// <summary>
	/// Replaced in Start by the "BaseUI" object when a walk sprite is set. Damage effects are
	/// parented to it.
	/// </summary>
	public GameObject m_parent;
	private BattleManager m_BattleManager;

	/// <summary>
	/// Lockout set by a knockback in ReceiveDamage, by ReceiveNockBack and by Jumpping. It is
	/// cleared only by damageFlgReset. While it is true FixedUpdate applies no walking force.
	/// </summary>
	private bool m_isDamageFlg = false;
	private bool m_isJumpingFlg = false;
	/// <summary>
	/// Set by ReciveShockWave and cleared two seconds later. While it is true the unit does not
	/// walk.
	/// </summary>
	private bool m_isShockWaveNow = false;

	/// <summary>
	/// Kept as a float because DamegeCalc returns a float.
	/// </summary>
	private float m_HitPoint;
	private int m_AttackPoint;
	private float m_walkSpeed;
	private float m_walkSpeedMax;
	/// <summary>
	/// Next HP level at or below which a hit causes knockback. It drops by m_KnockBackVal after
	/// each knockback.
	/// </summary>
	private int m_KnockBackPoint;
	private int m_KnockBackVal;

	private float m_DamegeCalcResult;
	
	/// <summary>
	/// The one sprite that actually plays. The other three SsSprite fields only supply animation
	/// names to ChangeAnime.
	/// </summary>
	public SsSprite                                m_SpriteWalkAnime;

	/// <summary>
	/// Found in Start. ChangeAnime looks up every animation in it by name.
	/// </summary>
	SsAssetDatabase                                _ssDatabase;
	public SsSprite                                m_SpriteDamageAnime;
	public SsSprite                                m_SpriteAttackAnime;
	public SsSprite                                m_SpriteWaitAnime;

	/// <summary>
	/// Lifetime of each damage effect, and also the delay before another damage effect may appear.
	/// </summary>
	public float m_effectDamageTime = 1.0f;
	public GameObject m_EffectDamageSprite;
	/// <summary>
	/// The X offsets here and below are multiplied by Direction, so effects mirror with the unit's
	/// facing.
	/// </summary>
	public float m_effectDamagePosX = 0.0f;
	public float m_effectDamagePosY = 0.0f;

	public float m_effectAttackTime = 3.0f;
	public GameObject m_EffectAttackSprite;
	public float m_effectAttackPosX = 0.0f;
	public float m_effectAttackPosY = 0.0f;

	/// <summary>
	/// Awake seeds this with the body's y position. After that, FixedUpdate stores the vertical
	/// velocity on each frame that reaches the end of the walking block.
	/// </summary>
	protected float velocity_y_old;

	/// <summary>
	/// Set in OnDestroy. ReceiveDamage and ReceiveNockBack ignore calls once it is true.
	/// </summary>
	protected bool _isDestroy = false;
	protected bool _isOnApplicationQuit = false;
	protected bool m_WaitForStatusFlg = false;

    /// <summary>
    /// Targets for the current hit, filled by setAttackContactingObjects(Collider2D).
    /// </summary>
    protected List<Collider2D> m_contactingObjects = new List<Collider2D>();
    /// <summary>
    /// Body contact comes from collisions with the target tag, and attack contact from
    /// setAttackContactingObjects(). Either one stops walking.
    /// </summary>
    private bool m_isBodyContactingObjects = false;
    private bool m_isAttackContactingObjects = false;
    
    float timer = 0;
    
    /// <summary>
    /// Counts FixedUpdate steps since the current attack started.
    /// </summary>
    int attackFlameCounter = 0;
    /// <summary>
    /// m_isAttackStartFlg stays true from the first attack frame until AttackInterval steps have
    /// passed. m_isAttackingFlg stays true until any animation finishes.
    /// </summary>
    private bool m_isAttackStartFlg;
    private bool m_isAttackingFlg;
	
	protected bool m_isAttackEffectDisp = false;
	protected bool m_isDamageEffectDisp = false;
	public GameObject AttackObject;

	/// <summary>
	/// True once this attack animation has sent its damage.
	/// </summary>
	bool m_sendingDamegeFlg = false;

	public float animeflame = 1;
    
	private float m_SlowAnimeCount = 1.0f;
    
	private bool isCharaAddForceStopFlg;
	private bool isCharaFallOutFlg;
	
	/// <summary>
	/// Copied to the walk sprite's PlayCount only in Start. Later state changes set PlayCount to 0
	/// or 1 directly.
	/// </summary>
	public int loopCount = 0; //繰り返し回数 0:無限 1~X:回数



    /// <summary>
    /// Body contact is raised only in the nomal state, so a unit that is already attacking or
    /// knocked back does not set it on a new collision.
    /// </summary>
    void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.tag == this.Target_tag && this.CharacterStatusFlag == CharaController.CharacterStatus.nomal)
        {
            m_isBodyContactingObjects = true;
        }

        //NSMetalがTank(大砲)に当たった場合
        if (col.gameObject.tag == "CharaAddForceStop")
        {
            this.isCharaAddForceStopFlg = true;
            // Parenting to the cannon makes the unit move with it until OnCollisionExit2D
            // unparents it.
            this.transform.parent = col.transform;
        }

        if (col.gameObject.tag == "CharaFallOut")
        {
            this.isCharaFallOutFlg = true;
        }

        // Destroying here also runs OnDestroy, which lowers the appear counter for this side.
        if (col.gameObject.tag == "DeadLine")
        {
            Destroy(this.gameObject);
        }

    }

    /// <summary>
    /// Each fall-out line stops only units of its own side. It pins their x position and sets the
    /// fall-out flag that stops walking.
    /// </summary>
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "DeadLineEnemy" && this.gameObject.tag == "enemy")
        {
            this.isCharaFallOutFlg = true;

            Vector3 tmppos = this.gameObject.transform.position;
            // An enemy is held 1 unit to the left of the fall-out line, while a supporter is held
            // exactly on its line.
            tmppos.x = col.gameObject.transform.position.x - 1f;
            this.gameObject.transform.position = tmppos;

        }
        if (col.gameObject.tag == "DeadLineSupporter" && this.gameObject.tag == "supporter")
        {
            this.isCharaFallOutFlg = true;

            Vector3 tmppos = this.gameObject.transform.position;
            tmppos.x = col.gameObject.transform.position.x;
            this.gameObject.transform.position = tmppos;
        }

    }
    /// <summary>
    /// Body contact is tracked by OnCollisionExit2D. This handler covers trigger-based attack
    /// contact and the fall-out lines.
    /// </summary>
    void OnTriggerExit2D(Collider2D col)
    {
        if (col.gameObject == null)
        {
            return;
        }

        // Delegeエリアから離れた場合
        if (col.gameObject.tag == this.Target_tag)
        {
			// This has effect only in the attack state, because resetAttackContactingObjects
			// checks the state.
			this.resetAttackContactingObjects ();
        }
        
        if (col.gameObject.tag == "DeadLineEnemy" && this.gameObject.tag == "enemy")
        {
            this.isCharaFallOutFlg = false;
        }
        if (col.gameObject.tag == "DeadLineSupporter" && this.gameObject.tag == "supporter")
        {
            this.isCharaFallOutFlg = false;
        }
    }
    /// <summary>
    /// Clearing body contact lets FixedUpdate resume walking on the next step.
    /// </summary>
    void OnCollisionExit2D(Collision2D col)
    {
        if (col.gameObject.tag == this.Target_tag)
        {
            m_isBodyContactingObjects = false;
        }
        //NSMetalがTank(大砲)から離れた場合
        if (col.gameObject.tag == "CharaAddForceStop")
        {
            this.isCharaAddForceStopFlg = false;
            // Unparenting undoes the parenting done in OnCollisionEnter2D, so the unit no longer
            // moves with the cannon.
            this.transform.parent = null;
        }

    }

    void Awake()
    {
        // Only the starting value. FixedUpdate later overwrites it with vertical velocities.
        this.velocity_y_old = this.rigidbody2D.transform.position.y;
    }

    /// <summary>
    /// Sets the side, finds scene objects, sets up the sprite callback and loads the unit's status.
    /// Walking in FixedUpdate depends on the speeds set here.
    /// </summary>
    void Start()
    {
        if (this.gameObject.tag == "enemy")
        {
            this.Target_tag = "supporter";
            this.Direction = 1;
            if (this.m_EffectDamageSprite == null)
            {
                // A damage effect prefab set in the Inspector is kept. Only an empty slot gets the
                // side's default.
                this.m_EffectDamageSprite = Resources.Load<GameObject>("2D_Hit_05");
            }
            if (!MonoSingleton<GlobalDataManager>.Instance.dictEnemyAppearCount.ContainsKey(this.m_key_CharaName))
            {

                // Each enemy key is registered with 1 on its first Start. Later deaths of that
                // enemy add to the count.
                MonoSingleton<GlobalDataManager>.Instance.dictEnemyAppearCount.Add(this.m_key_CharaName,1);
            }

        }
        else
        {
            this.Target_tag = "enemy";
            this.Direction = -1;
            if (this.m_EffectDamageSprite == null)
            {
                this.m_EffectDamageSprite = Resources.Load<GameObject>("2D_Hit_02");
            }
        }


        // No BattleManager in the scene is allowed. m_BattleManager then stays null and the death
        // handling skips the experience reward.
        if (GameObject.Find("BattleManager") != null)
        {
            this.m_BattleManager = GameObject.Find("BattleManager").GetComponent<BattleManager>();
        }

        _ssDatabase = GameObject.Find("SpriteStudioDatabase").GetComponent<SsAssetDatabase>();

        // Without the sprite database no animation can be looked up, so the unit removes itself.
        if (_ssDatabase == null)
        {
            Destroy(this.gameObject);
        }
        if ( m_SpriteWalkAnime )
        {
            // Every animation played on this sprite reports its end through this callback, because
            // ChangeAnime swaps all animations into the same sprite.
            m_SpriteWalkAnime.AnimationFinished = Callback_AnimationFinished;
            m_SpriteWalkAnime.PlayCount = this.loopCount;
            m_SpriteWalkAnime.Speed = 1f;
            m_parent = GameObject.Find("BaseUI");
        }
        else
        {
            Debug.LogError( "SsSprite Not Found. " + gameObject.name );
        }

        // Enemies move toward +x, so their sprite art is flipped horizontally.
        if (Direction > 0)
        {
            m_SpriteWalkAnime.hFlip = true;
        }
        // A Destroy requested inside setCharaStatus only takes effect at the end of the frame, so
        // the rest of Start still runs.
        this.setCharaStatus();

        // Only the range status feeds this value: range 2 gives 1 + 2*4 = 9.
        m_AttackRange = (1 + this.m_CharaStatus.AttackRange*4);

     }

    /// <summary>
    /// Enemies take HP and attack from the base table. Supporters with a saved entry take their
    /// saved values scaled by the tree bonuses. Knockback steps, the walk animation and the walk
    /// speeds are set for both sides.
    /// </summary>
    private void setCharaStatus()
    {

        // A fresh instance is assigned first, so the field is set even when the key is missing and
        // the unit is being destroyed.
        m_CharaStatus = new GlobalDataManager.CharaStatus();

        if (GlobalDataManager.dictCharaStatus.ContainsKey(this.m_key_CharaName))
        {
            m_CharaStatus = GlobalDataManager.dictCharaStatus[this.m_key_CharaName];
        }
        else
        {
            // 起動時エラー
            Destroy(this.gameObject);
        }


        if (this.gameObject.tag == "enemy")
        {
            this.m_HitPoint = this.m_CharaStatus.HitPoint;
            this.m_AttackPoint = this.m_CharaStatus.AttackPoint;

        }
        else
        {
            if (GlobalDataManager.dictSaveCharaStatus.ContainsKey(this.m_key_CharaName))
            {
                //キャラに対して、ツリーの粮基礎がUpしている場合はステータスアップ補正
                //ツリー強化HP
                int treCharaHp = GlobalDataManager.gSaveGameData.treCharaHP;
                // A tree bonus of treCharaHP percent scales by 1.5 per percent. Saved HP 200 with
                // a bonus of 20 gives 200 * (1 + 1.5*0.2) = 260, cast to int.
                this.m_HitPoint = (int)((GlobalDataManager.dictSaveCharaStatus[this.m_key_CharaName].nowHP) * (1 + 1.5f * ((float)treCharaHp / 100)) );

                //ツリー強化攻撃力
                int treCharaAttack = GlobalDataManager.gSaveGameData.treCharaAttack;
                // The same scaling as HP. Saved attack 50 with a bonus of 10 gives 50 * 1.15 =
                // 57.5, cast to 57.
                this.m_AttackPoint = (int)((GlobalDataManager.dictSaveCharaStatus[this.m_key_CharaName].nowAttackPoint) * (1 + 1.5f * ((float)treCharaAttack / 100)) );

            }
            else
            {
                // A supporter with no saved entry falls back to the base table values.
                this.m_HitPoint = this.m_CharaStatus.HitPoint;
                this.m_AttackPoint = this.m_CharaStatus.AttackPoint;
            }

        }


        //ノックバック値
        if (this.m_CharaStatus.NockBack > 1)
        {
            // HitPoint 100 with NockBack 3 gives ceil(33.3) + 1 = 35.
            this.m_KnockBackVal = (int)Mathf.Ceil((float)m_CharaStatus.HitPoint / this.m_CharaStatus.NockBack) + 1;
        }
        else
        {
            // With NockBack 0 or 1 the step equals the full HP, so the threshold starts at 0 and
            // only the lethal hit causes knockback.
            this.m_KnockBackVal = this.m_CharaStatus.HitPoint;
        }

        // The first knockback threshold comes from the base status HitPoint, not the boosted
        // m_HitPoint. With 100 and a step of 35 it is 65, so the first knockback lands once HP
        // falls to 65 or below.
        this.m_KnockBackPoint = this.m_CharaStatus.HitPoint - m_KnockBackVal;

        // Starts the walk animation. ChangeAnime trims the sprite object's name down to the
        // animation name.
        ChangeAnime(m_SpriteWalkAnime.name);

        // m_walkSpeed is the force applied each step, and m_walkSpeedMax is the horizontal
        // velocity cap.
        this.m_walkSpeed = this.m_CharaStatus.WalkSpeed;
        this.m_walkSpeedMax = this.m_CharaStatus.WalkSpeedMax;

    }


    // エフェクト表示
    protected void DispDamageEffect(Collider2D col)
    {
        if (col == null)
        {
            return;
        }
        // One damage effect at a time: the flag blocks more until m_effectDamageTime has passed.
        if (!this.m_isDamageEffectDisp)
        {
            this.m_isDamageEffectDisp = true;
            // The effect spawns at the collider's position plus the offsets. z = -3 places it in
            // front of the units.
            Vector3 pos = col.transform.position;
            pos.x += this.m_effectDamagePosX*this.Direction;
            pos.y += this.m_effectDamagePosY;
            pos.z = -3;

            GameObject go = Instantiate(this.m_EffectDamageSprite, pos, transform.rotation) as GameObject;
            // Parenting to m_parent rather than to the unit keeps the effect alive if the unit is
            // destroyed first.
            go.transform.parent = this.m_parent.transform;
            Destroy(go, m_effectDamageTime);
            // The flag is cleared at the same moment the effect object is destroyed.
            this.Invoke("ClearDamageEffectDisp", m_effectDamageTime);
        }
    }
    private void ClearDamageEffectDisp()
    {
        this.m_isDamageEffectDisp = false;
    }


    // エフェクト表示
    protected void DispAttackEffect(Collider2D col)
    {
        // No timer clears this flag. Only the end of the attack interval in CharaMotionUpdate
        // resets it.
        if (this.m_EffectAttackSprite != null && !this.m_isAttackEffectDisp)
        {
            this.m_isAttackEffectDisp = true;
            Vector3 pos = col.transform.position;
            pos.x += this.m_effectAttackPosX*this.Direction;
            pos.y += this.m_effectAttackPosY;
            pos.z = -3;

            // The effect uses the prefab's own rotation, not the unit's, and it is parented to the
            // unit so it follows the unit's movement.
            GameObject go = Instantiate(this.m_EffectAttackSprite, pos, this.m_EffectAttackSprite.transform.localRotation) as GameObject;
            go.transform.parent = this.transform;
            Destroy(go, m_effectAttackTime);
        }
    }
    private void ClearAttackEffectDisp()
    {
        this.m_isAttackEffectDisp = false;
    }
    

    /// <summary>
    /// CharaMotionUpdate runs first, then walking, then the jump. The jump block sits outside the
    /// lockout check, so it still fires while m_isDamageFlg is set, which Jumpping always does.
    /// </summary>
    void FixedUpdate()
    {

        CharaMotionUpdate();
        // Any active contact, shockwave, cannon stop or fall-out stops walking for the frame. In
        // that case velocity_y_old is also left unchanged.
        if (!this.m_isDamageFlg)
        {
            if (m_isBodyContactingObjects)
            {
                return;
            }

            if (m_isAttackContactingObjects)
            {
                return;
            }
            
            if (this.m_isShockWaveNow)
            {
                return;
            }

            if (this.isCharaAddForceStopFlg)
            {
                return;
            }
            if (this.isCharaFallOutFlg)
            {
                return;
            }

            //移動スピード制限
            if ((Direction * gameObject.rigidbody2D.velocity.x < m_walkSpeedMax && this.CharacterStatusFlag == CharaController.CharacterStatus.nomal)) {


                //落下してる最中は移動スピードUP
                if (this.velocity_y_old < this.rigidbody2D.velocity.y)
                {

                    gameObject.rigidbody2D.AddForce(Vector2.right * (float)Direction * m_walkSpeed);

                //急激に落下してるときは抑止
                }
                else
                {
                    gameObject.rigidbody2D.AddForce(Vector2.right * (float)Direction * m_walkSpeed / 2.5f);
                }
            }

            //最大移動制限を超えている場合は制限スピードにセットする
            if (Mathf.Abs(this.rigidbody2D.velocity.x) > this.m_walkSpeedMax)
            {
                //落下動作以外は制限スピードでコントロールする
                if ((this.velocity_y_old == this.rigidbody2D.velocity.y) && this.CharacterStatusFlag != CharaController.CharacterStatus.attack)
                {
                    m_Vector2Pos.x = Mathf.Sign(this.rigidbody2D.velocity.x) * this.m_walkSpeedMax;
                    m_Vector2Pos.y = rigidbody2D.velocity.y;
                    this.rigidbody2D.velocity = m_Vector2Pos;

                }
            }


            this.velocity_y_old = this.rigidbody2D.velocity.y;

        }
        
        if (m_isJumpingFlg)
        {
            // Custom jump powers set by Jumpping are kept. Zero on both axes falls back to
            // 100/450, and damageFlgReset clears them back to zero.
            if (m_JumpAddPowY > 0 || m_JumpAddPowX > 0)
            {
                //前回倍率配置を受けているのでスルー
            }
            else
            {
                m_JumpAddPowX = 100;
                m_JumpAddPowY = 450;
            }

            // The horizontal part follows the facing direction. Clearing the flag afterward limits
            // each Jumpping call to a single push.
            m_Vector2Pos.x = m_JumpAddPowX * Direction;
            m_Vector2Pos.y = m_JumpAddPowY;
            gameObject.rigidbody2D.AddForce(m_Vector2Pos);
            m_isJumpingFlg = false;
        }
    }
    
    /// <summary>
    /// Runs once per physics step. It starts attacks, sends the hit at the attack event frame,
    /// counts the attack interval and clears the per-frame target list.
    /// </summary>
    private void CharaMotionUpdate()
    {

        switch (CharacterStatusFlag)
        {
            case CharacterStatus.nomal:
                if (m_isAttackContactingObjects)
                {
                    // The attack animation plays once. Its end in Callback_AnimationFinished
                    // returns the unit to nomal.
                    this.CharacterStatusFlag = CharacterStatus.attack;
                    this.ChangeAnime(m_SpriteAttackAnime.name);
                    m_SpriteWalkAnime.PlayCount = 1;
                }


                break;
            case CharacterStatus.attack:

                // Runs on the first attack step and again on each attack step after the interval
                // has reset the start flag.
                if (!m_isAttackStartFlg)
                {
                    m_isAttackStartFlg = true;
                    
                    m_isAttackingFlg = true;
                    attackFlameCounter = 0;

                }
                
                if (m_isAttackingFlg)
                {

                    // Restores the attack animation if another animation was swapped in, for
                    // example the wait animation during the interval.
                    if (m_SpriteWalkAnime.Animation.name != m_SpriteAttackAnime.name)
                    {
                       this.ChangeAnime(m_SpriteAttackAnime.name);
                       m_SpriteWalkAnime.PlayCount = 1;
                    }

                    //射程範囲拡張に伴い、アニメタイミング重視にする

                    if ((int)m_SpriteWalkAnime.AnimFrame >= this.m_CharaStatus.AttackEventFlame)
                    {
                        // m_sendingDamegeFlg limits each attack animation to one damage event, and
                        // it is reset only when the attack animation finishes.
                        if (!m_sendingDamegeFlg)
                        {
                            // The one m_AttackParam object is refilled from the current stats
                            // before each hit.
                            this.m_AttackParam.AttackPoint = this.m_AttackPoint;
                            this.m_AttackParam.CharaAbility = m_CharaStatus.Ability;
                            this.m_AttackParam.AbilityAttackRate = m_CharaStatus.AbilityAttackRate;
                            this.m_AttackParam.AbilityDefenceRate = m_CharaStatus.AbilityDefenceRate;
                            this.m_AttackParam.AbilityProbability = m_CharaStatus.AbilityProbability;
                            this.m_AttackParam.CharaType = m_CharaStatus.CharaType;

                            // The list is refilled each frame by
                            // setAttackContactingObjects(Collider2D) and cleared at the end of
                            // CharaMotionUpdate. Only colliders that reported during this frame
                            // are hit.
                            foreach (Collider2D col in this.m_contactingObjects)
                            {
                                if (col != null)
                                {
                                    // Calls ReceiveDamage on the target's components.
                                    // DontRequireReceiver means a target without that method is
                                    // skipped silently.
                                    col.gameObject.SendMessage("ReceiveDamage", this.m_AttackParam, SendMessageOptions.DontRequireReceiver);
                                    m_sendingDamegeFlg = true;
                                    // A melee attack damages only the first live contact. A range
                                    // attack damages every contact.
                                    if (m_CharaStatus.AttackType.ToLower() != "range")
                                    {
                                        break;
                                    }
                                }

                            }
                        }
                    }

                    // Clearing this every attacking step lets ReceiveDamage show a new damage
                    // effect without waiting for the effect timer.
                    m_isDamageEffectDisp = false;

                    //エフェクト表示
					if ((int)m_SpriteWalkAnime.AnimFrame >= m_CharaStatus.AttackEffectFlame) {
						// The attack effect appears at the unit's own collider. Because its flag
						// is reset only when the interval ends, it shows at most once per
						// interval.
						this.DispAttackEffect (this.transform.collider2D);
					}

                }
                else
                {
                    // Reached when a previous attack's animation has finished but the interval has
                    // not yet passed. The wait animation loops until the start flag resets, and
                    // the next step then restarts the attack.
                    this.ChangeAnime(m_SpriteWaitAnime.name);
                    m_SpriteWalkAnime.PlayCount = 0;
                }

                break;
        }


        // attackFlameCounter counts FixedUpdate steps. A hit can start again only after
        // AttackInterval steps have passed.
        if (m_isAttackStartFlg)
        {
            // The counter is 1 after the start step. With AttackInterval 50 the reset comes on the
            // 51st step, counting the start step.
            attackFlameCounter++;

            //攻撃インターバル反映
            if (attackFlameCounter > this.m_CharaStatus.AttackInterval)
            {
                m_isAttackStartFlg = false;
                m_isAttackEffectDisp = false;


            }

        }

        // The contact list is cleared every frame, whether or not an attack ran.
        this.m_contactingObjects.Clear();
        return;
    }

    /// <summary>
    /// Adds a target for this step's hit. Duplicates are not filtered, so a collider added twice in
    /// one step gets two ReceiveDamage calls from a range attack.
    /// </summary>
    public void setAttackContactingObjects(Collider2D col)
    {
            m_contactingObjects.Add(col);
    }

    public void setAttackContactingObjects()
    {
        // The attack flag is only raised while in the nomal state and only cleared while in the
        // attack state. This keeps the state switch in CharaMotionUpdate one-way per attack.
        if (this.CharacterStatusFlag == CharacterStatus.nomal)
        {
            m_isAttackContactingObjects = true;
        }
    }

    /// <summary>
    /// Called by OnTriggerExit2D. Callback_AnimationFinished also clears the flag when an attack
    /// ends.
    /// </summary>
    public void resetAttackContactingObjects()
    {
		if (this.CharacterStatusFlag == CharacterStatus.attack) 
		{
			m_isAttackContactingObjects = false;
		}
        
    }

    /// <summary>
    /// Subtracts the type-adjusted damage, shows the hit effect, checks for death, then applies
    /// knockback once HP reaches the current threshold.
    /// </summary>
    public void ReceiveDamage(GlobalDataManager.AttackParam AttackParam)
    {
        //解放済みは無視
        if (this._isDestroy)
        {
            return;
        }
        // A unit already in the damage state takes no damage at all until it returns to nomal.
        if (this.CharacterStatusFlag == CharacterStatus.damage)
        {
            return;
        }
        
        // The damage is a float, so HP can drop by a fraction when a type rate applies.
        this.m_HitPoint -= this.DamegeCalc(AttackParam);
        // The damage effect appears at this unit's own collider.
        DispDamageEffect(this.transform.collider2D);
        //死亡
        if (this.m_HitPoint <= 0)
        {
            // The death push is the base knockback force without mass scaling. For an enemy
            // (Direction 1) it is (-140, 100).
            this.m_isCharaDeadFlag = true;
            m_Vector2Pos.x = -this.m_DamageForceX * this.Direction;
            m_Vector2Pos.y = this.m_DamageForceY;
            gameObject.rigidbody2D.AddForce(m_Vector2Pos);
        }
        else
        {
            // Recomputed on every hit that gets through.
            this.m_isCharaDeadFlag = false;
        }

        // This runs after the death check, so a lethal hit also takes the knockback branch, even
        // within the damage lockout. The damage animation must finish for Callback_AnimationFinished
        // to destroy the unit.
        if (this.m_HitPoint <= this.m_KnockBackPoint && (this.m_isCharaDeadFlag || !this.m_isDamageFlg))
        {
            // The damage animation plays once. Its end in Callback_AnimationFinished either
            // returns the unit to nomal or destroys it.
            m_SpriteWalkAnime.PlayCount = 1;
            this.ChangeAnime(m_SpriteDamageAnime.name);
            CharacterStatusFlag = CharacterStatus.damage;

            this.m_NockbackRate = 1f;
            // Heavier bodies get more force so the knockback still moves them visibly. Mass 2
            // gives a rate of 3, while masses up to 1 use 1.
            if (this.rigidbody2D.mass > 1)
            {
                this.m_NockbackRate = this.rigidbody2D.mass * 1.5f;
            }

            m_Vector2Pos.x = -(this.m_DamageForceX * this.Direction) * this.m_NockbackRate;
            m_Vector2Pos.y = this.m_DamageForceY * this.m_NockbackRate;
            gameObject.rigidbody2D.AddForce(m_Vector2Pos);

            // The threshold drops by one step per knockback and stops at 0. A unit can be knocked
            // back at most about NockBack times before it dies.
            if (this.m_KnockBackPoint - this.m_KnockBackVal > 0)
            {
                this.m_KnockBackPoint -= this.m_KnockBackVal;
            }
            else
            {
                this.m_KnockBackPoint = 0;
            }

            // For 2.5 seconds non-lethal hits still lower HP but cause no knockback. Hits during
            // the damage animation itself are ignored entirely.
            m_isDamageFlg = true;
            Invoke("damageFlgReset", 2.5f);
        }
    }

    /// <summary>
    /// Base knockback force. ReceiveDamage scales it by m_NockbackRate, and the death push uses it
    /// unscaled.
    /// </summary>
    private float m_DamageForceX = 140f;
    private float m_DamageForceY = 100f;

    private bool m_isCharaDeadFlag = false;

    /// <summary>
    /// Zero means the defaults 100/450 are used in FixedUpdate.
    /// </summary>
    private float m_JumpAddPowX = 0;
    private float m_JumpAddPowY = 0;

    private Vector2 m_tmpPos = new Vector2();

    public enum CharacterStatus
    {
        nomal,
        attack,
        damage
    };

    /// <summary>
    /// Other units read this indirectly: ReceiveDamage and ReceiveNockBack check it before acting.
    /// </summary>
    public CharacterStatus CharacterStatusFlag = CharacterStatus.nomal;

    /// <summary>
    /// The defender's type picks the case. "Floating", "Ikkaku", "Dragon", "unDead", "Forest" and
    /// "Ocean" take the attacker's AbilityAttackRate from the matching Baster attacker. Each Baster
    /// type takes its own AbilityDefenceRate from the matching plain attacker. All other pairs take
    /// raw AttackPoint. Example: AttackPoint 30 against Floating from FloatingBaster with rate 2
    /// gives 60. Against FloatingBaster from Floating with defence rate 0.5 it gives 15.
    /// </summary>
    private float DamegeCalc(GlobalDataManager.AttackParam AttackParam)
    {
        //属性による攻撃ボーナス
        this.m_DamegeCalcResult = AttackParam.AttackPoint;

        //ダメージ計算
        switch (this.m_CharaStatus.CharaType)
        {
            case "Floating": //水属性
                if (AttackParam.CharaType.Equals(GlobalDataManager.CHARATYPE_FLOATINGBASTER))
                {
                    this.m_DamegeCalcResult = AttackParam.AttackPoint * AttackParam.AbilityAttackRate;
                }
                break;
            case "FloatingBaster": //水属性
                if (AttackParam.CharaType.Equals(GlobalDataManager.CHARATYPE_FLOATING))
                {
                    this.m_DamegeCalcResult = AttackParam.AttackPoint * this.m_CharaStatus.AbilityDefenceRate;
                }
                break;
            case "Ikkaku": //烏属性
                if (AttackParam.CharaType.Equals(GlobalDataManager.CHARATYPE_IKKAKUBASTER))
                {
                    this.m_DamegeCalcResult = AttackParam.AttackPoint * AttackParam.AbilityAttackRate;
                }
                break;
            case "IkkakuBaster": //烏属性
                if (AttackParam.CharaType.Equals(GlobalDataManager.CHARATYPE_IKKAKU))
                {
                    this.m_DamegeCalcResult = AttackParam.AttackPoint * this.m_CharaStatus.AbilityDefenceRate;
                }
                break;
            case "Dragon":
                if (AttackParam.CharaType.Equals(GlobalDataManager.CHARATYPE_DRAGONBASTER))
                {
                    this.m_DamegeCalcResult = AttackParam.AttackPoint * AttackParam.AbilityAttackRate;
                }
                break;
            case "DragonBaster":
                if (AttackParam.CharaType.Equals(GlobalDataManager.CHARATYPE_DRAGON))
                {
                    this.m_DamegeCalcResult = AttackParam.AttackPoint * this.m_CharaStatus.AbilityDefenceRate;
                }
                break;
             case "unDead":
                if (AttackParam.CharaType.Equals(GlobalDataManager.CHARATYPE_UNDEADBASTER))
                {
                    this.m_DamegeCalcResult = AttackParam.AttackPoint * AttackParam.AbilityAttackRate;
                }
                break;
            case "unDeadBaster":
                if (AttackParam.CharaType.Equals(GlobalDataManager.CHARATYPE_UNDEAD))
                {
                    this.m_DamegeCalcResult = AttackParam.AttackPoint * this.m_CharaStatus.AbilityDefenceRate;
                }
                break;
            case "Forest":
                if (AttackParam.CharaType.Equals(GlobalDataManager.CHARATYPE_FORESTBASTER))
                {
                    this.m_DamegeCalcResult = AttackParam.AttackPoint * AttackParam.AbilityAttackRate;
                }
                break;
            case "ForestBaster":
                if (AttackParam.CharaType.Equals(GlobalDataManager.CHARATYPE_FOREST))
                {
                    this.m_DamegeCalcResult = AttackParam.AttackPoint * this.m_CharaStatus.AbilityDefenceRate;
                }
                break;
            case "Ocean":
                if (AttackParam.CharaType.Equals(GlobalDataManager.CHARATYPE_OCEANBASTER))
                {
                    this.m_DamegeCalcResult = AttackParam.AttackPoint * AttackParam.AbilityAttackRate;
                }
                break;
            case "OceanBaster":
                if (AttackParam.CharaType.Equals(GlobalDataManager.CHARATYPE_OCEAN))
                {
                    this.m_DamegeCalcResult = AttackParam.AttackPoint * this.m_CharaStatus.AbilityDefenceRate;
                }
                break;
            case "GimmickBaster":
                if (AttackParam.CharaType.Equals(GlobalDataManager.CHARATYPE_GIMMICK))
                {
                    this.m_DamegeCalcResult = AttackParam.AttackPoint * this.m_CharaStatus.AbilityDefenceRate;
                }
                break;
        }
        return this.m_DamegeCalcResult;
    }

    /// <summary>
    /// A knockback with no damage: a fixed push of (-10 * Direction, 100) and a 1.5 second lockout.
    /// Unlike ReceiveDamage it uses no mass scaling and does nothing while a lockout is active.
    /// </summary>
    public void ReceiveNockBack()
    {
        //解放済みは無視
        if (this._isDestroy) {
            return;
        }
		if (this.CharacterStatusFlag == CharacterStatus.damage)
		{
			return;
		}

        if (!this.m_isDamageFlg) {
            m_SpriteWalkAnime.PlayCount = 1;
            this.ChangeAnime(m_SpriteDamageAnime.name);
            CharacterStatusFlag = CharacterStatus.damage;
            
            m_Vector2Pos.x = -10 * this.Direction;
            m_Vector2Pos.y = m_DamageForceY;
            gameObject.rigidbody2D.AddForce(m_Vector2Pos);
            
            m_isDamageFlg = true;
            Invoke("damageFlgReset", 1.5f);
        }
    }

    /// <summary>
    /// Adds a one-step horizontal push along the facing direction. A negative value pushes the unit
    /// backward. No state or lockout is checked.
    /// </summary>
    public void receiveAddForce(float addForce)
    {
        m_Vector2Pos.x = addForce * this.Direction;
        m_Vector2Pos.y = 0;
        gameObject.rigidbody2D.AddForce(m_Vector2Pos);
    }

    /// <summary>
    /// Stores the jump powers for FixedUpdate to apply on the next step. The lockout also stops
    /// walking for 2 seconds.
    /// </summary>
    public void Jumpping(float JumpAddPowX,float JumpAddPowY)
    {
        
        m_isJumpingFlg = true;
        m_JumpAddPowX = JumpAddPowX;
        m_JumpAddPowY = JumpAddPowY;
        //ジャンプング時はスルー
        m_isDamageFlg = true;
        Invoke("damageFlgReset", 2.0f);
    }

    /// <summary>
    /// Every Invoke of this runs, and none is cancelled, so an earlier queued reset can end a later
    /// lockout early. Body contact is also cleared, so walking resumes until a new collision raises
    /// it again.
    /// </summary>
    protected void damageFlgReset()
    {
        m_isDamageFlg = false;
        m_isBodyContactingObjects = false;
        m_JumpAddPowX = 0;
        m_JumpAddPowY = 0;
    }

    /// <summary>
    /// The sprite calls this when a non-looping animation ends, and the current state decides what
    /// follows.
    /// </summary>
    protected void Callback_AnimationFinished(SsSprite sprite)
    {
        
        // Cleared for every state, so the next attack step either restarts the attack or shows the
        // wait animation, depending on the interval.
        m_isAttackingFlg = false;
        
        switch (CharacterStatusFlag)
        {
            case CharacterStatus.attack:
                m_isBodyContactingObjects = false;
                CharacterStatusFlag = CharacterStatus.nomal;
                this.ChangeAnime(m_SpriteWalkAnime.name);
                m_SpriteWalkAnime.PlayCount = 0;
                // Both attack flags are cleared, so a new attack needs fresh contact and can send
                // its own hit.
                m_isAttackContactingObjects = false;
                m_sendingDamegeFlg = false;
                break;
            case CharacterStatus.damage:
                if (!this.m_isCharaDeadFlag)
                {
                    if (this.m_isDamageFlg)
                    {
                        // If still within the damage lockout, the walk animation returns one
                        // second later instead of right away.
                        Invoke("setAnimeNomal", 1f);
                    }
                    else
                    {
                        this.ChangeAnime(m_SpriteWalkAnime.name);
                    }

                    // The state returns to nomal at once, even when the walk animation is delayed
                    // by the Invoke above.
                    CharacterStatusFlag = CharacterStatus.nomal;
                    m_SpriteWalkAnime.PlayCount = 0;
                    m_isAttackContactingObjects = false;
                }
                else
                {
                    //死亡
                    if (!this.m_CharaStatus.isSupporter)
                    {
                        // m_BattleManager stays null when no BattleManager object exists.
                        if (this.m_BattleManager != null)
                        {
                            this.m_BattleManager.addEnemyDeadExp(this.m_CharaStatus.Score);
                        }
                        if (MonoSingleton<GlobalDataManager>.Instance.dictEnemyAppearCount.ContainsKey(this.m_key_CharaName))
                        {
                            MonoSingleton<GlobalDataManager>.Instance.dictEnemyAppearCount[this.m_key_CharaName]++;
                        }
                    }
                    
                    // Destruction is delayed, so the ghost effect can spawn first.
                    this.DestroyCharactor(this.gameObject);

                }
                break;
            // A finite walk animation that has ended (loopCount above 0) is set to loop again.
            case CharacterStatus.nomal:
                m_isBodyContactingObjects = false;
                    this.ChangeAnime(m_SpriteWalkAnime.name);
                    m_SpriteWalkAnime.PlayCount = 0;

                break;
        }
	}

    /// <summary>
    /// アニメーションを元に戻す
    /// </summary>
    private void setAnimeNomal() {
        this.ChangeAnime(m_SpriteWalkAnime.name);
        CharacterStatusFlag = CharacterStatus.nomal;
        m_SpriteWalkAnime.PlayCount = 0;
        m_isAttackContactingObjects = false;
    }


    
    /// <summary>
    /// The ghost appears at 0.7s, just before the body is destroyed at 0.75s, so this.transform is
    /// still valid when DispEngel runs.
    /// </summary>
    private void DestroyCharactor(GameObject go)
    {
        if (go != null)
        {
            Invoke("DispEngel", 0.7f);

            Destroy(go.gameObject, 0.75f);
        }

    }
    /// <summary>
    /// Loads the ghost prefab at the unit's position and tweens it up 6 units over 4 seconds. It is
    /// destroyed after 2 seconds, before the tween completes.
    /// </summary>
    private void DispEngel() {
        GameObject go = Instantiate(Resources.Load<GameObject>("obake_down_ssa"), this.transform.position, Quaternion.identity) as GameObject;
        iTween.MoveTo(go, iTween.Hash("y", go.transform.position.y+6f, "time", 4f));
        Destroy(go, 2f);

    }
    /// <summary>
    /// Trims everything after the first "_ssa" found past index 0, so "abc_ssa_1" becomes
    /// "abc_ssa". Returns false without restarting when that animation is already set, and true
    /// after switching and playing.
    /// </summary>
    public bool ChangeAnime( string name )
    {

        //アニメション時の色変更を防止

        int index = name.IndexOf("_ssa");
        if (index > 0)
        {
            name = name.Substring(0, (index+4));
        }


        //以降は同じだが、中止OPTION次第らしいので暫定対策
        if ( EqulasAnime( name ) )
        {
            return false;
        }
        // The trimmed name must match an animation in the sprite database.
        m_SpriteWalkAnime.Animation = this._ssDatabase.GetAnime(name);
        m_SpriteWalkAnime.Play();
        
        return true;
    }

    public bool EqulasAnime(string name)
    {
        // False when no animation is assigned yet.
        return m_SpriteWalkAnime.Animation && m_SpriteWalkAnime.Animation.name == name;
    }


    void OnApplicationQuit()
    {
        this._isOnApplicationQuit = true;
    }

    /// <summary>
    /// Each destroyed unit lowers its side's appear counter once. Any tag other than "enemy" counts
    /// as a supporter.
    /// </summary>
    void OnDestroy()
    {
        // On application quit the counters and attack area are left untouched, because destruction
        // order is not dependable then.
        if (!_isOnApplicationQuit)
        {
            this._isDestroy = true;
            if (this.AttackEreaObject != null)
            {
                Destroy(this.AttackEreaObject,0);
            }

            //カウンタリセット
            if (this.gameObject.tag =="enemy")
            {
                MonoSingleton<GlobalDataManager>.Instance.g_CharaApperCountEnemy--;
            }
            else
            {
                MonoSingleton<GlobalDataManager>.Instance.g_CharaApperCountSupporter--;
            }

        }
        
    }

    /// <summary>
    /// Stops walking for 2 seconds. Repeated calls each queue a reset, and the first queued reset
    /// ends the stop.
    /// </summary>
    public void ReciveShockWave()
    {
        this.m_isShockWaveNow = true;
        Invoke("m_isShockWaveNowFlgReset", 2f);
    }
    private void m_isShockWaveNowFlgReset()
    {
        this.m_isShockWaveNow = false;
    }

    private float m_AttackRange = 0;
    /// <summary>
    /// Adds a trigger box 2 × AttackRange wide and 2 × AttackRangeHeight tall, centred AttackRange
    /// ahead of the unit. Range 3 and height 1 give a 6 × 2 box at x = 3 for an enemy, spanning x 0
    /// to 6.
    /// </summary>
    private void CreateAttackArea()
    {
        BoxCollider2D boxCollider = this.gameObject.AddComponent<BoxCollider2D>();
        this.m_tmpPos.x = this.m_CharaStatus.AttackRange*2;
        this.m_tmpPos.y = this.m_CharaStatus.AttackRangeHeight*2;
        boxCollider.size = this.m_tmpPos;
        this.m_tmpPos.x = this.Direction * this.m_CharaStatus.AttackRange;
        this.m_tmpPos.y = 0;
        boxCollider.center = this.m_tmpPos;
        boxCollider.isTrigger = true;
    }

    private GlobalDataManager.AttackParam m_AttackParam = new GlobalDataManager.AttackParam();
    private float m_distance;
    private float m_NockbackRate;

    /// <summary>
    /// Scratch vector shared by every force and velocity call. Each use sets both components before
    /// applying it.
    /// </summary>
    private Vector2 m_Vector2Pos;
    private static Dictionary<string, int> tg = new Dictionary<string, int>();
}
