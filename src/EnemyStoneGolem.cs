/*
 * Runs a stone golem enemy as a per-frame state machine: the FSM coroutine calls one handler for
 * golemState each frame until isAlive goes false. The handlers play an Animator state, steer the
 * NavMeshAgent relative to _playerTarget and move golemState on by distance and by two timers that
 * Update advances. Other changes come through public methods such as FinDattack, StartTurn and the
 * trigger toggles. A hit on the player lands in two steps: PlayerDamage sets playerToucher, then
 * ApplyDamage consumes it, shuts both hand triggers and damages the player. When TakeDamage brings
 * health to zero the next frame runs DEATH, which replaces the golem with its pieces prefab.
 */
using UnityEngine;

public class EnemyStoneGolem : EnemyClasse
{
	public enum FSMGolemState
    {
        IDLE,          
        EVEIL,
		CHASE,
        GUARDE,
        ATTACKSIMPLE,
        ATTACK,          
        TURN,
        DEATH,
    }

    /// <summary>
    /// Public and read by the FSM loop every frame; a write from a handler or a public method takes
    /// effect on the next frame.
    /// </summary>
    public FSMGolemState golemState;
    public AudioClip deathSound;
    private AudioSource audioComponent;
    /// <summary>
    /// Index 0 is played on every hit taken and index 3 by ActiveImpactPS, so the array needs at
    /// least four clips once impacts happen; PlaySounds uses whatever index it is given.
    /// </summary>
    public AudioClip[] sounds;

    private int curentWaypointIndex;         //Waypoints actuel
    private bool isAlive;
    private float attackTimer;
    /// <summary>
    /// Seconds since the last StartTurn; Turn will not start an attack until this passes 5.
    /// </summary>
    private float turnTimer;

    public PlayerStats _playerTarget;       //joueur 

    public BoxCollider damageTriggerDroit;
    public BoxCollider damageTriggerGauche;

    public GameObject golemMorceauxPrefab;
    public GameObject impactPS;

    public DamageGemmeGolem _gemme;




    void Awake()
    {
        audioComponent = GetComponent<AudioSource>();

        agent = gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>();           //recuperation de l'instance NavMeshAgent
        anim = GetComponent<Animator>();
    }

    private void Start()
    {
        isAlive = true;
        golemState = FSMGolemState.IDLE;         
        StartCoroutine("FSM");                   //Lancement du FSM
    }

    private void Update()
    {
        // FinDattack resets attackTimer, so attackRate is the minimum number of seconds between
        // attacks.
        attackTimer += Time.deltaTime;
        // Both timers grow every frame in every state; each only matters relative to the point
        // where it was last reset.
        turnTimer += Time.deltaTime;
    }

    //moteur FSM
    public System.Collections.IEnumerator FSM()
    {
        // Death clears isAlive, so the loop ends after that frame.
        while (isAlive)
        {
            switch (golemState)
            {
                case FSMGolemState.IDLE:
                    Idle();
                    break;

				case FSMGolemState.EVEIL:
                    Eveil();
                    break;

				case FSMGolemState.CHASE:						//Chercher le joueur
                    Chase();
                    break;

                case FSMGolemState.GUARDE:						//Garde à distance
                    Guarde();
                    break;

				case FSMGolemState.ATTACKSIMPLE:
                    AttackSimple();
                    break;

                case FSMGolemState.ATTACK:
                    Attack();
                    break;

                case FSMGolemState.TURN:
                    Turn();
                    break;
					
                case FSMGolemState.DEATH:
                    Death();
                    break;
            }
        
            // One handler per frame: a handler runs again every frame while the state is
            // unchanged, so it re-applies its animation and agent speed each time.
            yield return null;
        }
    }

	/// <summary>
	/// Keeps the base behaviour and also raises the flag that lets ApplyDamage hurt the player.
	/// </summary>
	public override void PlayerDamage(){
		base.PlayerDamage();
		playerToucher = true;
	}


    /// <summary>
    /// No handler in this class leaves IDLE or EVEIL; golemState is public and must be set from
    /// elsewhere.
    /// </summary>
    public void Idle()
    {
        if (isAlive == true)
        {
            anim.Play("Idle");
        }
    }

    public void Eveil()
    {
        anim.Play("Eveil");

    }


    public void Chase()
    {
        anim.Play("Run");
        agent.speed = chaseSpeed;
       agent.SetDestination(_playerTarget.transform.position);      //a chaque frame le script nous donne la position actuel de la cible

       // At 2.5 or more the golem keeps chasing; below 2.5 the else branch's under-3 test always
       // holds, so at 2.4, for example, it switches to GUARDE.
       if(Vector3.Distance(transform.position, _playerTarget.transform.position) >= 2.5f)
       {
		   agent.SetDestination(_playerTarget.transform.position);
       }
       else if(Vector3.Distance(transform.position, _playerTarget.transform.position) <3f)
       {
           golemState = FSMGolemState.GUARDE;
       }
       
    }


    public void Guarde()
    {
        anim.Play("Guarde");
        // Speed 0 holds the golem in place while it keeps turning to face the player.
        agent.speed = 0;

        Vector3 target = new Vector3(_playerTarget.transform.position.x, this.transform.position.y, _playerTarget.transform.position.z);   //target est la position du joueur sur l'axe x et z seulement
        transform.LookAt(target);																										//le personnage va se tourner vers target


        // Example: with attackRate 3 and FinDattack called 2 seconds ago, the golem guards for one
        // more second before ATTACKSIMPLE.
        if(attackTimer >= attackRate)
        {
            golemState = FSMGolemState.ATTACKSIMPLE;
        }
    }

