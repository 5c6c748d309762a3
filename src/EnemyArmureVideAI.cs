/*
 * Moves a hollow-armour enemy in two layers. Update acts on three public flags (idle,
 * moveToWaypoint, moveToMinotaure) that walk or pose it. The FSM coroutine runs a state routine
 * each frame after Update, so when both are active, the coroutine's animation and speed win for
 * that frame. The state path starts at PATROL toward the first waypoint, then JETERCREEB, which
 * only halts and plays the throw. LacherLeCreeb releases the carried object and LancerLaChasse
 * starts the chase; the loop calls neither.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// Animated armour: it carries an object to a waypoint, drops it, then chases; a sword hit leaves
/// its health as it is and only puts it on guard.
/// </summary>
public class EnemyArmureVideAI : EnemyClasse
{
    public enum FSMState { STOP, PATROL, CHASE, ENGARDE, ATTACK, CHASEMINOTAURE, ATTACKMINOTAURE, DEATH, JETERCREEB };
    public FSMState state;
    [HideInInspector] public AudioSource audioComponent;
    public AudioClip[] sounds;
    int curentWaypointIndex;
    public GameObject wayPoint;
    bool isAlive;
    float attackTimer;
    public GameObject creeb;
    public GameObject playerTarget;
    public GameObject PSeteincelles;
    public GameObject magicLight;
    public BoxCollider damageTrigger;

    public bool idle;
    public bool moveToWaypoint;
    public bool moveToMinotaure;
    public bool stop;
    public TMP_Text dialogueText;
    public string keyAttackSansEffet;



    private void Start()
    {
        playerTarget = GameObject.FindGameObjectWithTag("Player");
        PSeteincelles.SetActive(false);
        audioComponent = GetComponent<AudioSource>();
        agent = gameObject.GetComponent<NavMeshAgent>();
        dialogueText = GameObject.FindGameObjectWithTag("Canvas").transform.Find("DialoguePanel").GetComponent<TMP_Text>();
        anim = GetComponent<Animator>();
        // Kinematic, so the carried object follows its parent without physics until LacherLeCreeb
        // frees it.
        creeb.GetComponent<Rigidbody>().isKinematic = true;
        damageTrigger.enabled = false;
        isAlive = true;
        curentWaypointIndex = 0;
        state = FSMState.PATROL;
        StartCoroutine("FSM");
    }

    // Update is called once per frame
    void Update()
    {
        attackTimer += Time.deltaTime;

        if(idle)
        {
            Debug.Log("idle");
            anim.SetInteger("Transition", 1);
            Vector3 playerPos = new Vector3(playerTarget.transform.position.x, transform.position.y, playerTarget.transform.position.z);
            transform.LookAt(playerPos);
            agent.speed = 0;
        }

        if(moveToWaypoint)
        {
            anim.SetInteger("Transition", 0);
            agent.speed = patrolSpeed;
            agent.stoppingDistance = 0.1f;
            agent.destination = wayPoint.transform.position;
            // remainingDistance is only meaningful once the path is computed, hence the
            // pathPending check; arrival hands over to the idle pose facing the player.
            if (!agent.pathPending && agent.remainingDistance <= agent.stoppingDistance )
            {
                idle = true;
                PSeteincelles.SetActive(false);
                moveToWaypoint = false;
            }
        }

        if (moveToMinotaure)
        {
            Debug.Log("move vers minotaure");
            anim.SetInteger("Transition", 0);
            agent.speed = patrolSpeed;
            agent.stoppingDistance = 0.5f;
            agent.destination = wayPoint.transform.position;
            // On arrival it faces the player and takes Transition 3, the value Attack also uses.
            if (!agent.pathPending && agent.remainingDistance <= agent.stoppingDistance)
            {
                moveToMinotaure = false;
                Vector3 playerPos = new Vector3(playerTarget.transform.position.x, transform.position.y, playerTarget.transform.position.z);
                transform.LookAt(playerPos);
                PSeteincelles.SetActive(false);
                agent.speed = 0;
                anim.SetInteger("Transition", 3);
            }
        }
    }

    public IEnumerator FSM()
    {
        while (isAlive)
        {
            switch (state)
            {
                case FSMState.STOP:
                    Stop();
                    break;
                case FSMState.JETERCREEB:
                    JeterLeCreeb();
                    break;
                case FSMState.PATROL:
                    Patrol();
                    break;
                case FSMState.CHASE:
                    Chase();
                    break;
                case FSMState.ENGARDE:
                    EnGarde();
                    break;
                case FSMState.ATTACK:
                    Attack();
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

    public void Patrol()
    {

        if (isAlive)
        {

            anim.SetInteger("Transition", 0);
            agent.speed = patrolSpeed;
            agent.stoppingDistance = 1f;
            agent.destination = wayPointsPatrol[curentWaypointIndex].transform.position;

            // Only index 0, the value Start sets, triggers the throw; with stoppingDistance 1 it
            // counts as reached within one unit of path.
            if (!agent.pathPending && agent.remainingDistance <= agent.stoppingDistance && curentWaypointIndex == 0)
            {
                Debug.Log(" arriver a destination");
                state = FSMState.JETERCREEB;
            }
        }
    }

    public void JeterLeCreeb()
    {
        agent.speed = 0;
        anim.SetInteger("Transition", 4);
    }

    public void Chase()
    {
        anim.SetInteger("Transition", 0);
        PSeteincelles.SetActive(true);
        agent.speed = chaseSpeed;

        agent.stoppingDistance = 3f;
        agent.destination = playerTarget.transform.position;
        if (!agent.pathPending)
        {
            if (agent.remainingDistance <= agent.stoppingDistance)
            {
                state = FSMState.ENGARDE;
            }
        }
        else
        {
            anim.SetInteger("Transition", 2);
            PSeteincelles.SetActive(false);
            agent.speed = 0;
        }
    }

    public void EnGarde()
    {
        PSeteincelles.SetActive(false);
        agent.speed = 0;
        anim.SetInteger("Transition", 2);
        Vector3 playerPos = new Vector3(playerTarget.transform.position.x, transform.position.y, playerTarget.transform.position.z);
        transform.LookAt(playerPos);
        if (Vector3.Distance(transform.position, playerTarget.transform.position) >= 3.1f)
        {
            state = FSMState.CHASE;
        }
        // Checked after the distance test, so a ready timer wins over resuming the chase.
        if (attackTimer >= attackRate)
        {
            state = FSMState.ATTACK;
        }
    }

    private void Stop()
    {
        Debug.Log("stop");
        PSeteincelles.SetActive(false);
        magicLight.SetActive(false);
        anim.SetInteger("Transition", 1);

        agent.speed = 0;
        // Once set, TakeDamage no longer puts the armour on guard.
        stop = true;
    }

    public void Attack()
    {
        PSeteincelles.SetActive(false);
        agent.speed = 0;
     
        // No timer reset here; the attack pose holds until LancerLaChasse sets CHASE and clears
        // attackTimer.
        anim.SetInteger("Transition", 3);
    }

    public void LancerLaChasse()
    {
        attackTimer = 0;
        state = FSMState.CHASE;
    }
    void ActiveDamageTrigger()
    {
        Debug.Log("active damage trigger");
        playerToucher = false;
        damageTrigger.enabled = true;
    }

    public void ApplyDamage()
    {
        Debug.Log("apply damage");
        if (playerToucher)
        {
            playerToucher = false;
            damageTrigger.enabled = false;
            // PlayerStats is fetched from the player object on each landed hit.
            playerTarget.GetComponent<PlayerStats>().TakeDamage();
        }

       
    }

    public void LacherLeCreeb()
    {
        // Unparented and made non-kinematic, so physics drops the object where it is.
        creeb.transform.SetParent(null);
        creeb.GetComponent<Rigidbody>().isKinematic = false;
    }

    public override void TakeDamage()
    {
      
        // Each hit plays sounds[0] and flashes the localized keyAttackSansEffet line, which fades
        // over two seconds.
        audioComponent.PlayOneShot(sounds[0]);
        dialogueText.CrossFadeAlpha(1, 0, false);
        dialogueText.text = LocalizationManager.instance.GetLocalizedValue(keyAttackSansEffet);
        dialogueText.CrossFadeAlpha(0, 2f, false);

        audioComponent.volume = UnityEngine.Random.Range(0.8f, 1f);
        audioComponent.pitch = UnityEngine.Random.Range(0.8f, 1f);
        if(!stop)
        {
            state = FSMState.ENGARDE;
        }
        
    }

    public void PlaySounds(int soundIndex)
    {
        audioComponent.PlayOneShot(sounds[soundIndex]);
    }
}
