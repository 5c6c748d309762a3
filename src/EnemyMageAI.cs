/*
 * Runs a mage enemy that patrols waypoints and detects the player by sight or proximity. It then
 * closes to 10 units and fires physics-driven fireballs on a timer. Awake caches the components;
 * Start localizes the display name from keyName and hides the fire ring as the FSM coroutine
 * begins. Update only changes state, and the coroutine carries out one state step per frame.
 * LaunchFireball and FinDattack make up the attack cycle, and death freezes the mage and disables
 * its collider without removing the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class EnemyMageAI : EnemyClasse
{
    public enum FSMState
    {
        PATROL,
        CHASE,
        ENGARDE,
        ATTACK,
        DEATH,
        
    }
    public FSMState state;

    private AudioSource audioComponent;
    public AudioClip[] sounds;

    [Header("VARIABLE MAGE")]
    public GameObject fireballOrigin; // definit la postion ou les fireballs sont spawn
    public GameObject ringFire;
    public GameObject fireBallPrefab;

    private int curentWaypointIndex;
    /// <summary>
    /// Never cleared here; the FSM loop ends through StopCoroutine in Death instead.
    /// </summary>
    private bool isAlive;
    private float attackTimer;

    public PlayerStats _playerTarget;
    public bool playerDetected;
    public float viewDistance;

    Vector3 targetDirection;

    void Awake()
    {
        audioComponent = GetComponent<AudioSource>();
        agent = gameObject.GetComponent<NavMeshAgent>();
        anim = GetComponent<Animator>();
    }

    void Start()
    {
        _playerTarget = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStats>();
        // LocalizationManager.instance must exist by the time Start runs.
        enemyName = LocalizationManager.instance.GetLocalizedValue(keyName);
        isAlive = true;
        state = FSMState.PATROL;
        StartCoroutine("FSM");

        ringFire.SetActive(false);
    }

    void Update()
    {
        // si il detecte le joueur il le prendre pour le target et il reset la fonction
        attackTimer += Time.deltaTime;

        // The first check is a vision cone limited by viewDistance and fieldOfViewAngle. The
        // second is a 5-unit check that works in any direction unless the player's
        // discretionActive is set. Detection latches until the player dies.
        if (!playerDetected && !_playerTarget.playerDead)
        {
            Vector3 targetDirection = _playerTarget.transform.position - transform.position;

            if(Vector3.Distance(transform.position, _playerTarget.transform.position) <=viewDistance)
            {
                float angle = Vector3.Angle(targetDirection, transform.forward);

                RaycastHit hit;

                // Example: fieldOfViewAngle 120 admits players within 60 degrees of forward; the
                // ray from one unit up must reach the Player-tagged collider first.
                if(angle < fieldOfViewAngle * 0.5f && Physics.Raycast(transform.position + transform.up, targetDirection, out hit, viewDistance))
                {
                    if (hit.collider.tag == "Player")
                    {
                        Debug.DrawRay(transform.position + transform.up, targetDirection, Color.green);
                        state = FSMState.ENGARDE;
                        playerDetected = true;
                    }
                    else
                    {
                        Debug.DrawRay(transform.position + transform.up, targetDirection, Color.red);
                    }
                    
                }
            }

            RaycastHit hitTwo;

            if(Vector3.Distance(transform.position, _playerTarget.transform.position) <= 5f && Physics.Raycast(transform.position + transform.up, targetDirection, out hitTwo, 5f)) 
            {
                Debug.DrawRay(transform.position + transform.up, targetDirection, Color.red);
                if (hitTwo.collider.CompareTag("Player"))
                {
                    Debug.DrawRay(transform.position + transform.up, targetDirection, Color.green);
                    if (!(_playerTarget.GetComponent<FPScontroller>().discretionActive))
                    {
                        // Reads the flag from the collider that was hit rather than from the
                        // cached player.
                        Debug.Log(hitTwo.collider.gameObject.GetComponent<FPScontroller>().discretionActive);
                        playerDetected = true;                        
                        state = FSMState.ENGARDE;
                    }
                }
            }
        }
        else if (_playerTarget.playerDead)
        {
            // Repeats every frame while the player is dead, keeping the mage on patrol.
            playerDetected = false;
            state = FSMState.PATROL;
        }

    }

    public IEnumerator FSM()
    {
        while (isAlive == true)
        {
            switch (state)
            {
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

    public void Patrol()
    {
        if(isAlive)
        {
            anim.SetInteger("Transition", 0);
            agent.speed = patrolSpeed;

            // Distances include height. A waypoint counts as reached within 0.1 units, after which
            // the index advances and wraps to 0. The list must hold at least one entry.
            if (Vector3.Distance(this.transform.position, wayPointsPatrol[curentWaypointIndex].transform.position) >= 0.1)
            {
                agent.SetDestination(wayPointsPatrol[curentWaypointIndex].transform.position);
            }
            else if (Vector3.Distance(this.transform.position, wayPointsPatrol[curentWaypointIndex].transform.position) <= 0.2)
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
        if (isAlive )
        {
            anim.SetInteger("Transition", 1);
            agent.speed = chaseSpeed;

            // 10 units is the reach of the attack ray in EnGarde, so the chase ends only where a
            // shot can be tested.
            if (Vector3.Distance(this.transform.position, _playerTarget.transform.position) >= 10f)
            {
                agent.SetDestination(_playerTarget.transform.position);
            }
            else if (Vector3.Distance(this.transform.position, _playerTarget.transform.position) < 10f)
            {
                state = FSMState.ENGARDE;
            }
        }

    }

    public void EnGarde()
    {
        agent.speed = 0;
        anim.SetInteger("Transition", 2);

        Vector3 lookvector = new Vector3(_playerTarget.transform.position.x, this.transform.position.y, _playerTarget.transform.position.z);
        this.transform.LookAt(lookvector);

        targetDirection = _playerTarget.transform.position - transform.position;

        // Beyond the 10 units of the ray below, the mage closes in first.
        if (Vector3.Distance(this.transform.position, _playerTarget.transform.position) >= 10f)
        {
            state = FSMState.CHASE;
        }

        RaycastHit hit;

        if(Physics.Raycast(transform.position + transform.up, targetDirection, out hit, 10f))
        {
            Debug.DrawRay(transform.position + transform.up, targetDirection, Color.red);
            if (hit.collider.CompareTag("Player"))
            {
                Debug.DrawRay(transform.position + transform.up, targetDirection, Color.green);
                // An attack needs both a clear ray to the player within 10 units and an elapsed
                // attackRate; otherwise the mage waits on guard, facing the player.
                if (attackTimer >= attackRate)
                {
                    state = FSMState.ATTACK;
                }
            }
        }

        
    }

    /// <summary>
    /// The mage leaves this state only through FinDattack or TakeDamage.
    /// </summary>
    public void Attack()
    {
        Vector3 lookvector = new Vector3(_playerTarget.transform.position.x, this.transform.position.y, _playerTarget.transform.position.z);
        this.transform.LookAt(lookvector);

        
        agent.speed = 0;
        anim.SetInteger("Transition", 3);

    }

    public void LaunchFireball()
    {
        Vector3 directionTir = _playerTarget.transform.position - fireballOrigin.transform.position;

        GameObject bullet = Instantiate(fireBallPrefab);
        bullet.transform.position = fireballOrigin.transform.position;
        bullet.transform.rotation = Quaternion.LookRotation(-transform.forward, transform.up);

        // directionTir is not normalized, so the force grows with distance. A player 8 units away
        // gets a push of 560 and one 4 units away only 280, so far shots leave faster.
        bullet.GetComponent<Rigidbody>().AddForce(directionTir * 70);
    }

    public void FinDattack()
    {
        attackTimer = 0f;
        
        state = FSMState.ENGARDE;
    }

    public void Death()
    {
        anim.SetInteger("Transition", 4);
        agent.speed = 0;
        // The coroutine does not resume, so DEATH is handled once; the object itself stays in the
        // scene.
        StopCoroutine("FSM");
        GetComponent<CapsuleCollider>().enabled = false;
    }

    public override void TakeDamage()
    {
        Debug.Log("take damage");
        audioComponent.PlayOneShot(sounds[0]); // index = 0 hit

        audioComponent.volume = Random.Range(0.8f, 1f);
        audioComponent.pitch = Random.Range(0.8f, 1f);

        if (playerDetected) // coup critique    
        {
            health--;
        }
        else
        {
            // Unspotted hits roll 0 to 99, and 50 or more (half the rolls) sets health to 0.
            // Example: health 3 with a roll of 72 gives 0 and DEATH; a roll of 10 gives 2 and
            // ENGARDE.
            int critiqueRandom = Random.Range(0, 100);
            if (critiqueRandom >= 50)
            {
                Debug.Log("coup critique");
                health = 0;
            }
            else
            {
                health--;
            }
        }


        if (health <= 0)
        {
            state = FSMState.DEATH; //changement d'etat
        }
        else
        {
            // Any surviving hit puts the mage on guard facing the player, even if it had not
            // detected them.
            state = FSMState.ENGARDE;
        }

    }

    public void PlaySounds(int soundIndex)
    {
        audioComponent.PlayOneShot(sounds[soundIndex]);
    }

}