    /// <summary>
    /// Resets the turn timer, enters TURN, opens both hand triggers (which also clears
    /// playerToucher) and hides the impact effect.
    /// </summary>
    public void StartTurn()
    {
        turnTimer = 0;
        golemState = FSMGolemState.TURN;

        ActiveDamageTrigger();
        impactPS.SetActive(false);
    }

    //Active la damagetrigger par l'animator
    public void ActiveDamageTrigger()
    {
		playerToucher = false;
		damageTriggerDroit.enabled = true;
        damageTriggerGauche.enabled = true;
    }

    /// <summary>
    /// Opens only the right-hand trigger, for the single-hand attack.
    /// </summary>
    public void ActiveDamageSimpleTrigger()
    {
		playerToucher = false;
		damageTriggerDroit.enabled = true;
        damageTriggerGauche.enabled = false;
    }

    public void DesactiveDamageTrigger()
    {
        playerToucher = false;
        damageTriggerDroit.enabled = false;
        damageTriggerGauche.enabled = false;
    }

    /// <summary>
    /// At most one hit per trigger window: DesactiveDamageTrigger clears playerToucher, so a second
    /// call does nothing until a trigger is reopened and PlayerDamage runs again.
    /// </summary>
    public void ApplyDamage()
    {
        if (playerToucher)
        {
            DesactiveDamageTrigger();
            _playerTarget.TakeDamage();
        }
    }

    /// <summary>
    /// Re-faces the player every frame while the clip plays; the state is left only through
    /// FinDattack.
    /// </summary>
    public void AttackSimple()
    {
        Vector3 target = new Vector3(_playerTarget.transform.position.x, this.transform.position.y, _playerTarget.transform.position.z);   //target est la position du joueur sur l'axe x et z seulement
        transform.LookAt(target);																										//le personnage va se tourner vers target

        anim.Play("AttackSimple");																										
        agent.speed = 0;

    }

    public void Attack()
    {
        // The destination still follows the player, but speed 0 keeps the agent from moving.
        anim.Play("Attack1");
        agent.speed = 0;

        agent.SetDestination(_playerTarget.transform.position);
    }

	//animator
    public void ActiveGemmeVulnerable()
	{
		_gemme.vulnerable = true;
	}

    public void ActiveImpactPS()
    {
        impactPS.SetActive(true);
        audioComponent.PlayOneShot(sounds[3]);
    }

    /// <summary>
    /// Closes the gem's vulnerable window and restarts the attack interval that Guarde checks.
    /// </summary>
    public void FinDattack()
    {
        _gemme.vulnerable = false;
        attackTimer = 0;

        // The integer overload of Random.Range excludes its upper bound, so this yields 0 or 1
        // with equal chance: CHASE or StartTurn.
        int random = Random.Range(0, 2);


        if(random == 0)
        {
            golemState = FSMGolemState.CHASE;
        }

        if(random == 1)
        {
            StartTurn();
        }

        

    }

    void Turn()
    {
        anim.Play("Turn");
        // The turn phase follows the player at patrol speed rather than chase speed.
        agent.speed = patrolSpeed;

        agent.SetDestination(_playerTarget.transform.position); 

        // Within 2.5 the golem stops but stays in TURN until one of the checks below fires.
        if (Vector3.Distance(transform.position, _playerTarget.transform.position) <= 2.5f)
        {
            agent.speed = 0;
        }

        // Example: at 2.8 with turnTimer 6 the golem faces the player and attacks; at 2.8 with
        // turnTimer 4 it waits; at 12 it goes back to CHASE; between 3 and 10 it stays in TURN.
        if (Vector3.Distance(transform.position, _playerTarget.transform.position) <= 3f && turnTimer > 5)
        {
            Vector3 target = new Vector3(_playerTarget.transform.position.x, this.transform.position.y, _playerTarget.transform.position.z);   
            transform.LookAt(target);                                                                                                                 

            golemState = FSMGolemState.ATTACK;
        }

        else if(Vector3.Distance(transform.position, _playerTarget.transform.position) >= 10f)
        {
            golemState = FSMGolemState.CHASE;
        }

    }


    public void Death()
    {
        // PlayClipAtPoint plays from its own temporary object, so the death sound is not cut off
        // by deactivating this one.
        AudioSource.PlayClipAtPoint(deathSound, transform.position);

		// Deactivating the object also stops coroutines running on it, so the FSM does not run
		// again.
		gameObject.SetActive(false);
        isAlive = false;

        // The pieces prefab is spawned at the golem's position with no rotation.
        Instantiate(golemMorceauxPrefab, gameObject.transform.position, Quaternion.identity);
    }

    /// <summary>
    /// Each call costs exactly one health; from health 1 the golem reaches 0 and the FSM runs DEATH
    /// on the next frame.
    /// </summary>
    public override void TakeDamage()
    {
        audioComponent.PlayOneShot(sounds[0]);
        // Volume and pitch are randomised between 0.8 and 1, after the hit clip has been started.
        audioComponent.volume = Random.Range(0.8f, 1f);
        audioComponent.pitch = Random.Range(0.8f, 1f);

        health--;
        if (health <= 0)
        {
            golemState = FSMGolemState.DEATH;
        }
        else
        {
			
        }
    }

    public void PlaySounds(int soundIndex)
    {
        // soundIndex must be a valid index into sounds.
        audioComponent.PlayOneShot(sounds[soundIndex]);
    }


}
