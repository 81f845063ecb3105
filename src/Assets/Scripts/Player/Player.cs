/*
 * Runs the player character: keyboard skills, movement, health and mana, and the damage it deals
 * and takes. A lazily found static Instance lets enemies and the attack trigger read its state and
 * call Dodamage, DoubleAttack and HealMe. Update reads input and ticks mana, health, cooldowns,
 * hiding and the critical window. FixedUpdate reads ground contact and applies movement, so
 * Controls only raises flags such as jumping, which Mouvements acts on in the next physics step.
 * Skills start from a key press in Controls and finish through public methods, and
 * DisableTriggerAttack clears the Attack flag that attacks and skills set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Player : MonoBehaviour
{
    private static Player instance;
    public static Player Instance
    {
        get
        {
            // The player is found by scene search and cached; while none exists, each call
            // searches again and returns null.
            if (instance == null)
                instance = FindObjectOfType<Player>();

            return instance;
        }
    }

    
    public Animator PlayerAnimator;
    public Rigidbody2D PlayerRigidBody { get; set; }
    public float moveSpeed { get; set; }
    [SerializeField] public float Level;
    [SerializeField] public Text LevelShower;

    [SerializeField] Transform groundPointA;
    [SerializeField] Transform groundPointB;
    [SerializeField] float groundRadius;
    [SerializeField] LayerMask whatIsGround;

    float Maxmana;
    float mana;
    float RegenTimer;
    float HpRegenTimer;

    float MaxHp;
    float Hp;
    float degat;

    [SerializeField] Image HpContent ;
    [SerializeField] Text ValueHp  ;
    [SerializeField] Image Manacontent;
    [SerializeField] Text ValueMana;

    /// <summary>
    /// hiddingCost is charged every second while hidden, and HiddingDelai is the cooldown left
    /// before hiding can start again.
    /// </summary>
    float hiddingCost;
    float hiddingCostTimer;
    float MaxHiddingDelai;
    float HiddingDelai;
    [SerializeField] Image HiddingContent;
    [SerializeField] Image HiddingDisable;

    float backSlideCost;
    float MaxBackSlideDelai;
    float BackSlideDelai;
    [SerializeField] Image BackSlideContent;
    [SerializeField] Image BackSlideDisable;

    float sandAttackCost;
    float MaxSandAttackDelai;
    float SandAttackDelai;
    [SerializeField] Image SandAttackContent;
    [SerializeField] Image SandAttackDisable;

    [SerializeField] public Transform head;
    [SerializeField] public Transform combatText;

    [SerializeField] GameObject SandEffect;
    [SerializeField] Transform SkillSandPosition;
    [SerializeField] GameObject DoubleAttackffect;

    public bool facingRight { get; set; }
    public bool jumping { get; set; }
    public bool OnGround;
    public bool Attack { get; set; }
    public bool Crounch { get; set; }
    public float SlowAmount { get; set; }
    public float SlowDuration { get; set; }

    public bool SandAttack { get; set; }
    public int CriticalChance;
    public Collider2D AttackRange;

    /// <summary>
    /// Attacked blocks a second critical roll until AttackedFalse runs, and doubleAttacked records
    /// whether the last roll was critical.
    /// </summary>
    public bool Attacked;
    public float BlindDelay;

    public bool Hidding { get; set; }
    public bool BackSlide { get; set; }

    /// <summary>
    /// criticalBonus is 100 during the 2-second window after breaking hiding, which makes
    /// DoubleAttack roll a critical.
    /// </summary>
    float criticalBonus;
    float criticalBonusTime;
    bool allowCrit;

    public bool doubleAttacked;

    [SerializeField] LayerMask whatIsEnnemy;
    [SerializeField] Transform DoubleAttackPosition;
    float HiddingFixeTimer = 2f;
    public BoxCollider2D PlayerBoxCollider;
    public SpriteRenderer PlayerSprite;

    bool doubleJump;
    bool canDoubleJump;

    [SerializeField]private float jumpForce = 200;
    private float lerpSpeed = 3f;
    bool JustLand = true;

    void Start()
    {
        // Stats scale with Level. At Level 2: 20 mana and HP, 6 damage, 1.4 s blindness,
        // CriticalChance 10, hiding 1.8 mana per second with a 14 s cooldown, backslide 4.5 mana
        // with 9 s, and sand attack 9 mana with 13 s.
        Maxmana = 10 * (Level);
        mana = Maxmana;

        MaxHp = 10 * (Level);
        Hp = MaxHp;
        degat = 4 + Level;
        BlindDelay = 1f + (Level/5);
        CriticalChance = 5 * (int)Level;

        hiddingCost = 2 - (Level / 10);
        MaxHiddingDelai = 16 - Level;

        backSlideCost = 5 - (Level / 4);
        MaxBackSlideDelai = 11 - Level;

        sandAttackCost = 10 - (Level / 2);
        MaxSandAttackDelai = 15 - Level;

        PlayerRigidBody = GetComponent<Rigidbody2D>();
        PlayerAnimator = GetComponent<Animator>();

        PlayerSprite = GetComponent<SpriteRenderer>();
        PlayerBoxCollider = GetComponent<BoxCollider2D>();

        facingRight = true;
    }

    void Update()
    {
        if (! PauseMenu.Instance.isPaused)
        {
            Controls();
            ManaControl();
            HpControl();
            SkillDelai();
            SkillHiding();
            HiddingBonus();
        }
    }

    void FixedUpdate()
    {
        if (!PauseMenu.Instance.isPaused)
        {
            // Crouch is released when Down is no longer held and nothing solid is within 0.2 units
            // of the head, so the player cannot stand up under a low ceiling.
            if (!Input.GetKey(KeyCode.DownArrow) && Crounch && ! Physics2D.OverlapCircle(head.transform.position, 0.2f, whatIsGround))
            {
                Crounch = false;
                PlayerAnimator.SetBool("crounch", Crounch);
            }

            // OnGround is refreshed before the methods below read it.
            OnGround = Grounded();
            float horizontal = Input.GetAxis("Horizontal");
            
            Layers();
            Flip(horizontal);
            Limits();
            isGrounded();
            Mouvements(horizontal);
            LevelShower.text = "" + Level;
            Land();
            Debug.Log(canDoubleJump);
        }
    }

    private bool Grounded()
    {
        // Both conditions are needed: ground overlapping the box between the two points, and
        // exactly zero vertical velocity. So the player counts as airborne while a jump or fall is
        // moving.
        if(Physics2D.OverlapArea(groundPointA.transform.position, groundPointB.transform.position, whatIsGround) != null)
        {
            if(PlayerRigidBody.velocity.y == 0)
            {
                return true;
            }
        }
        return false;
    }

    void Mouvements(float horizontal)
    {
        if (PlayerRigidBody.velocity.y > 0) //CAN DOUBLE JUMP
            canDoubleJump = true;

        if (PlayerRigidBody.velocity.y < 0) //FALLING
        {
            PlayerAnimator.SetBool("fall", true);
            PlayerAnimator.SetBool("jump", false);
            jumping = false;
        }
        // Hidden speed grows with Level: 1.2 + 0.17 * 2 = 1.54 at Level 2, against 3 normally and
        // 1 crouched.
        if (Crounch)
            moveSpeed = 1f;
        else if (Hidding) //HIDE
            moveSpeed = 1.2f + (0.17f * Level);
        else moveSpeed = 3f; //NORMAL SPEED  
        // An attack on the ground pins horizontal speed to zero, while in the air the current
        // velocity is left unchanged, so momentum carries through.
        if (!Attack)  //ATTAQUE
            PlayerRigidBody.velocity = new Vector2(horizontal * moveSpeed, PlayerRigidBody.velocity.y);
        else if (Attack  && OnGround)
            PlayerRigidBody.velocity = new Vector2((0 * moveSpeed), PlayerRigidBody.velocity.y); //IF ATTACK -> NOT MOVE
        // Controls raises jumping; the force is added only while grounded and still, and jumping
        // clears once falling begins.
        if (!BackSlide && OnGround && jumping) //FIRST JUMP
        {
                if (PlayerRigidBody.velocity.y == 0)
                {
                    PlayerRigidBody.AddForce(new Vector2(0, jumpForce));
                }

        }
        PlayerAnimator.SetFloat("speed", Mathf.Abs(horizontal));
    }

    /// <summary>
    /// The sprite is mirrored by negating scale x, and facing is locked while attacking.
    /// </summary>
    void Flip(float horizontal)
    {
        if (!Attack)
        {
            if ((horizontal > 0 && !facingRight) || (horizontal < 0 && facingRight))
            {
                facingRight = !facingRight;

                Vector3 theScale = transform.localScale;
                theScale.x *= -1;
                transform.localScale = theScale;
            }
        }
    }

    void isGrounded()
    {
        // Landing re-arms both jumps, since canDoubleJump turns true again only after rising.
        if (OnGround)
        {
            PlayerAnimator.SetBool("fall", false);
            doubleJump = false;
            canDoubleJump = false;
        }
    }

    void Limits()
    {
        Vector3 limitaffiche = PlayerRigidBody.position;
        // Keeps the player inside the play area, x from -13.5 to 14 and y from -9 to 7.
        limitaffiche.x = Mathf.Clamp(limitaffiche.x, -13.50f, 14.00f);
        limitaffiche.y = Mathf.Clamp(limitaffiche.y, -9.00f, 7);
        limitaffiche.z = Mathf.Clamp(limitaffiche.z, 0, 0);
        
        PlayerRigidBody.position = limitaffiche;
    }

    void Controls()
    {
        //FIRST JUMP
        if (OnGround && !Attack && !Crounch && Input.GetKeyDown(KeyCode.UpArrow))
        {
            jumping = true;
            PlayerAnimator.SetBool("jump", jumping);
            // Jumping out of hiding ends it and opens the 2-second critical window, as does every
            // other action here that breaks hiding.
            if (Hidding)
            {
                Hidding = false;
                criticalBonusTime = 2f;
                allowCrit = true;

            }
        }

        //DOUBLE JUMP CONDITIONS ( IF FALLING || AIR ) = ANIMATION FALL (! = JUMP || BACKSLIDE) =! LOADED DOUBLE JUMP || ! ALREADY DOUBLE JUMP || ! ATTACK || ! CAN LOAD DOUBLE JUMP OVER AIR || INPUT UP
        if (!OnGround && ! Attack && ! doubleJump && canDoubleJump)
        {

            // The second jump is accepted only while animator layer 1, the air layer weighted in
            // by Layers, is in a state tagged "Fall".
            if (PlayerAnimator.GetCurrentAnimatorStateInfo(1).IsTag("Fall") &&  Input.GetKeyDown(KeyCode.UpArrow))
            {
                doubleJump = true;
                PlayerRigidBody.AddForce(new Vector2(0, jumpForce));
                PlayerAnimator.SetBool("flip", true);
            }
        }

        //NORMAL ATTACK
        if (!Attack && ! doubleJump && Input.GetKeyDown(KeyCode.D))
        {
            PlayerAnimator.SetTrigger("attack");
            Attack = true;
            if (Hidding)
            {
                Hidding = false;
                criticalBonusTime = 2f;
                allowCrit = true;
            }
        }

        //HIDDING
        if (hiddingCost <= mana && !Manaless() && HiddingDelai <= 0 && !Hidding && !Crounch && OnGround)
            if (Input.GetKeyDown(KeyCode.A))
                if (! PlayerAnimator.GetCurrentAnimatorStateInfo(0).IsTag("Attack"))
                {
                    // The cooldown starts at once, while the mana is taken each second by
                    // SkillHiding rather than here.
                    Hidding = true;
                        HiddingDelai = MaxHiddingDelai;
                        HiddingFixeTimer = 2f;
                    
                }

        //SAND ATTACK
        if (sandAttackCost <= mana && !Manaless() && SandAttackDelai <= 0 && OnGround)
            if (Input.GetKeyDown(KeyCode.E))
                if (PlayerAnimator.GetCurrentAnimatorStateInfo(0).IsName("Run"))
                {
                    // Sand attack is accepted only from the Run state, and the projectile itself
                    // spawns in SkillSandAttack.
                    PlayerAnimator.SetTrigger("sandattack");
                    Attack = true;
                    if (Hidding)
                    {
                        Hidding = false;
                        criticalBonusTime = 2f;
                        allowCrit = true;
                    }
                    mana -= sandAttackCost;
                    SandAttackDelai = MaxSandAttackDelai;
                }

        //BACKSLIDE
        if (backSlideCost <= mana && !Manaless() &&  BackSlideDelai <= 0 && !Physics2D.OverlapCircle(head.transform.position, 0.2f, whatIsGround))
            if (Input.GetKeyDown(KeyCode.Z))
                if (!PlayerAnimator.GetCurrentAnimatorStateInfo(0).IsTag("Attack"))
                {
                    // Backslide needs free space above the head, and the body stays kinematic
                    // until SkillBackSlide moves it and restores physics.
                    mana -= backSlideCost;
                    if (Hidding)
                    {
                        Hidding = false;
                        criticalBonusTime = 2f;
                        allowCrit = true;
                    }
                    Attack = true;
                    PlayerRigidBody.isKinematic = true;
                    BackSlideDelai = MaxBackSlideDelai;
                    PlayerAnimator.SetTrigger("backslide");

                }

        //CROUNCH
        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            PlayerAnimator.SetBool("crounch", true);
            Crounch = true;
        }
        if (Input.GetKeyUp(KeyCode.DownArrow) && !Physics2D.OverlapCircle(head.transform.position, 0.2f, whatIsGround))
        {
            PlayerAnimator.SetBool("crounch", false);
            Crounch = false;
        }

    }
    
    void Layers()
    {
        if (!OnGround)
        {
            // Layer 1 carries the air animations, and leaving the ground arms JustLand for Land.
            PlayerAnimator.SetLayerWeight(1, 1f);
            JustLand = true;
        }
        else if (OnGround)
        {
            PlayerAnimator.SetLayerWeight(1, 0f);
        }
    }

    public void SkillHiding()
    {
        if (Hidding)
        {
            HiddingFixeTimer -= Time.deltaTime;
            // A 0.3 alpha tint marks the player as hidden.
            PlayerSprite.color = new Color(1, 1, 1, 0.3f);

            // A second press of A ends hiding only after 2 seconds; Controls cannot restart it
            // meanwhile because it requires !Hidding.
            if (HiddingFixeTimer < 0 && (Input.GetKeyDown(KeyCode.A)))
            {
                Hidding = false;
                HiddingFixeTimer = 2f;
                criticalBonusTime = 2f;
                allowCrit = true;
            }
            if (mana < hiddingCost)
            {
                Hidding = false;
                criticalBonusTime = 2f;
                allowCrit = true;
            }
            // Mana is charged on entry if the timer has already run out, then once per second. The
            // timer keeps falling while visible, so the first charge usually comes at once.
            if(hiddingCostTimer <= 0){
                mana -= hiddingCost;
                hiddingCostTimer = 1;
            }
            
        }
        else PlayerSprite.color = new Color(1, 1, 1, 1);
        hiddingCostTimer -= Time.deltaTime;
    }

    public void SkillSandAttack()
    {
        if (facingRight)
        {
            GameObject sand = Instantiate(SandEffect, SkillSandPosition.position, Quaternion.Euler(new Vector3(0, 0, 0)));
            sand.GetComponent<SandAttackEffect>().Initialize(Vector2.right);
        }
        else
        {
            // Facing left, the effect is turned 180 degrees on Y and sent along Vector2.left.
            GameObject sand = Instantiate(SandEffect, SkillSandPosition.position, Quaternion.Euler(new Vector3(0, 180, 0)));
            sand.GetComponent<SandAttackEffect>().Initialize(Vector2.left);
        }
           
        
    }
    public void SkillBackSlide()
    {
        PlayerRigidBody.isKinematic = false;
        if (facingRight)
        {
            // Moves one unit opposite to facing, that is, backwards.
            transform.localPosition = new Vector3(transform.localPosition.x - 1, transform.localPosition.y, transform.localPosition.z);            
        }
        else transform.localPosition = new Vector3(transform.localPosition.x + 1, transform.localPosition.y, transform.localPosition.z);
    }

    public void ActiveTriggerAttack()
    {
        AttackRange.enabled = true;
    }
    public void DisableTriggerAttack()
    {
        AttackRange.enabled = false;
        // Clearing Attack lets movement, flipping, regeneration and new attacks resume.
        Attack = false;
    }

    public float DoubleAttack()
    {
        // Random.Range(1, 101) gives 1 to 100, so CriticalChance 10 crits on 1 to 9 (9%), and with
        // the 100 bonus every roll crits. A crit doubles degat, e.g. 6 to 12, and cannot repeat
        // until AttackedFalse clears Attacked.
        if (!Attacked && Random.Range(1, 101) < CriticalChance + criticalBonus)
        {
            // A crit uses up the post-hiding bonus.
            allowCrit = false;
            Attacked = true;
            doubleAttacked = true;

            return degat*2;
        }
        else
        {
            doubleAttacked = false;
            return degat;
        }
    }

    public void HiddingBonus()
    {
        criticalBonusTime -= Time.deltaTime;
        // The bonus holds while the 2-second window lasts, then lapses and allowCrit is cleared.
        if (allowCrit)
        {
            if(criticalBonusTime > 0)
            {
                criticalBonus = 100;
            }
            else
            {
                criticalBonus = 0;
                allowCrit = false;
            }
        }
        else criticalBonus = 0;
    }

    public void AttackedFalse()
    {
        Attacked = false;
    }

    bool Manaless()
    {
        if (mana <=0)
            return true;
        else return false;
    }

    void Land()
    {
        // The land animation is raised once per landing, and Layers re-arms JustLand while
        // airborne.
        if(JustLand && OnGround)
        {
            PlayerAnimator.SetBool("land", true);
            JustLand = false;
        }
    }

    void LandFalse()
    {
        PlayerAnimator.SetBool("land", false);
    }

    void ManaControl()
    {
        if (mana <= 0)
        {
            mana = 0;
        }
        if (mana >= Maxmana)
        {
            mana = Maxmana;
        }
        // Mana regenerates 0.332 per second, paused while Attack is set.
        if (mana < Maxmana && RegenTimer <= 0 && !Attack)
        {
            mana += 0.332f;
            RegenTimer = 1f;
        }
        
        RegenTimer -= Time.deltaTime;
        // The label truncates to an integer, while the bar eases toward the mapped fraction.
        ValueMana.text = "" + (int)Mathf.Clamp(mana, 0, Maxmana) + " / " + Maxmana;
        Manacontent.fillAmount = Mathf.Lerp(Manacontent.fillAmount, Map(mana, 0, Maxmana, 0, 1), Time.deltaTime * lerpSpeed);
    }
    void HpControl()
    {
        if (Hp <= 0)
        {
            Hp = 0;

        }
        if (Hp >= MaxHp)
        {
            Hp = MaxHp;
        }
        if (Hp < MaxHp && HpRegenTimer <= 0 && !Attack)
        {
            // HP regenerates only 0.005 per second, also paused during attacks.
            Hp += 0.005f;
            HpRegenTimer = 1f;
        }

        HpRegenTimer -= Time.deltaTime;
        // The label never shows below 1, even at 0 HP.
        ValueHp.text = "" + (int)Mathf.Clamp(Hp, 1f, MaxHp) + " / " + MaxHp;
        HpContent.fillAmount = Mathf.Lerp(HpContent.fillAmount, Map(Hp, 0, MaxHp, 0, 1), Time.deltaTime * lerpSpeed);
    }
    void SkillDelai()
    {
        // Cooldown bars show the remaining fraction: 7 s left of 14 maps to 0.5, and the bar
        // empties as the cooldown counts down.
        HiddingContent.fillAmount = Mathf.Lerp(HiddingContent.fillAmount, Map(HiddingDelai, 0, MaxHiddingDelai, 0, 1), Time.deltaTime * lerpSpeed);
        BackSlideContent.fillAmount = Mathf.Lerp(BackSlideContent.fillAmount, Map(BackSlideDelai, 0, MaxBackSlideDelai, 0, 1), Time.deltaTime * lerpSpeed);
        SandAttackContent.fillAmount = Mathf.Lerp(SandAttackContent.fillAmount, Map(SandAttackDelai, 0, MaxSandAttackDelai, 0, 1), Time.deltaTime * lerpSpeed);

        if (BackSlideDelai > 0)
        {
            BackSlideDelai -= Time.deltaTime;
        }
        if (HiddingDelai > 0)
        {
            HiddingDelai -= Time.deltaTime;
        }
        if (SandAttackDelai > 0)
        {
            SandAttackDelai -= Time.deltaTime;
        }
        // Disable overlays appear whenever mana is below a skill's cost, whatever the cooldown.
        if (hiddingCost > mana)
        {
            HiddingDisable.enabled = true;

        }
        else HiddingDisable.enabled = false;
        if (backSlideCost > mana)
        {
            BackSlideDisable.enabled = true;

        }
        else BackSlideDisable.enabled = false;
        if (sandAttackCost > mana)
        {
            SandAttackDisable.enabled = true;

        }
        else SandAttackDisable.enabled = false;
    }

    /// <summary>
    /// Linearly remaps value from one range to another: Map(5, 0, 20, 0, 1) = 0.25. Momie also uses
    /// it for its health bar.
    /// </summary>
    public float Map(float value, float inMin, float inMax, float outMin, float outMax)
    {
        //Calculate how far into the range the value is.
        return ((value - inMin) * (outMax - outMin) / (inMax - inMin) + outMin);
    }

    public void Dodamage(float dmg)
    {
        // Armour is Level/2, floored at zero so weak hits never heal. At Level 2 an 8-point mummy
        // hit costs 7 HP, though the text shows 8.
        Hp -= Mathf.Max(0, dmg - (Level / 2));

        // The text is zero-padded to three digits, and exactly 100 shows nothing.
        if (dmg < 10f)
        {
            CombatTextManager.Instance.CreatText(combatText.transform.position, "00" + dmg, false, false, false);
        }
        else if (dmg < 100f)
        {
            CombatTextManager.Instance.CreatText(combatText.transform.position, "0" + dmg, false, false, false);
        }
        else if (dmg > 100f)
        {
            CombatTextManager.Instance.CreatText(combatText.transform.position, string.Empty + dmg, false, false, false);
        }

        // Death reloads the current scene.
        if (Hp <= 0f)
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void HealMe(float heal)
    {
        Hp +=heal;
        // Heal text appears only if HP is still below max after adding, and HpControl clamps any
        // excess on the next frame.
        if (Hp < MaxHp)
        {
            if (heal < 10f)
            {
                CombatTextManager.Instance.CreatText(combatText.transform.position, "00" + heal, false, true, false);
            }
            else if (heal < 100f)
            {
                CombatTextManager.Instance.CreatText(combatText.transform.position, "0" + heal, false, true, false);
            }
            else if (heal > 100f)
            {
                CombatTextManager.Instance.CreatText(combatText.transform.position, string.Empty + heal, false, true, false);
            }
        }
        
    }
}
