/*
 * Drives an elite enemy with a state machine split over two loops. Update picks the state each
 * frame from the distance to the player and an attack cooldown, and the FSM coroutine runs that
 * state's handler once per frame. An attack opens a damage window: ActiveDamageTrigger arms the
 * hit trigger, PlayerDamage records a contact, and ApplyDamage hurts the player only if a contact
 * happened. FinDattack then returns the elite to guarding with a new random cooldown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class EliteAdd : EnemyClasse
{
    private AudioSource audioComponent;
    public AudioClip[] sounds;
    private bool isAlive;
    public float attackTimer;
    public float animatorSpeed = 1;
    public bool vulnerable = true;
    public PlayerStats _playerTarget;
    public BoxCollider damageTrigger;
    public Text dialogueText;
    public string keyAlerte;
    public GameObject fuitePoint;
    public enum FSMState
    {
        CHASE,
        ENGARDE,
        GARDEWALK,
        ATTACK,
        DEATH,
        FUITE
    };
    public FSMState state;






    // Start is called before the first frame update
    void Start()
    {
        isAlive = true;
        _playerTarget = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStats>();
        audioComponent = GetComponent<AudioSource>();
        agent = gameObject.GetComponent<NavMeshAgent>();
        anim = GetComponent<Animator>();
        damageTrigger.enabled = false;
        anim.speed = animatorSpeed;

        // Started by name so that Death can stop it with StopCoroutine("FSM").
        StartCoroutine("FSM");
    }

    // Update is called once per frame
    void Update()
    {

        attackTimer += Time.deltaTime;
        float distanceToPlayer = Vector3.Distance(transform.position, _playerTarget.transform.position);

        // ATTACK, DEATH and FUITE are skipped here, so Update never pulls the elite out of them;
        // ATTACK ends through FinDattack.
        if (state != FSMState.ATTACK && state != FSMState.DEATH && state != FSMState.FUITE)
        {
            if (distanceToPlayer > 8)
            {
                state = FSMState.CHASE;
            }
            if (distanceToPlayer <= 8 && distanceToPlayer > 2.5f)
            {

                state = FSMState.GARDEWALK;
            }
            if (distanceToPlayer <= 2.5f)
            {

                state = FSMState.ENGARDE;
            }
            // Checked last, so it overrides the distance band chosen above. Example: at 2.8 units
            // with attackTimer 3.0 and attackRate 2.5, GARDEWALK is set first and then replaced by
            // ATTACK.
            if (distanceToPlayer <= 3 && attackTimer >= attackRate)
            {
                Debug.Log("attack possible");
                state = FSMState.ATTACK;
            }
        }
    }


    /// <summary>
    /// Each pass runs the handler for the current state and then waits one frame, so Chase
    /// re-issues its animation and destination every frame.
    /// </summary>
    IEnumerator FSM()
    {
        while (isAlive)
        {
            switch (state)
            {
                case FSMState.CHASE:
                    Chase();
                    break;
                case FSMState.ENGARDE:
                    EnGarde();
                    break;
                case FSMState.GARDEWALK:
                    GardeWalk();
                    break;
                case FSMState.ATTACK:
                    Attack();
                    break;
                case FSMState.DEATH:
                    Death();
                    break;
                case FSMState.FUITE:
                    Fuite();
                    break;
            }
            yield return null;
        }
    }
    /// <summary>
    /// Called when the hit trigger touches the player; it only records the contact, and ApplyDamage
    /// deals the damage later.
    /// </summary>
    public override void PlayerDamage()
    {
        base.PlayerDamage();
        playerToucher = true;
    }

    void RecalculeAttackTimeRate()
    {

        attackRate = Random.Range(2.5f, 3.5f);
    }

    public void Chase()
    {
        anim.Play("Run");
        agent.speed = chaseSpeed;
        agent.SetDestination(_playerTarget.transform.position);
    }

    public void GardeWalk()
    {
        // Apart from its starting value, vulnerable is set true only by ActiveDamageTrigger, so
        // the elite takes hits only during its own attack window.
        vulnerable = false;
        agent.speed = patrolSpeed;
        anim.Play("GardeWalk");
        Vector3 target = new Vector3(
            _playerTarget.transform.position.x,
            transform.position.y,
            _playerTarget.transform.position.z
            );
        transform.LookAt(target);
        agent.SetDestination(_playerTarget.transform.position);
    }

    public void EnGarde()
    {
        vulnerable = false;
        agent.speed = 0.0f;
        anim.Play("Garde");
        Vector3 target = new Vector3(
            _playerTarget.transform.position.x,
            transform.position.y,
            _playerTarget.transform.position.z
            );
        transform.LookAt(target);
    }
    public void Attack()
    {
        Debug.Log("attack");
        agent.speed = 0.0f;
        anim.Play("Attack");
        // This handler runs every frame while in ATTACK, so the timer that Update advances stays
        // near zero until the attack ends.
        attackTimer = 0;

    }
    void ActiveDamageTrigger()
    {
        Debug.Log("activeAtackTrigger");
        // Cleared first so that a contact left over from an earlier swing can't count for this
        // one.
        playerToucher = false;
        damageTrigger.enabled = true;
        vulnerable = true;
    }
    public void ApplyDamage()
    {
        Debug.Log("applyDamage");
        vulnerable = false;
        damageTrigger.enabled = false;
        if (playerToucher == true)
        {
            playerToucher = false;
            _playerTarget.TakeDamage();
        }

    }
    /// <summary>
    /// Draws a new attackRate between 2.5 and 3.5 seconds, then hands the state back to ENGARDE so
    /// that Update can choose states again.
    /// </summary>
    public void FinDattack()
    {
        attackTimer = 0;
        RecalculeAttackTimeRate();
        state = FSMState.ENGARDE;
    }
    public void Death()
    {
        anim.Play("Death");
        agent.speed = 0.0f;
        GetComponent<CapsuleCollider>().enabled = false;
        StopCoroutine("FSM");
    }
    public void Fuite()
    {
        anim.Play("Run");
        agent.speed = chaseSpeed;
        agent.SetDestination(fuitePoint.transform.position);

    }
    /// <summary>
    /// With health 1, a hit while vulnerable drops it to 0 and switches to DEATH. A hit while
    /// guarding plays sounds[3], so the array needs at least four clips.
    /// </summary>
    public override void TakeDamage()
    {
        if (vulnerable == true)
        {
            audioComponent.PlayOneShot(sounds[0]);
            audioComponent.volume = Random.Range(0.8f, 1.0f);
            audioComponent.pitch = Random.Range(0.8f, 1.0f);
            health -= 1;
            if (health <= 0)
            {
                state = FSMState.DEATH;
            }


        }
        if (vulnerable == false)
        {
            audioComponent.PlayOneShot(sounds[3]);
        }

    }
    public void PlaySounds(int soundIndex)
    {

        audioComponent.PlayOneShot(sounds[soundIndex]);

    }



}
