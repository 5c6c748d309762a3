/*
 * Controls a ghost enemy that patrols waypoints, spots the player by sight or proximity, closes in
 * and attacks on a timer. Update handles detection and counts up attackTimer every frame, while
 * the FSM coroutine runs the current state's handler once per frame. Both write the state field,
 * and so do TakeDamage and FinDattack. ActiveDamageTrigger, PlayerDamage and ApplyDamage share the
 * playerToucher flag and the damage trigger so that one swing can hurt the player only once.
 * Damage taken depends on the player's weapon and on whether the ghost has already spotted the
 * player.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using TMPro;

public class SpectreAI : EnemyClasse
{

    public enum FSMState
    {
        PATROL,
        CHASE,
        ENGARDE,
        ATTACK,
        DEATH,
    }

    // Statemanchine variables
    public FSMState state;

    public AudioSource audioComponent;
    public ParticleSystem particuleSystem;
    public AudioClip deathSound;
    public AudioClip[] sounds;
    /// <summary>
    /// Index into wayPointsPatrol; it wraps to 0 after the last waypoint.
    /// </summary>
    private int curentWaypointIndex;

    private bool isAlive;
    /// <summary>
    /// Seconds since the last attack; Update adds to it each frame, and Attack and FinDattack reset
    /// it.
    /// </summary>
    private float attackTimer;

    public PlayerStats _playerTarget;
    public PlayerArms _playerArms;
    /// <summary>
    /// Once true, Update skips all detection until the player dies or Chase sees the player enter
    /// the tunnel.
    /// </summary>
    public bool playerDetected; // player is in sight
    /// <summary>
    /// Limits both the range check and the length of the sight raycast.
    /// </summary>
    public float viewDistance; // Range to detec player

    public BoxCollider damageTrigger;

    public TMP_Text dialogueText;
    public string dialKey;

    /// <summary>
    /// Read by ColorPlayerTest; the first true flag in the order red, yellow, green, blue decides
    /// the colour.
    /// </summary>
    public bool spectreRouge;
    public bool spectreJaune;
    public bool spectreVert;
    public bool spectreBleu;

    public GameObject wpRespawn;
    public float respawnTimer;
    public GameObject SpectreFXdeathPrefab;

    // Start is called before the first frame update
    void Start()
    {
        /*********SET GAMEOBJECT COMPONENTS*********/ 
        _playerTarget = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStats>();
        // These are found by object name at startup and replace whatever the inspector held.
        _playerArms = GameObject.Find("PlayerArms").GetComponent<PlayerArms>();
        dialogueText = GameObject.Find("DialoguePanel").GetComponent<TMP_Text>();
        audioComponent = GetComponent<AudioSource>();
        particuleSystem = GetComponent<ParticleSystem>();
        agent = gameObject.GetComponent<NavMeshAgent>();
        anim = GetComponent<Animator>(); // set the Animator of child
        // The damage trigger stays off except during an attack swing, from ActiveDamageTrigger
        // until the hit lands.
        damageTrigger.enabled = false;

        enemyName = LocalizationManager.instance.GetLocalizedValue(keyName);

        /******SET AI VARIABLES & START COROUTINES******/
        isAlive = true;

        // State is not set here, so the machine starts in the serialized state, PATROL unless the
        // inspector changes it.
        StartCoroutine("FSM"); // Start state machine
    }


    public void ColorPlayerTest()
    {
        if (spectreRouge)
        {
            // Renderer.material hands this renderer its own material instance, so only the
            // player's first child skinned mesh changes colour; if no flag is set nothing changes.
            _playerTarget.gameObject.GetComponentInChildren<SkinnedMeshRenderer>().material.color = Color.red;
        }
        else if (spectreJaune)
        {
            _playerTarget.gameObject.GetComponentInChildren<SkinnedMeshRenderer>().material.color = Color.yellow;

        }
        else if (spectreVert)

        {
            _playerTarget.gameObject.GetComponentInChildren<SkinnedMeshRenderer>().material.color = Color.green;

        }
        else if (spectreBleu)
        {
            _playerTarget.gameObject.GetComponentInChildren<SkinnedMeshRenderer>().material.color = Color.blue;

        }
    }

    // Update is called once per frame
    void Update()
    {
        /***UPDATE DETECTION AND ATTACK TIMERS***/
        attackTimer += Time.deltaTime;
           
        // ...AI state detecte le joueur
        if (playerDetected == false && !_playerTarget.playerDead)
        {
            // Player is not detected...

            /*********VIEW RANGE & RAYCAST TEST********/
            // Construct a ray from the current location to the player
            Vector3 directionToPlayer = _playerTarget.transform.position - transform.position;

            // Ray toward the player will be emmited if player is in range
            if (Vector3.Distance(transform.position, _playerTarget.transform.position) <= viewDistance)
            {
                // Avoid or filter out detection if angle is too great
                float angleToPlayer = Vector3.Angle(directionToPlayer, transform.forward);

                // View range detection raycast
                if (angleToPlayer < fieldOfViewAngle * 0.5)
                {
                    // The ray starts one unit above the pivot and only the first collider counts,
                    // so a wall between ghost and player blocks detection by sight.
                    RaycastHit hit;

                    if (Physics.Raycast(transform.position + transform.up, directionToPlayer, out hit, viewDistance))
                    {
                        if (hit.collider.tag == "Player")
                        {
                            // A player in the tunnel is never detected by sight, even when the ray
                            // reaches them.
                            if (_playerTarget.playerDansTunel)
                            {
                                //Do nothing
                            }
                            else
                            {
                                // Check to see if player is within view distance(cone,angle,distance)...
                                // ...player detected
                                Debug.DrawRay(transform.position + transform.up, directionToPlayer, Color.green); // draw a ray
                                // Example: with viewDistance 15 and fieldOfViewAngle 90, a player
                                // 10 units away and 30 degrees off forward is detected; at 50
                                // degrees, beyond the 45 degree half-angle, the sight test fails.
                                state = FSMState.CHASE;
                                playerDetected = true;
                            }
                        }

                        else
                        {
                            Debug.DrawRay(transform.position + transform.up, directionToPlayer, Color.red); // draw a ray
                        }
                    }

                }
            }

            // Close-range check that ignores the view angle. Within 5 units and outside the
            // tunnel, a ray that reaches the player detects them unless FPScontroller's
            // discretionActive is set. It runs on the same frame as the sight test, and either
            // path alone is enough.
            RaycastHit hit2;
            if (Vector3.Distance(transform.position, _playerTarget.transform.position) <= 5f && !_playerTarget.playerDansTunel && Physics.Raycast(transform.position + transform.up, directionToPlayer, out hit2, 5f))
            {
                //large range detection raycast
                Debug.DrawRay(transform.position + transform.up, directionToPlayer, Color.red);
                if(hit2.collider.CompareTag("Player"))
                {
                 
                    Debug.DrawRay(transform.position + transform.up, directionToPlayer, Color.green); // draw a ray
                    if(_playerTarget.GetComponent<FPScontroller>().discretionActive == false)
                    {
                        playerDetected = true;
                        state = FSMState.CHASE;
                    }
                }
            }  
        }

        /***POST-DEATH BEHAVOIR***/
        else if (_playerTarget.playerDead)
        {
            // Runs every frame while the player is dead, forcing PATROL and clearing detection so
            // the search starts over once playerDead is cleared.
            playerDetected = false;
            state = FSMState.PATROL; // make the enemy wander
        }
    }

    public IEnumerator FSM()
    {
        // isAlive is not cleared here; the loop ends when Death destroys the object.
        while (isAlive)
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



    /***AttackProcess***/
    public override void PlayerDamage()
    {
        base.PlayerDamage();
        // Records a touch for ApplyDamage to consume.
        playerToucher = true;
    }

    /***Walking around***/
    public void Patrol()
    {

        if (isAlive)
        {
            anim.Play("Spectre_walk");
            agent.speed = patrolSpeed;

            // The arrival radius is 0.4; any frame closer than that advances the index. With three
            // waypoints the index goes 0, 1, 2 and then wraps to 0. wayPointsPatrol must not be
            // empty.
            if (Vector3.Distance(transform.position, wayPointsPatrol[curentWaypointIndex].transform.position) >= 0.4)
            {
                agent.SetDestination(wayPointsPatrol[curentWaypointIndex].transform.position);
            }
            else if (Vector3.Distance(transform.position, wayPointsPatrol[curentWaypointIndex].transform.position) <= 0.5)
            {
                curentWaypointIndex++;

                if (curentWaypointIndex >= wayPointsPatrol.Count)
                {
                    curentWaypointIndex = 0;
                }
            }
        }
    }

    /***WalkingTowardPlayer***/
    public void Chase()
    {
        anim.Play("Spectre_walk");
        agent.speed = chaseSpeed;

        // Below 2.5 units the destination stops updating and it switches to ENGARDE (the under 3
        // test always holds there).
        if (Vector3.Distance(transform.position, _playerTarget.transform.position) >= 2.5f)
        {
            agent.SetDestination(_playerTarget.transform.position);
        }
        else if (Vector3.Distance(transform.position, _playerTarget.transform.position) < 3f)
        {
            state = FSMState.ENGARDE;
        }

        // Entering the tunnel ends the chase at once and lets Update detect the player again.
        if (_playerTarget.playerDansTunel == true)
        {
            state = FSMState.PATROL;
            playerDetected = false;
        }
    }

    /***IdleTowardPlayer***/
    public void EnGarde()
    {
        // Zero speed keeps the agent in place while it turns toward the player at its own height.
        agent.speed = 0;
        anim.Play("Spectre_walk");

        Vector3 lookAt = new Vector3(_playerTarget.transform.position.x, transform.position.y, _playerTarget.transform.position.z);
        transform.LookAt(lookAt);

        // Returns to CHASE at 3.1, above the 2.5 at which it went on guard, so it does not switch
        // back and forth at the edge.
        if (Vector3.Distance(transform.position, _playerTarget.transform.position) >= 3.1f)
        {
            state = FSMState.CHASE;
        }

        // This test comes after the distance test, so when both hold on one frame ATTACK wins over
        // CHASE.
        if (attackTimer >= attackRate)
        {
            state = FSMState.ATTACK;
        }
    }

    /***Attack***/
    public void Attack()
    {
        // attackTimer is zeroed every frame while attacking, so the next wait of attackRate
        // seconds counts from the end of the swing; the state leaves ATTACK only through
        // FinDattack, Update or TakeDamage.
        agent.speed = 0;
        anim.Play("Spectre_attack");
        attackTimer = 0;
    }

    private void ActiveDamageTrigger()
    {
        // Clears any touch left from earlier contact, so only contact during this swing counts.
        playerToucher = false;
        damageTrigger.enabled = true;
    }
    public void ApplyDamage()
    {
        if (playerToucher == true)
        {
            playerToucher = false;
            // Disabling the trigger on the first hit stops the same swing from hitting twice.
            damageTrigger.enabled = false;
            _playerTarget.TakeDamage();
        }

    }

    public void FinDattack()
    {
        // Example: with attackRate 2, the next attack starts 2 seconds after this call, because
        // Attack held the timer at zero until now.
        attackTimer = 0f;
        state = FSMState.ENGARDE;
    }

    /***Util stuffs***/
    public void Death()
    {
        // Marks the spawner as spawning before destroying this object, and the FSM loop ends with
        // it.
        Instantiate(SpectreFXdeathPrefab, transform.position, Quaternion.identity);

        spawner.spawnInProgress = true;
        Destroy(gameObject);
    }

    public override void TakeDamage()
    {
        // Only weapon index 2 hurts the ghost; any other weapon just shows the dialKey line in
        // white, fading out over 2 seconds.
        if (_playerArms.indexArmePosseder == 2)
        {


            // The clip plays at a world position, so it keeps sounding after this object is
            // destroyed.
            AudioSource.PlayClipAtPoint(deathSound, transform.position);
            // A ghost that has spotted the player loses one health per hit and goes back on guard
            // while it still has health.
            if (playerDetected == true)
            {
                health--;

                if (health <= 0)
                {
                    state = FSMState.DEATH;
                    
                }
                else
                {
                    state = FSMState.ENGARDE;
                }
            }

            else
            {
                // An unaware ghost can be killed at once: Range(0, 100) returns 0 to 99, so the
                // values 50 to 99 give a 50 percent chance; otherwise it loses one health like a
                // normal hit.
                int chance = UnityEngine.Random.Range(0, 100);
                if (chance >= 50)
                {
                    Debug.Log("coup critique");
                    health = 0;
                    if (health <= 0)
                    {
                        state = FSMState.DEATH;
                        Instantiate(SpectreFXdeathPrefab, transform.position, Quaternion.identity);
                        particuleSystem.Stop();
                    }
                    else
                    {
                        state = FSMState.ENGARDE;
                    }
                }
                else
                {
                    health--;
                    if (health <= 0)
                    {
                     state = FSMState.DEATH;
                     Instantiate(SpectreFXdeathPrefab, transform.position, Quaternion.identity);
                        particuleSystem.Stop();
                }
                else
                {
                    state = FSMState.ENGARDE;
                    }
                }

            }
        }
        else
        {
            dialogueText.color = Color.white;
            dialogueText.CrossFadeAlpha(1f, 0f, false);
            dialogueText.text = LocalizationManager.instance.GetLocalizedValue(dialKey);
            dialogueText.CrossFadeAlpha(0f, 2f, false);
        }
    }

    public void PlaySounds(int soundIndex)
    {
        // soundIndex must be a valid index into sounds.
        audioComponent.PlayOneShot(sounds[soundIndex]);
    }
}
