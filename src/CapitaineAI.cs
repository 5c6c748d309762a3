/*
 * Drives a captain enemy with a coroutine that runs the handler for captState once per frame,
 * using the Animator's Transition integer for animation. It starts in PROVOCATION, standing still
 * and facing the player. In the fight loop, EnGarde measures the distance: 5 units or more leads
 * to RUSH, 2.8 or more to CHASE, and at closer range a single or double attack starts once
 * attackTimer, counted up in Update, reaches attackRate. Attack callbacks arm one or both damage
 * triggers and apply at most one hit, then FinDattack resets the timer and returns to ENGARDE.
 * Running out of health leads to DEATH, and the next hit after that leads to FINALDEATH.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;
using TMPro;

public class CapitaineAI : EnemyClasse
{
    public enum FSMcaptState { IDLE, PROVOCATION, CHASE, RUSH, ENGARDE, ATTACK, ATTACKDOUBLE, DEATH, FINALDEATH}

    public FSMcaptState captState;
    public AudioSource audioComponent;
    public AudioClip[] sounds;
    public float rushSpeed;
    bool isAlive;
    /// <summary>
    /// Seconds since the last finished attack; it grows in Update, is zeroed by FinDattack and
    /// gates the attack choice in EnGarde.
    /// </summary>
    float attackTimer;
    public PlayerStats _playerTarget;
    float timerProvocation;
    bool provocationActive;

    /// <summary>
    /// Found in Start under the Canvas-tagged object and used here only for the death line.
    /// </summary>
    TMP_Text dialogueText;

    public BoxCollider damageTrigger1;
    public BoxCollider damageTrigger2;

    public string dialDeathKey;

    /// <summary>
    /// Needs objects tagged Player, Canvas (with a child named DialoguePanel) and GameManager
    /// (carrying Level2Manager), and stores itself in that manager's _capitaineAI field.
    /// </summary>
    void Start()
    {
        audioComponent = GetComponent<AudioSource>();
        agent = gameObject.GetComponent<NavMeshAgent>();
        anim = GetComponent<Animator>();
        _playerTarget = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStats>();
        enemyName = LocalizationManager.instance.GetLocalizedValue(keyName);
        dialogueText = GameObject.FindGameObjectWithTag("Canvas").transform.Find("DialoguePanel").GetComponent<TMP_Text>();
        GameObject.FindGameObjectWithTag("GameManager").GetComponent<Level2Manager>()._capitaineAI = this;
        isAlive = true;
        // Both triggers start disabled, and only the arming methods turn them on.
        damageTrigger1.enabled = false;
        damageTrigger2.enabled = false;
        captState = FSMcaptState.PROVOCATION;
        StartCoroutine("FSM");
    }

    // Update is called once per frame
    void Update()
    {
        attackTimer += Time.deltaTime;
    }

    public IEnumerator FSM()
    {
        while (isAlive)
        {
            switch (captState)
            {
                case FSMcaptState.IDLE:
                    Idle();
                    break;

                case FSMcaptState.PROVOCATION:
                    Provocation();
                    break;

                case FSMcaptState.CHASE:
                    Chase();
                    break;

                case FSMcaptState.RUSH:
                    Rush();
                    break;

                case FSMcaptState.ENGARDE:
                    EnGarde();
                    break;

                case FSMcaptState.ATTACK:
                    Attack();
                    break;

                case FSMcaptState.ATTACKDOUBLE:
                    AttackDouble();
                    break;

                case FSMcaptState.DEATH:
                    Death();
                    break;

                case FSMcaptState.FINALDEATH:
                    FinalDeath();
                    break;
            }
            yield return null;
        }
    }

    public override void PlayerDamage()
    {
        base.PlayerDamage();
        playerToucher = true;
    }

    public void Idle()
    {

        anim.Play("Idle");
        agent.speed = 0;
    }

    /// <summary>
    /// Holds the captain still and turned toward the player every frame; nothing in this handler
    /// leaves PROVOCATION.
    /// </summary>
    public void Provocation()
    {
        anim.SetInteger("Transition", 7);
        agent.speed = 0;
        Vector3 _target = new Vector3(_playerTarget.transform.position.x, this.transform.position.y, _playerTarget.transform.position.z);
        transform.LookAt(_target);
        provocationActive = true;
    }

    /// <summary>
    /// The bounds overlap: at 2.5 units or more the first branch always wins, so ENGARDE is entered
    /// only below 2.5. For example, at 2.7 units it keeps moving, and at 2.4 it stops to guard.
    /// </summary>
    public void Chase()
    {
        anim.SetInteger("Transition", 2);
        agent.speed = chaseSpeed;
        if (Vector3.Distance(transform.position, _playerTarget.transform.position) >= 2.5)
        {
            agent.SetDestination(_playerTarget.transform.position);
        }
        else if (Vector3.Distance(transform.position, _playerTarget.transform.position) < 3)
        {
           captState = FSMcaptState.ENGARDE;
        }
    }

    /// <summary>
    /// Runs at rushSpeed until within 3 units, then goes straight into the double attack without
    /// EnGarde's timer check.
    /// </summary>
    public void Rush()
    {
        anim.SetInteger("Transition", 2);
        agent.speed = rushSpeed;
        if (Vector3.Distance(transform.position, _playerTarget.transform.position) >= 3)
        {
            agent.SetDestination(_playerTarget.transform.position);
        }
        else
        {
            captState = FSMcaptState.ATTACKDOUBLE;
        }
    }

    public void EnGarde()
    {
        agent.speed = 0;
        anim.SetInteger("Transition", 1);

        Vector3 _target = new Vector3(_playerTarget.transform.position.x, this.transform.position.y, _playerTarget.transform.position.z);
        transform.LookAt(_target);
        float distance = Vector3.Distance(transform.position, _playerTarget.transform.position);
        
       
        // Example: at 6 units it rushes and at 3 it chases; at 2 it attacks only if attackTimer
        // has reached attackRate, otherwise it keeps guarding and facing the player.
        if (distance >= 5)
        {
            captState = FSMcaptState.RUSH;
        }else if(distance >= 2.8f)
        {
            captState = FSMcaptState.CHASE;
        }
        else
        {
            if (attackTimer >= attackRate)
            {
                // Integer Random.Range excludes 2, so the single and double attacks are equally
                // likely.
                int attackValue = Random.Range(0, 2);
                switch (attackValue)
                {
                    case 0:
                        captState = FSMcaptState.ATTACK;
                        break;

                    case 1:
                        captState = FSMcaptState.ATTACKDOUBLE;
                        break;
                }
            }
        }
    }

    public void Attack()
    {
        agent.speed = 0;
        anim.SetInteger("Transition", 3);
        
    }

    /// <summary>
    /// Clearing playerToucher first discards touches from before this swing; the double variant
    /// arms both triggers, the single one only trigger 1.
    /// </summary>
    void ActiveDamageDoubleTrigger()
    {
        playerToucher = false;

        damageTrigger1.enabled = true;
        damageTrigger2.enabled = true;
    }

    void ActiveDamageTrigger()
    {
        playerToucher = false;

        damageTrigger1.enabled = true;

    }

    void AttackDouble()
    {
        agent.speed = 0;
        anim.SetInteger("Transition", 4);
    }

    /// <summary>
    /// Consumes the flag and disables trigger 1 after the first hit, so the swing deals damage
    /// once.
    /// </summary>
    public void ApplyDamage()
    {
        if (playerToucher)
        {
            playerToucher = false;
            this.damageTrigger1.enabled = false;
            _playerTarget.TakeDamage();
        }
    }

    /// <summary>
    /// Double-attack counterpart that disables both triggers after the first hit.
    /// </summary>
    public void ApplyDamageAttackDouble()
    {
        if (playerToucher)
        {
            playerToucher = false;
            this.damageTrigger1.enabled = false;
            damageTrigger2.enabled = false;
            _playerTarget.TakeDamage();
        }
    }

    public void FinDattack()
    {
        // Zeroing the timer makes EnGarde wait a full attackRate before choosing the next attack.
        attackTimer = 0;
        captState = FSMcaptState.ENGARDE;
    }

    public void Death()
    {
        anim.SetInteger("Transition", 5);
        agent.speed = 0;
    }
    /// <summary>
    /// Disables the capsule collider and stops the FSM coroutine, so no handler runs after this.
    /// </summary>
    void FinalDeath()
    {
        anim.SetInteger("Transition", 6);
        audioComponent.PlayOneShot(sounds[0]);
        agent.speed = 0;
        GetComponent<CapsuleCollider>().enabled = false;
        StopCoroutine("FSM");
    }

    /// <summary>
    /// Health drops on every hit, even in DEATH. With health 2, the first hit leaves 1, the second
    /// reaches 0 and switches to DEATH with the localized line fading over 6 seconds, and the third
    /// moves to FINALDEATH.
    /// </summary>
    public override void TakeDamage()
    {
        audioComponent.PlayOneShot(sounds[0]);
        audioComponent.volume = Random.Range(0.8f, 1f);
        audioComponent.pitch = Random.Range(0.8f, 1f);
        health--;
        if (captState != FSMcaptState.DEATH)
        {
            Debug.Log(health);
            if (health <= 0)
            {
                dialogueText.CrossFadeAlpha(1, 0, false);
                dialogueText.color = new Color(1f, 0.5f, 0f);
                dialogueText.text = LocalizationManager.instance.GetLocalizedValue(dialDeathKey);
                dialogueText.CrossFadeAlpha(0, 6, false);
                captState = FSMcaptState.DEATH;
                
            }
        }
        else
        {
            captState = FSMcaptState.FINALDEATH;
        }
    }

    public void PlaySounds(int soundIndex)
    {
        audioComponent.PlayOneShot(sounds[soundIndex]);
    }
}
