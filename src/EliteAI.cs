/*
 * Drives an elite guard through a per-frame state machine. Update senses the player, then picks a
 * state from the distance, and the FSM coroutine started in Start runs that state's routine each
 * frame. Sighting happens through a vision cone with a clear ray, or through a ray within 5 units
 * when the player is not in discretion mode. Either kind of sighting can pull nearby elites into
 * the chase through CallRenforts. Swings are paced by attackTimer against attackRate, and each
 * swing opens a hit window bounded by ActiveDamageTrigger and ApplyDamage. TRAINING and
 * ATTACKMANEQUIN loop a practice swing on a dummy until the player appears.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using TMPro;

public class EliteAI : EnemyClasse
{
    public enum FSMEliteState { PATROL, CHASE, ENGARDE, GARDEWALK, ATTACK, TRAINING, ATTACKMANEQUIN,STATICPOSITION, DEATH };
    /// <summary>
    /// Update overwrites this from distance bands while the player is detected, but leaves ATTACK
    /// and DEATH alone, so a swing or a death is not cut short.
    /// </summary>
    public FSMEliteState eliteState;
    AudioSource audioComponent;
    public AudioClip[] sounds;
    public int curentWaypointIndex;
    bool isAlive;
    public float animatorSpeed = 1f;
    public float attackTimer;
    public PlayerStats _playerTarget;
    public bool playerDetected;
    public float viewDistance;
    public BoxCollider damageTrigger;
    public float playerDistance;
    public GameObject staticTarget;
    /// <summary>
    /// When the player dies, these pick the state the guard falls back to; if both are set, PATROL
    /// wins because it is assigned second.
    /// </summary>
    public bool basePatrolState;
    public bool baseStaticState;
    public GameObject staticPoint;
 
    public Vector3 patrolPosition;
    public TMP_Text dialogueText;
    public string keyAlerte;
    public Collider[] colliders;

    /// <summary>
    /// False while guarding (ENGARDE, GARDEWALK), when hits only play sounds[3]. A swing reopens it
    /// from ActiveDamageTrigger until ApplyDamage.
    /// </summary>
    public bool vulnerable = true;
    public bool isElite9bis;
    public bool isLevel10;

    // Start is called before the first frame update
    void Start()
    {
        // Both lookups need a Player-tagged object with PlayerStats and an object named
        // DialoguePanel with a TMP_Text, or Start throws.
        _playerTarget = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStats>();
        dialogueText = GameObject.Find("DialoguePanel").GetComponent<TMP_Text>();
        audioComponent = GetComponent<AudioSource>();
        agent = gameObject.GetComponent<NavMeshAgent>();
        anim = GetComponent<Animator>();
        damageTrigger.enabled = false;
        isAlive = true;
        anim.speed = animatorSpeed;
        // Started by name, so Death can stop it with StopCoroutine("FSM").
        StartCoroutine("FSM");
    }

    // Update is called once per frame
    void Update()
    {
        // Grows every frame in every state; Attack and the Fin methods reset it, while EnGarde and
        // Training compare it with attackRate.
        attackTimer += Time.deltaTime;

        if (!playerDetected && !_playerTarget.playerDead)
        {
            Vector3 direction = _playerTarget.transform.position - transform.position;

            // Sight cone: the player must be within viewDistance, inside half of fieldOfViewAngle
            // on each side of forward (120 gives 60 degrees each way), and the first thing the ray
            // hits from one unit up.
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
                            // Only a training guard calls reinforcements on sight; in other states
                            // the sighting alerts just this guard.
                            if (eliteState == FSMEliteState.TRAINING)
                            {
                                CallRenforts();
                            }
                            playerDetected = true;
                            // The alert line shows at full alpha at once, then fades out over two
                            // seconds.
                            dialogueText.CrossFadeAlpha(1, 0, false);
                            dialogueText.text = LocalizationManager.instance.GetLocalizedValue(keyAlerte);                       
                            dialogueText.CrossFadeAlpha(0, 2f, false);
                            patrolPosition = transform.position;            
                        }
                    }
                }
            }

            // Within 5 units the guard notices the player in any direction unless
            // FPScontroller.discretionActive is set, and this path always calls reinforcements.
            RaycastHit hit2;
            if (Vector3.Distance(transform.position, _playerTarget.transform.position) <= 5)
            {
                
                if (Physics.Raycast(transform.position + transform.up, direction, out hit2, 5.0f))
                {
                   
                    if (hit2.collider.CompareTag("Player"))
                    {
                       
                        if (!_playerTarget.GetComponent<FPScontroller>().discretionActive)
                        {
                            CallRenforts();
                            playerDetected = true;
                            dialogueText.CrossFadeAlpha(1, 0, false);
                            dialogueText.text = LocalizationManager.instance.GetLocalizedValue(keyAlerte);
                            dialogueText.CrossFadeAlpha(0, 2f, false);
                            patrolPosition = transform.position;
                        }
                    }
                }
            }

        }
        else if (_playerTarget.playerDead && playerDetected)
        {
            // Clearing playerDetected makes this branch run once per death; with both flags set
            // the later PATROL assignment wins.
            if(baseStaticState == true)
            {                
                playerDetected = false;
                eliteState = FSMEliteState.STATICPOSITION;                
            }

            if(basePatrolState == true)
            {                
                playerDetected = false;
                eliteState = FSMEliteState.PATROL;               
            }
        }

        // Bands in units: above 8 CHASE, above 2.5 up to 8 GARDEWALK, 2.5 or less ENGARDE; 5 units
        // gives GARDEWALK. While the player is in a tunnel the state is left as it was.
        if(playerDetected && !_playerTarget.playerDansTunel )
        {
            playerDistance = Vector3.Distance(transform.position, _playerTarget.transform.position);
            if (eliteState != FSMEliteState.ATTACK && eliteState != FSMEliteState.DEATH) 
            {

                if(playerDistance > 8)
                {
                    eliteState = FSMEliteState.CHASE;
                }

                if(playerDistance <= 8 && playerDistance > 2.5f)
                {
                    eliteState = FSMEliteState.GARDEWALK;
                }

                if (playerDistance <= 2.5f)
                {
                    eliteState = FSMEliteState.ENGARDE;
                }
            }
        }        
    }

    public IEnumerator FSM()
    {
        // Coroutines resume after Update, so each pass runs the routine for the state Update just
        // chose, then yields to the next frame.
        while (isAlive)
        {
            switch (eliteState)
            {
                case FSMEliteState.PATROL:
                    Patrol();
                    break;
                case FSMEliteState.CHASE:
                    Chase();
                    break;
                case FSMEliteState.ENGARDE:
                    EnGarde();
                    break;
                case FSMEliteState.GARDEWALK:
                    GardeWalk();
                    break;
                case FSMEliteState.ATTACK:
                    Attack();
                    break;
                case FSMEliteState.TRAINING:
                    Training();
                    break;
                case FSMEliteState.ATTACKMANEQUIN:
                    AttackManequin();
                    break;
                case FSMEliteState.STATICPOSITION:
                    StaticPosition();
                    break;
                case FSMEliteState.DEATH:
                    Death();
                    break;
            }
            yield return null;
        }
    }

    public void CallRenforts()
    {
        Debug.Log("player detecté, appel des renforts");
        // Radius 12 around this guard. Each collider tagged Enemy that carries an EliteAI is sent
        // to CHASE, and its next Update re-bands it by distance because playerDetected is now
        // true.
        colliders = Physics.OverlapSphere(transform.position, 12);

        if (colliders.Length > 0)
        {
            foreach (Collider enemy in colliders)
            {
                if (enemy.CompareTag("Enemy"))
                {
                    Debug.Log("renforts detectés");
                    EliteAI appel = enemy.GetComponent<EliteAI>();
                    if (appel != null)
                    {
                        appel._playerTarget = _playerTarget;
                        appel.playerDetected = true;
                        appel.eliteState = FSMEliteState.CHASE;
                    }
                }
            }
        }
        
    }
    

    public override void PlayerDamage()
    {
        base.PlayerDamage();
        // Set after the base call; ApplyDamage only hurts the player if this turned true after
        // ActiveDamageTrigger cleared it.
        playerToucher = true;
    }

    public void Training()
    {
        agent.speed = 0;
        anim.Play("Garde");

        // With attackRate 3, the guard holds the pose for 3 seconds of attackTimer before swinging
        // at the dummy.
        if(attackTimer >= attackRate)
        {        
            eliteState = FSMEliteState.ATTACKMANEQUIN;
        }
    }

    public void AttackManequin()
    {
        anim.Play("AttackManequin");
    }

    public void FinAttackManequin()
    {
        attackTimer = 0;
        RecalculeAttackTimeRate();       
        eliteState = FSMEliteState.TRAINING;
    }

    private void RecalculeAttackTimeRate()
    {
        // Float Range includes both ends, so the next pause lies between 2.5 and 3.5 seconds.
        attackRate = UnityEngine.Random.Range(2.5f, 3.5f);
    }

    private void StaticPosition()
    {
        // Cleared every frame, but Update runs first and on a sighting moves the state off
        // STATICPOSITION in that same frame, so the detection still takes hold.
        playerDetected = false;
        vulnerable = true;
        anim.Play("Faction");
        agent.speed = 0;
    }

    public void Patrol()
    {

        if (isAlive)
        {
            
            anim.Play("Walk");
            agent.speed = patrolSpeed;
            vulnerable = true;

            // The index moves on only once the guard is under 0.1 units; wayPointsPatrol must hold
            // at least one point.
            if (Vector3.Distance(transform.position, wayPointsPatrol[curentWaypointIndex].transform.position) >= 0.1f)
            {
                
                agent.SetDestination(wayPointsPatrol[curentWaypointIndex].transform.position);
                
            }
            else if (Vector3.Distance(transform.position, wayPointsPatrol[curentWaypointIndex].transform.position) <= 0.2f)
            {
                // Wraps to the first point; with three points the order is 0, 1, 2, 0.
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
        anim.Play("Run");
        agent.speed = chaseSpeed;
        agent.SetDestination(_playerTarget.transform.position);
        
    }

    public void GardeWalk()
    {
        vulnerable = false;
        agent.speed = patrolSpeed;
        anim.Play("GardeWalk");
        // The target is flattened to the guard's own height so LookAt turns it only around the
        // vertical axis.
        Vector3 playerPos = new Vector3(_playerTarget.transform.position.x, transform.position.y, _playerTarget.transform.position.z);
        transform.LookAt(playerPos);
        agent.SetDestination(_playerTarget.transform.position);
    }

    public void EnGarde()
    {
        vulnerable = false;
        agent.speed = 0;
        anim.Play("Garde");
        Vector3 playerPos = new Vector3(_playerTarget.transform.position.x, transform.position.y, _playerTarget.transform.position.z);
        transform.LookAt(playerPos);

        // Once the swing starts, Update leaves ATTACK alone, so it plays until FinDattack returns
        // to ENGARDE.
        if (attackTimer >= attackRate)
        {
            eliteState = FSMEliteState.ATTACK;
        }
    }

    public void Attack()
    {        
        agent.speed = 0;
        anim.Play("Attack");
        attackTimer = 0;
    }

    void ActiveDamageTrigger()
    {
        // Opens one hit window: playerToucher is cleared so only contact during this swing counts,
        // the sword trigger is armed, and the guard can be hit until ApplyDamage.
        playerToucher = false;
        damageTrigger.enabled = true;
        vulnerable = true;
    }

    public void ApplyDamage()
    {
        vulnerable = false;
        // Damage lands once per swing, since the flag and trigger are both turned off before the
        // player takes it.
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
        RecalculeAttackTimeRate();
        // A fresh random rate is drawn after each swing, so attacks are not evenly spaced.
        eliteState = FSMEliteState.ENGARDE;
    }


    public void Death()
    {
        anim.Play("Death");
        if (isElite9bis)
        {
            GameObject.Find("FinDeNiveau").GetComponent<FinDeNiveau9Bis>().AddCountToKill();
        }

        if(isLevel10)
        {
            GameObject.FindGameObjectWithTag("GameManager").GetComponent<Level10Manager>().countElite -= 1;
        }
        spawner.spawnInProgress = true;
        agent.speed = 0;
        GetComponent<CapsuleCollider>().enabled = false;
        // Stops the coroutine that is calling this, so the death body runs once; the object is
        // removed ten seconds later.
        StopCoroutine("FSM");
        Destroy(gameObject, 10f);
    }
    
    public override void TakeDamage()
    {
        // sounds must hold at least four clips, because index 3 is played when the guard is not
        // vulnerable.
        if (vulnerable)
        {
            audioComponent.PlayOneShot(sounds[0]);
            audioComponent.volume = UnityEngine.Random.Range(0.8f, 1f);
            audioComponent.pitch = UnityEngine.Random.Range(0.8f, 1f);
            // An alerted guard just loses one point; an unaware one also becomes alerted and calls
            // reinforcements within 12 units.
            if (playerDetected)
            {
                health -= 1;
            }
            else
            {
                int randomCritique = Random.Range(0, 100);
                if (randomCritique >= 100)
                {
                    Debug.Log("coup critique");
                    health = 0;
                }
                else
                {
                    health -= 1;
                    playerDetected = true;
                    CallRenforts();
                }
            }

            // At health 2, two hits bring it to 0, and the next FSM pass runs Death.
            if (health <= 0)
            {
                eliteState = FSMEliteState.DEATH;
            }
        }
        else
        {
            audioComponent.PlayOneShot(sounds[3]);
        }
        
    }

    public void PlaySounds(int soundIndex)
    {
        audioComponent.PlayOneShot(sounds[soundIndex]);
    }

   
}
