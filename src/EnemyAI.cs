/*
 * Runs a basic guard through the state field inherited from EnemyClasse. Update senses the player
 * and jumps straight to CHASE, and the FSM coroutine started in Start runs the matching routine
 * each frame. Close combat swaps between Chase and EnGarde on distance, and the guard attacks
 * whenever attackTimer passes attackRate. Animations are chosen through the Animator integer
 * Transition, one value per state. When the player dies, the guard goes back to PATROL or IDLE
 * depending on positionStatic.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using TMPro;

public class EnemyAI : EnemyClasse
{
    [HideInInspector] public AudioSource audioComponent;
    public AudioClip[] sounds;
    int curentWaypointIndex;
    public float animatorSpeed = 1f;
    public bool isAlive;
    float attackTimer;
    public PlayerStats _playerTarget;
    public bool playerDetected;
    public float viewDistance;
    public BoxCollider damageTrigger;
    public GameObject wpEventLevel1;
    public bool positionStatic;
    public bool isLevel10;


    private void Awake()
    {
      
    }

    // Start is called before the first frame update
    void Start()
    {
        _playerTarget = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStats>();
        audioComponent = GetComponent<AudioSource>();
        agent = gameObject.GetComponent<NavMeshAgent>();
        anim = GetComponent<Animator>();
        damageTrigger.enabled = false;
        isAlive = true;
        anim.speed = animatorSpeed;
        StartCoroutine("FSM");
    }

    // Update is called once per frame
    void Update()
    {
        attackTimer += Time.deltaTime;

        // Two sightings: a view cone with a clear ray, or any direction within 5 units unless
        // discretionActive. Either sends this guard alone to CHASE.
        if (!playerDetected && !_playerTarget.playerDead)
        {
            Vector3 direction = _playerTarget.transform.position - transform.position;

            if (Vector3.Distance(transform.position, _playerTarget.transform.position) <= viewDistance)
            {
                float angle = Vector3.Angle(direction, transform.forward);

                if (angle < fieldOfViewAngle * 0.5f)
                {
                    RaycastHit hit;
                    if (Physics.Raycast(transform.position + transform.up, direction.normalized, out hit, viewDistance))
                    {
                        if (hit.collider.tag == "Player")
                        {
                            Debug.DrawRay(transform.position + transform.up, direction, Color.green);

                            state = FSMState.CHASE;                           
                            playerDetected = true;
                        }
                        else
                        {
                            Debug.DrawRay(transform.position + transform.up, direction, Color.red);
                        }
                    }
                }
            }
                
                RaycastHit hit2;
            if (Vector3.Distance(transform.position, _playerTarget.transform.position) <= 5)
            {
                if (Physics.Raycast(transform.position + transform.up, direction, out hit2, 5.0f))
                {
                    Debug.DrawRay(transform.position + transform.up,direction ,Color.red);
                    if (hit2.collider.CompareTag("Player"))
                    {
                        Debug.DrawRay(transform.position + transform.up, direction, Color.green);
                        if (!_playerTarget.GetComponent<FPScontroller>().discretionActive)
                        {
                            playerDetected = true;
                            state = FSMState.CHASE;
                        }                       
                    } 
                }
            }

        }
        else if (_playerTarget.playerDead)
        {

            if (positionStatic == false)
            {
                playerDetected = false;
                state = FSMState.PATROL;
            }
            else
            {
                playerDetected = false;
                state = FSMState.IDLE;
            }
        }
    }

    public IEnumerator FSM()
    {
        while (isAlive)
        {
            switch (state)
            {
                case FSMState.EVENTLEVEL1:
                    EventLevel1();
                    break;
                case FSMState.IDLE:
                    Idle();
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
                case FSMState.DEATH:
                    Death();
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

    public void EventLevel1()
    {
        // Uses Transition 2, the value Chase also uses. The guard runs to wpEventLevel1 and
        // removes itself at once when the player comes within 5.5 units.
        anim.SetInteger("Transition", 2);
        agent.speed = chaseSpeed;

        if (Vector3.Distance(transform.position, _playerTarget.transform.position) >= 5.5f)
        {
            agent.SetDestination(wpEventLevel1.transform.position);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void Idle()
    {       
        anim.SetInteger("Transition", 0);
        agent.speed = 0;
    }

    public void Patrol()
    {

        if (isAlive)
        {
            anim.SetInteger("Transition", 1);
            agent.speed = patrolSpeed;

            // Heads for the current point and, once under 0.1 units, steps the index with
            // wrap-around; wayPointsPatrol needs at least one entry.
            if (Vector3.Distance(transform.position, wayPointsPatrol[curentWaypointIndex].transform.position) >= 0.1f)
            {
                agent.SetDestination(wayPointsPatrol[curentWaypointIndex].transform.position);
            }
            else if (Vector3.Distance(transform.position, wayPointsPatrol[curentWaypointIndex].transform.position) <= 0.2f)
            {
                curentWaypointIndex++;
                if (curentWaypointIndex >= wayPointsPatrol.Count)
                {
                    curentWaypointIndex = 0;
                }
            }
        }
        
    }

    public void Chase()
    {
        anim.SetInteger("Transition", 2);
        agent.speed = chaseSpeed;

        // Below 2.5 units the guard stops on guard, but EnGarde only resumes the chase from 3.1. A
        // player at 2.8 therefore keeps it standing guard.
        if (Vector3.Distance(transform.position, _playerTarget.transform.position) >= 2.5f)
        {
            agent.SetDestination(_playerTarget.transform.position);
           

        }
        else if (Vector3.Distance(transform.position, _playerTarget.transform.position) < 3f)
        {
            state = FSMState.ENGARDE;
        }
    }

    public void EnGarde()
    {        
        agent.speed = 0;
        anim.SetInteger("Transition", 3);
        Vector3 playerPos = new Vector3(_playerTarget.transform.position.x, transform.position.y, _playerTarget.transform.position.z);
        transform.LookAt(playerPos);

        if (Vector3.Distance(transform.position, _playerTarget.transform.position) >= 3.1f)
        {
            state = FSMState.CHASE;
        }

        // Checked after the distance test, so a ready timer makes ATTACK win even if the player
        // has stepped away.
        if (attackTimer >= attackRate)
        {
            state = FSMState.ATTACK;
        }
    }



    public void Attack()
    {
        Vector3 playerPos = new Vector3(_playerTarget.transform.position.x, transform.position.y, _playerTarget.transform.position.z);
        transform.LookAt(playerPos);
        agent.speed = 0;
        anim.SetInteger("Transition", 4);
        // Reset each frame of the attack; FinDattack resets it again and returns to ENGARDE, and
        // attackRate stays fixed in this class.
        attackTimer = 0;
    }

    /// <summary>
    /// Arms the sword for one swing; ApplyDamage hurts the player only if PlayerDamage set
    /// playerToucher after this.
    /// </summary>
    void ActiveDamageTrigger()
    {
        playerToucher = false;
        damageTrigger.enabled = true;
    }

    public void ApplyDamage()
    {
        if (playerToucher)
        {
            playerToucher = false;
            damageTrigger.enabled = false;
            _playerTarget.TakeDamage();
        }
    }

    public void FinDattack()
    {
        attackTimer = 0;
        state = FSMState.ENGARDE;
    }

    public void Death()
    {
        // Clearing isAlive also ends the FSM loop; the body is removed ten seconds later.
        isAlive = false;
        anim.SetInteger("Transition", 5);
        agent.speed = 0;
        spawner.spawnInProgress = true;
        GetComponent<CapsuleCollider>().enabled = false;
        StopCoroutine("FSM");
        if(isLevel10)
        {
            GameObject.FindGameObjectWithTag("GameManager").GetComponent<Level10Manager>().countGuerrier -= 1;
            
        }
        Destroy(gameObject, 10f);
    }

    /// <summary>
    /// Every hit counts here; there is no vulnerability check.
    /// </summary>
    public override void TakeDamage()
    {
        audioComponent.PlayOneShot(sounds[0]);
        audioComponent.volume = UnityEngine.Random.Range(0.8f, 1f);
        audioComponent.pitch = UnityEngine.Random.Range(0.8f, 1f);
        if (playerDetected)
        {
            health -= 1;
        }
        else
        {
            // Integer Range excludes the top, giving 0 to 99, so values 50 to 99 kill an unaware
            // guard outright. Otherwise it loses one point, becomes alerted and goes on guard.
            int randomCritique = Random.Range(0, 100);
            if (randomCritique >= 50)
            {
                Debug.Log("coup critique");
                health = 0;
            }
            else
            {
                health -= 1;
                playerDetected = true;
                state = FSMState.ENGARDE;
            }   
            
        }

        if (health <= 0)
        {
            state = FSMState.DEATH;
        }
    }

    public void PlaySounds(int soundIndex)
    {
        // soundIndex must be a valid index into sounds.
        audioComponent.PlayOneShot(sounds[soundIndex]);
    }
}
