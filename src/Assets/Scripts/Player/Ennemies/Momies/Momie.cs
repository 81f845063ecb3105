/*
 * Controls one mummy enemy: it wanders on a timer, chases an unhidden player who enters its
 * trigger while staying within 1.8 units, and strikes at close range. Update tracks the player and
 * the health bar each frame. FixedUpdate runs its steps in a fixed order: drop or keep the target,
 * choose a direction, flip, set velocity, attack, then blindness. The shared field sideToMove (-1,
 * 0 or 1) is written by the edge trigger, SideToMove and LookAtTarget, and read by Flip and Moves.
 */
using UnityEngine;
using UnityEngine.UI;

public class Momie : MonoBehaviour
{
    Rigidbody2D MomieRigidBody;
    Animator MomieAnimator;
    BoxCollider2D MomieCollider;
    SpriteRenderer MomieSprite;

    bool borderland;
    float moveSpeed;
    float moveTimer = 3f;

    public bool attack;

    bool facingRight;

    float degat = 8f;
    Vector3 player;
    Vector2 playerDirection;
    float xDif, yDif;
    bool Edge; //beware of the edge if it could not follow

    [SerializeField] LayerMask playerLayer;

    float attackTimer;
    [SerializeField] Transform[] melerange;

    float hitTimer;

    [SerializeField] Collider2D momivisionTrigger;

    bool Blind;
    float BlindDelai;
    [SerializeField] LayerMask WhatDoesBlind;
    [SerializeField] LayerMask PlayerAttackRange;

    [SerializeField] BoxCollider2D BodyCollider;


    public float sideToMove { get; set; }
    public GameObject Target { get; set; }

    float maxHp = 20f;
    float Hp = 20f;
    float Level = 2f;

    float hpRegenTimer;

    [SerializeField] Image HpContent;
    [SerializeField] Image HpDisable;
    private float lerpSpeed = 3f;
    [SerializeField] public Transform combatText;
    public GameObject HealEffect;

    void Start()
    {
        MomieRigidBody = GetComponent<Rigidbody2D>();
        MomieAnimator = GetComponent<Animator>();
        MomieCollider = GetComponent<BoxCollider2D>();
        MomieSprite = GetComponent<SpriteRenderer>();

        facingRight = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (!PauseMenu.Instance.isPaused)
        {
            momivisionTrigger.enabled = true;
            // The player is looked up by name every frame, so the scene must contain an object
            // named "Player".
            player = GameObject.Find("Player").transform.position;

            xDif = player.x - transform.position.x; //calcul direction player
            yDif = player.y - transform.position.y;
            playerDirection = new Vector2(xDif, yDif);
            HpControl();
        }
    }

    private void FixedUpdate()
    {
        if (!PauseMenu.Instance.isPaused)
        {
            // Target is dropped here even while the player is still inside the trigger, and
            // nothing in this class sets it again until the player re-enters it.
            if (Player.Instance.Hidding || Vector2.Distance(transform.position, Player.Instance.PlayerRigidBody.position) > 1.8) // if player hide or too far -> not target anymore
            {
                Target = null;
            }

            if (!Edge)
                LookAtTarget();

            sideToMove = SideToMove();
            Flip();
            Moves();
            Attack();

            hitTimer -= Time.deltaTime;
            GetBlinded();
            Unblind();
        }
    }

    


    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Edge")
        {
            Edge = true;
            // Reaching an edge reverses travel, and while Edge stays true LookAtTarget is skipped
            // and SideToMove keeps this value, so the mummy walks back.
            sideToMove *= -1;
        }

