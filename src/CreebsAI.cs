/*
 * Drives a small enemy through a per-frame coroutine state machine whose starting state comes from
 * three inspector flags. While the player is undetected and alive, Update checks a view cone up to
 * viewDistance and a 5 unit radius, each confirmed by a raycast, and switches to CHASE on success.
 * Chase closes to 2.1 units, VolGarde faces the player and attacks once attackTimer reaches
 * attackRate, and the attack callbacks arm the trigger and apply at most one hit. Hits taken
 * before detection may kill outright, and Death shuts the enemy down and destroys it after 10
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;

public class CreebsAI : EnemyClasse
{
    public enum FSMCreebState { IDLE, IDLEVOL, PATROL, CHASE, VOLGARDE, ATTACK, DEATH}


    public FSMCreebState creebState;
    public bool enPatrouille;
    public bool enVolStatic;
    public bool enFouille;
    AudioSource audioComponent;
    /// <summary>
    /// Update reads index 4, TakeDamage index 0 and Death index 5, so at least six clips are
    /// needed.
    /// </summary>
    public AudioClip[] sounds;
    /// <summary>
    /// Index into wayPointsPatrol used by Patrol; it keeps its value when patrol resumes after a
    /// chase.
    /// </summary>
    int curentWaypointIndex;
    public bool isAlive;
    float attackTimer;

    public PlayerStats _playerTarget;
    /// <summary>
    /// Once true, detection in Update stops until the player dies; it also decides whether
    /// TakeDamage can land an instant kill.
    /// </summary>
    public bool playerDetected;

    public float viewDistance;

    public BoxCollider damageTrigger;

    void Start()
    {

        _playerTarget = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStats>();
        audioComponent = GetComponent<AudioSource>();
        agent = gameObject.GetComponent<NavMeshAgent>();
        anim = GetComponent<Animator>();
        damageTrigger.enabled = false;
        enemyName = LocalizationManager.instance.GetLocalizedValue(keyName);
        isAlive = true;
        // The flags are checked in this order, and the first true one sets the starting state; if
        // none is set, creebState keeps its serialized value.
        if (enPatrouille)
        {
            creebState = FSMCreebState.PATROL;
        }
        else if (enFouille)
        {
            creebState = FSMCreebState.IDLE;
        }else if(enVolStatic)
        {
            creebState = FSMCreebState.IDLEVOL;
        }
        StartCoroutine("FSM");
    }

    private void Update()
    {
        attackTimer += Time.deltaTime;
        // Detection runs only while the player is undetected and alive.
        if (playerDetected == false && !_playerTarget.playerDead )
        {
            Vector3 directionToTarget = _playerTarget.transform.position - transform.position;

            if (Vector3.Distance(transform.position, _playerTarget.transform.position) <= viewDistance)
            {
                float angleToPlayer = Vector3.Angle(directionToTarget, transform.forward);
                RaycastHit hit;

                // Half of fieldOfViewAngle is used because the cone extends that far on each side
                // of forward (with 90, within 45 degrees). The ray starts one unit along the
                // enemy's up axis and must hit the Player-tagged collider first, so other
                // colliders block sight.
                if (angleToPlayer < fieldOfViewAngle * 0.5 && Physics.Raycast(transform.position + transform.up, directionToTarget, out hit, viewDistance))
                {
                    if (hit.collider.tag == "Player")
                    {
                        Debug.DrawRay(transform.position + transform.up, directionToTarget, Color.green);
                        audioComponent.PlayOneShot(sounds[4]);
                        creebState = FSMCreebState.CHASE;
                        playerDetected = true;
                    }
                    else
                    {
                        Debug.DrawRay(transform.position + transform.up, directionToTarget, Color.red);
                    }
                }
            }

            // This check ignores facing: within 5 units, a clear ray is enough, so the player
            // cannot get close from behind unseen.
            if (Vector3.Distance(transform.position, _playerTarget.transform.position) <= 5)
            {
                RaycastHit hit;
                if (Physics.Raycast(transform.position + transform.up, directionToTarget, out hit, 5))
                {
                    Debug.DrawRay(transform.position + transform.up, directionToTarget, Color.red);
                    if (hit.collider.CompareTag("Player"))
                    {
                        Debug.DrawRay(transform.position + transform.up, directionToTarget, Color.green);
                        playerDetected = true;
                        audioComponent.PlayOneShot(sounds[4]);
                        creebState = FSMCreebState.CHASE;
                    }
                }
            }
        }else if(_playerTarget.playerDead)
        {
            // While the player stays dead this branch runs every frame, dropping detection and
            // holding the state at PATROL.
            playerDetected = false;
            creebState = FSMCreebState.PATROL;
        }
  
        
    }
    public IEnumerator FSM()
    {
        while (isAlive)
        {
            switch (creebState)
            {
                case FSMCreebState.IDLE:
                    Idle();
                    break;

                case FSMCreebState.IDLEVOL:
                    IdleVol();
                    break;

                case FSMCreebState.PATROL:
                    Patrol();
                    break;

                case FSMCreebState.CHASE:
                    Chase();
                    break;

                case FSMCreebState.VOLGARDE:
                    VolGarde();
                    break;

                case FSMCreebState.ATTACK:
                    Attack();
                    break;

                case FSMCreebState.DEATH:
                    Death();
                    break;
            }
            yield return null;
        }
    }
   
    void Idle()
    {
        anim.Play("Creebs_Crouch");
    }

    void IdleVol()
    {
        anim.Play("Creebs_vol");
    }

    /// <summary>
    /// Indexes wayPointsPatrol directly, so the list must not be empty.
    /// </summary>
    public void Patrol()
    {
         if (isAlive)
        {
            anim.SetInteger("Transition", 1);
            agent.speed = patrolSpeed;
            // Under 0.1 units the index advances, and it wraps to 0 after the last waypoint.
            if (Vector3.Distance(transform.position, wayPointsPatrol[curentWaypointIndex].transform.position) >= 0.1)
            {
                agent.SetDestination(wayPointsPatrol[curentWaypointIndex].transform.position);
            }
            else if (Vector3.Distance(transform.position, wayPointsPatrol[curentWaypointIndex].transform.position) <= 0.2)
            {
                curentWaypointIndex++;
                if (curentWaypointIndex >= wayPointsPatrol.Count)
                {
                    curentWaypointIndex = 0;
                }
            }
        }  
    }

    public override void PlayerDamage()
    {
        base.PlayerDamage();
        playerToucher = true;
    }
    /// <summary>
    /// Below 2.1 units it hands off to VolGarde, which sends it back here if the player moves away
    /// again.
    /// </summary>
    public void Chase()
    {
        anim.SetInteger("Transition", 1);
        agent.speed = chaseSpeed;
        if (Vector3.Distance(transform.position, _playerTarget.transform.position) >= 2.1f)
        {
            agent.SetDestination(_playerTarget.transform.position);
        }
        else if (Vector3.Distance(transform.position, _playerTarget.transform.position) <2.1f)
        {
            creebState = FSMCreebState.VOLGARDE;
        }

       
    }

    public void VolGarde()
    {
        agent.speed = 0;
        anim.SetInteger("Transition", 1);
        Vector3 _target = new Vector3(_playerTarget.transform.position.x, this.transform.position.y, _playerTarget.transform.position.z);
        transform.LookAt(_target);
        // Both checks run in order, so once attackTimer reaches attackRate the ATTACK assignment
        // replaces a CHASE set just before; a player at 3 units with the timer ready still
        // triggers an attack.
        if (Vector3.Distance(transform.position, _playerTarget.transform.position) >= 2.1f)
        {
            creebState = FSMCreebState.CHASE;
        }
        if (attackTimer >= attackRate)
        {
           
            creebState = FSMCreebState.ATTACK;
        }

    }
    public void Attack()
    {
        agent.speed = 0;
        anim.SetInteger("Transition", 2);
    }

    /// <summary>
    /// Clearing playerToucher before enabling the trigger discards touches from earlier swings.
    /// </summary>
    void ActiveDamageTrigger()
    {
        playerToucher = false;

        damageTrigger.enabled = true;
    }

    /// <summary>
    /// Disables the trigger after the first hit, so one swing damages once.
    /// </summary>
    public void ApplyDamage()
    {
        if (playerToucher)
        {
            playerToucher = false;
            this.damageTrigger.enabled = false;
            _playerTarget.TakeDamage();
        }
    }

    public void FinDattack()
    {
        // Zeroing the timer makes VolGarde wait a full attackRate before the next attack.
        attackTimer = 0;
        creebState = FSMCreebState.VOLGARDE;
    }

    /// <summary>
    /// Setting isAlive false ends the FSM loop, and disabling the agent, the collider and this
    /// component stops movement, hits and detection in Update. A baseOffset of 0 lowers the model
    /// to navmesh level, spawner.spawnInProgress is set true, and the object is destroyed after 10
    /// seconds.
    /// </summary>
    public void Death()
    {
        isAlive = false;
        audioComponent.PlayOneShot(sounds[5]);
        agent.baseOffset = 0;
        anim.SetInteger("Transition", 3);
        agent.speed = 0;
        agent.enabled = false;
        StopCoroutine("FSM");
        spawner.spawnInProgress = true;
        GetComponent<CapsuleCollider>().enabled = false;
        enabled = false;
        Destroy(gameObject, 10f);
        
    }

    public override void TakeDamage()
    {
        audioComponent.volume = Random.Range(0.8f, 1f);
        audioComponent.pitch = Random.Range(0.8f, 1f);
        if (playerDetected == true)
        {
            health--;
        }
        else
        {
            // Before detection a roll from 0 to 99 decides: 50 and above, half the range, sets
            // health to 0 at once; after detection each hit removes only 1.
            int criticalDamageValue = Random.Range(0, 100);
            if (criticalDamageValue >= 50)
            {
                Debug.Log("coup critique");
                health = 0;
            }
            else {
                health--;
                }
        }
       

        if (health <= 0)
        {
            creebState = FSMCreebState.DEATH;
        }
        else
        {
            // A survivor plays the hurt clip and switches to VOLGARDE, which turns it toward the
            // player even if it had not detected them.
            audioComponent.PlayOneShot(sounds[0]);
            creebState = FSMCreebState.VOLGARDE;
   
        }
        
        
    }

    /// <summary>
    /// soundIndex must be a valid index into sounds.
    /// </summary>
    public void PlaySounds(int soundIndex)
    {
        audioComponent.PlayOneShot(sounds[soundIndex]);
    }
}
