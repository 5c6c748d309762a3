/*
 * Runs a mage enemy that patrols waypoints until it notices the player, then holds within a
 * 10-unit firing range and throws fireballs on a timer. Update handles detection and only writes
 * mageState; the FSM coroutine acts on that state once per frame. The attack cycle goes through
 * public calls: LaunchFireball spawns the projectile, and FinDattack resets the timer and returns
 * to guard. A mage flagged failleInvok takes plain one-point hits with no critical kill. On death
 * the mage updates the spawner and Level10Manager counters, and the object is destroyed ten
 * seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class EnemyFemalMage : EnemyClasse
{
    public enum FSMMageState
    {
        PATROL,
        SHIELD,
        ENGARDE,
        ATTACK,
        DEATH,
        SHIELDINVOK,
    }
    public FSMMageState mageState;

    private AudioSource audioComponent;
    public AudioClip[] sounds;

    [Header("VARIABLE MAGE")]
    public GameObject fireballOrigin; // definit la postion ou les fireballs sont spawn
    public GameObject fireBallPrefab;

    private int curentWaypointIndex;
    public bool isAlive;
    /// <summary>
    /// Time since the last FinDattack, grown in Update; EnGarde attacks once it reaches attackRate.
    /// </summary>
    private float attackTimer;

    public PlayerStats _playerTarget;
    /// <summary>
    /// Once true, Update stops looking for the player until the player dies, which clears it and
    /// sends the mage back to PATROL.
    /// </summary>
    public bool playerDetected;
    public float viewDistance;

    /// <summary>
    /// Written by EnGarde for its attack ray; Update declares its own local of the same name.
    /// </summary>
    Vector3 targetDirection;

    public bool failleInvok;

    public GameObject trailFXgo;

    public bool isLevel10;
    public bool isMageFaille;

    void Start()
    {
        _playerTarget = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStats>();
        audioComponent = GetComponent<AudioSource>();
        agent = gameObject.GetComponent<NavMeshAgent>();
        anim = GetComponent<Animator>();

        isAlive = true;
        StartCoroutine("FSM");
    }

    void Update()
    {
        // si il detecte le joueur il le prendre pour le target et il reset la fonction
        attackTimer += Time.deltaTime;

        // There are two ways to notice the player: the vision cone below, and a 5-unit close check
        // that a player with discretionActive avoids.
        if (!playerDetected && !_playerTarget.playerDead)
        {
            Vector3 targetDirection = _playerTarget.transform.position - transform.position;

            if(Vector3.Distance(transform.position, _playerTarget.transform.position) <=viewDistance)
            {
                float angle = Vector3.Angle(targetDirection, transform.forward);

                RaycastHit hit;

                // Example: with fieldOfViewAngle 90 the player must be within 45 degrees of
                // forward. The ray starts one unit up and must reach the Player-tagged collider
                // first, so any obstacle blocks sight.
                if(angle < fieldOfViewAngle * 0.5f && Physics.Raycast(transform.position + transform.up, targetDirection, out hit, viewDistance))
                {
                    if (hit.collider.tag == "Player")
                    {
                        Debug.DrawRay(transform.position + transform.up, targetDirection, Color.green);
                        mageState = FSMMageState.ENGARDE;
                        playerDetected = true;
                    }
                    else
                    {
                        Debug.DrawRay(transform.position + transform.up, targetDirection, Color.red);
                    }
                    
                }
            }

            RaycastHit hitTwo;

            // Close range ignores facing, so the mage can sense a player behind her within 5
            // units.
            if(Vector3.Distance(transform.position, _playerTarget.transform.position) <= 5f && Physics.Raycast(transform.position + transform.up, targetDirection, out hitTwo, 5f)) 
            {
                Debug.DrawRay(transform.position + transform.up, targetDirection, Color.red);
                if (hitTwo.collider.CompareTag("Player"))
                {
                    Debug.DrawRay(transform.position + transform.up, targetDirection, Color.green);
                    if (!(_playerTarget.GetComponent<FPScontroller>().discretionActive))
                    {
                        playerDetected = true;
                        mageState = FSMMageState.ENGARDE;
                    }
                }
            }
        }
        else if (_playerTarget.playerDead)
        {
            playerDetected = false;
            mageState = FSMMageState.PATROL;
        }

    }

    public IEnumerator FSM()
    {
        while (isAlive == true)
        {
            switch (mageState)
            {
                case FSMMageState.PATROL:
                    Patrol();
                    break;

                case FSMMageState.SHIELD:
                    Shield();
                    break;

                case FSMMageState.ENGARDE:
                    EnGarde();
                    break;

                case FSMMageState.ATTACK:
                    Attack();
                    break;

                
                case FSMMageState.DEATH:
                    Death();
                    break;

                case FSMMageState.SHIELDINVOK:
                    ShieldInvok();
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

            // Distances include height, so a waypoint must sit near the level the agent walks on
            // to be reached. The list must hold at least one waypoint, or indexing throws.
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

    /// <summary>
    /// The SHIELD state chases the player at chaseSpeed with the shield animation and hands back to
    /// ENGARDE once within 10 units.
    /// </summary>
    public void Shield()
    {
        if (isAlive)
        {
            anim.SetInteger("Transition", 1);
            agent.speed = chaseSpeed;

            if (Vector3.Distance(this.transform.position, _playerTarget.transform.position) >= 10f)
            {
                agent.SetDestination(_playerTarget.transform.position);
            }
            else if (Vector3.Distance(this.transform.position, _playerTarget.transform.position) < 10f)
            {
                mageState = FSMMageState.ENGARDE;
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

        // Beyond the 10 units of the ray below, the mage closes in behind her shield first.
        if (Vector3.Distance(this.transform.position, _playerTarget.transform.position) >= 10f)
        {
            mageState = FSMMageState.SHIELD;
        }

        RaycastHit hit;

        // Attacks only with a clear 10-unit line of sight.
        if(Physics.Raycast(transform.position + transform.up, targetDirection, out hit, 10f))
        {
            Debug.DrawRay(transform.position + transform.up, targetDirection, Color.red);
            if (hit.collider.CompareTag("Player"))
            {
                Debug.DrawRay(transform.position + transform.up, targetDirection, Color.green);
                if (attackTimer >= attackRate)
                {
                    mageState = FSMMageState.ATTACK;
                }
            }
        }

        
    }

    /// <summary>
    /// Keeps facing the player every frame while the attack animation plays; the mage leaves ATTACK
    /// only through FinDattack or TakeDamage.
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
        // Aimed from the fireball origin, not the mage's body, toward the player's pivot point.
        Vector3 directionTir = _playerTarget.transform.position - fireballOrigin.transform.position;

        GameObject bullet = Instantiate(fireBallPrefab);
        bullet.transform.position = fireballOrigin.transform.position;
        bullet.transform.rotation = Quaternion.LookRotation(-transform.forward, transform.up);
        // A fixed 10 units per second toward where the player stood, higher or lower included.
        bullet.GetComponent<Rigidbody>().velocity = directionTir.normalized * 10;
    }

    public void FinDattack()
    {
        attackTimer = 0f;        
        mageState = FSMMageState.ENGARDE;
    }
    

    public void Death()
    {
        if (failleInvok)
        {
            trailFXgo.SetActive(false);
        }

        anim.SetInteger("Transition", 4);
        PlaySounds(2);

        // Sets the spawner's spawnInProgress flag on every death.
        spawner.spawnInProgress = true;
        agent.speed = 0;
        // The coroutine does not resume after this step, so Death and the counter decrements below
        // run once.
        StopCoroutine("FSM");

        if (isLevel10)
        {
            // Both counters live on the Level10Manager of the GameManager-tagged object; a mage
            // with both flags lowers both counters.
            GameObject.FindGameObjectWithTag("GameManager").GetComponent<Level10Manager>().countMage--;
        }

        if (isMageFaille)
        {
            GameObject.FindGameObjectWithTag("GameManager").GetComponent<Level10Manager>().countMageFaille--;
        }
        
        GetComponent<CapsuleCollider>().enabled = false;
        // Destroyed 10 seconds later; until then the body stays in the scene with its collider
        // off.
        Destroy(gameObject, 10);
        
    }

    public void ShieldInvok() // appeler par enemySpawner quand le mage spawn
    {
        anim.Play("Shield"); // dans shield il lance la fonction de FSM shield pour le faire avancer vers le joueur
    }

    public override void TakeDamage()
    {
        
        audioComponent.PlayOneShot(sounds[0]); // index = 0 hit

        audioComponent.volume = Random.Range(0.8f, 1f);
        audioComponent.pitch = Random.Range(0.8f, 1f);

        
        if (!failleInvok)
        {
            if (playerDetected) // coup critique    
            {
                health--;
            }
            else
            {
                // Random.Range(0, 100) gives 0 to 99, so rolls of 50 to 99 (half of them) drop
                // health straight to 0 for a mage that had not spotted the player. Example: health
                // 3 with a roll of 72 gives 0 and DEATH; a roll of 10 gives 2 and ENGARDE.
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
                mageState = FSMMageState.DEATH; //changement d'etat
            }
            else
            {
                // A hit that does not kill sends the mage to ENGARDE, though playerDetected stays
                // as it was.
                mageState = FSMMageState.ENGARDE;
            }

        }
        else // pour le boss faille du level 10
        {
            // There is no critical roll and no state change on survival, so a hit does not
            // interrupt this mage's current action.
            health -= 1;
            if (health <= 0)
            {
                mageState = FSMMageState.DEATH; //changement d'etat
            }
        }

    }

    public void PlaySounds(int soundIndex)
    {
        audioComponent.PlayOneShot(sounds[soundIndex]);
    }

}