        if (other.tag == "Player")
        {
            // The mummy and player bodies stop colliding, so they can overlap during a fight.
            Physics2D.IgnoreCollision(BodyCollider, Player.Instance.PlayerBoxCollider);
            if (!Player.Instance.Hidding)
                Target = GameObject.Find("Player");
        }
    }
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Edge")
            Edge = false;

        if (other.tag == "Player")
        {
            Target = null;
        }
    }
    void Moves()
    {
        // Within 0.4 units of the player it stops whether or not it has a target; chasing uses 1.5
        // and wandering 0.2.
        if (Vector2.Distance(transform.position, Player.Instance.PlayerRigidBody.position) <= (0.4))
            moveSpeed = 0;
        else if (Target != null)
            moveSpeed = 1.5f;
        else moveSpeed = 0.2f;

        MomieRigidBody.velocity = new Vector2(sideToMove * (moveSpeed), MomieRigidBody.velocity.y);
        MomieAnimator.SetFloat("speed", Mathf.Abs(MomieRigidBody.velocity.x));
    }
    void Flip()
    {
        // Facing stays fixed from Attack until ResetAttack, so a swing stays pointed where it
        // started.
        if (!attack)
        {
            if ((sideToMove > 0 && !facingRight) || (sideToMove < 0 && facingRight))
            {
                facingRight = !facingRight;

                Vector3 theScale = transform.localScale;
                theScale.x *= -1;
                transform.localScale = theScale;
            }
        }
    }

    float SideToMove()
    {
        if (Edge)
            return sideToMove;
        if (Target == null)
        {
            moveTimer -= Time.deltaTime;
            float currentSide = sideToMove;
            if (moveTimer <= 0)
            {
                moveTimer = 8f;
                float randNum = Random.Range(-1, 2);
                if (randNum == 0)
                {
                    sideToMove = 0;
                }
                else
                {
                    // randNum is -1, 0 or 1 because Random.Range excludes its upper bound. Drawing
                    // the current direction reverses it: moving at 1 and drawing 1 gives -1, while
                    // standing at 0 and drawing -1 gives -1.
                    if (randNum == currentSide)
                    {
                        sideToMove *= -1;
                    }
                    else
                    {
                        sideToMove = randNum;
                    }
                }
            }
        }
        return sideToMove;
    }

    void LookAtTarget()
    {

        if (Edge && Target == null)
            SideToMove();
        else if (Edge && Target != null)
            sideToMove = 0;

        else if (!Edge && Target != null)
        {
            if (!attack)
            {
                float Dif = Target.transform.position.x - transform.position.x;
                // A standing mummy is first pointed right so the check below can turn it toward a
                // target on the left: Dif = -2 gives 1, then -1.
                if (!Edge && sideToMove == 0)
                {
                    sideToMove = 1;
                }
                if ((Dif < 0 && sideToMove == 1) || (Dif > 0 && sideToMove == -1))
                {
                    sideToMove *= -1;
                }
            }
            else sideToMove = 0;
        }
    }

    void Attack()
    {
        // An attack needs a target, the player within 0.6 units and the 1.5-second cooldown
        // expired.
        if (Target != null && Vector2.Distance(transform.position, Player.Instance.PlayerRigidBody.position) <= (0.6f) && attackTimer <= 0)
        {
            attack = true;
            MomieAnimator.SetTrigger("attack");
            attackTimer = 1.5f;
        }
        attackTimer -= Time.deltaTime;
    }
    public void Attackeffect()
    {
        // Range is checked again at hit time with 0.65, so a player who steps away first takes no
        // damage; degat is 0 while blinded.
        if (Vector2.Distance(transform.position, Player.Instance.PlayerRigidBody.position) <= (0.65f))
        {
            Player.Instance.Dodamage(degat);
        }
    }

    public void ResetAttack()
    {
        MomieAnimator.ResetTrigger("attack");
        attack = false;
    }

    void GetBlinded()
    {
        // A collider counts only if it is on a WhatDoesBlind layer, lies within 0.1 units of the
        // centre and is the object found for the "SandAttack" tag.
        Collider2D[] attacked = Physics2D.OverlapCircleAll(transform.position, 0.1f, WhatDoesBlind);
        for (int i = 0; i < attacked.Length; i++)
        {
            var gm = attacked[i].gameObject;
            if (gm == GameObject.FindGameObjectWithTag("SandAttack"))
            {
                BlindDelai = Player.Instance.BlindDelay;
                MomieSprite.color = new Color(0, 0, 0, 1);
            }
        }
    }
    void Unblind()
    {
        BlindDelai -= Time.deltaTime;
        // While blinded the mummy deals no damage, and once the delay drops below zero its damage
        // and normal colour return. At exactly 0 neither branch runs for that step.
        if (BlindDelai > 0) degat = 0;
        else if (BlindDelai < 0)
        {
            degat = 8f;
            MomieSprite.color = new Color(1, 1, 1, 1);
        }
    }
    void Dodamage(float dmg)
    {
        if (!attack)
            MomieAnimator.SetTrigger("damaged");
        // Armour is Level/2, so at Level 2 a 6-point hit removes 5 HP.
        Hp -= (dmg - (Level / 2));

        // The raw damage is shown zero-padded: 6 shows "006" and 12 shows "012", while exactly 100
        // matches no branch and shows nothing.
        if (dmg < 10f)
        {
            CombatTextManager.Instance.CreatText(combatText.transform.position, "00" + dmg, Player.Instance.doubleAttacked, false, true);
        }
        else if (dmg < 100f)
        {
            CombatTextManager.Instance.CreatText(combatText.transform.position, "0" + dmg, Player.Instance.doubleAttacked, false, true);
        }
        else if (dmg > 100f)
        {
            CombatTextManager.Instance.CreatText(combatText.transform.position, string.Empty + dmg, Player.Instance.doubleAttacked, false, true);
        }

        if (Hp <= 0)
        {
            // Random.Range(1, 101) yields 1 to 100, so 1 to 49 spawn a heal effect, a 49% drop
            // chance.
            if(Random.Range(1, 101) < 50)
            {

                GameObject healEffect = Instantiate(HealEffect, transform.position, Quaternion.Euler(new Vector3(0, 0, 0)));
                healEffect.transform.position = transform.position;
            }
            Destroy(gameObject);
        }
    }
    void HpControl()
    {
        if (Hp == maxHp)
        {
            HpDisable.enabled = false;
            HpContent.enabled = false;
        }
        else { HpDisable.enabled = true; HpContent.enabled = true; }

        if (Hp <= 0)
        {
            Hp = 0;
        }
        if (Hp >= maxHp)
        {
            Hp = maxHp;
        }
        if (Hp < maxHp && hpRegenTimer <= 0)
        {
            Hp += 0.332f;
            hpRegenTimer = 1f;
        }

        hpRegenTimer -= Time.deltaTime;
        // The fill eases toward Hp/maxHp instead of jumping; at 10 of 20 HP it approaches 0.5.
        HpContent.fillAmount = Mathf.Lerp(HpContent.fillAmount, Player.Instance.Map(Hp, 0, maxHp, 0, 1), Time.deltaTime * lerpSpeed);

    }
}
