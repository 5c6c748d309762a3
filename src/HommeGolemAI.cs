/*
 * Runs a melee golem enemy as a state machine that the FSM coroutine steps once per frame for
 * hommeGolemState. No handler here leaves IDLE; CHASE walks to _playerTarget, and GARDE holds and
 * faces it within 2.2. In GARDE, once attackTimer (grown by Update) reaches attackRate,
 * ChoiceAttack picks ATTACK1 or ATTACK2, and FinDattack returns to GARDE. A hit on the player
 * needs PlayerDamage to set playerToucher before ApplyDamage consumes it. TakeDamage counts health
 * down, and DEATH stops the machine and removes the object after ten seconds.
 */
using UnityEngine;
using UnityEngine.AI;

public class HommeGolemAI : EnemyClasse
{
    public enum FSMHommeGolemState
    {
        IDLE,          
        CHASE,
        ATTACK1,          
        ATTACK2,        
        GARDE,
        DEATH,
    }

    public FSMHommeGolemState hommeGolemState;          
    private AudioSource audioComponent;
    public AudioClip[] sounds;


	[Header("VARIABLE MAGE")]
    private int curentWaypointIndex;        
    private bool isAlive;
    /// <summary>
    /// Reset by ChoiceAttack when an attack is chosen, so the time spent attacking counts toward
    /// the next interval.
    /// </summary>
    public float attackTimer;
    private float turnTimer;

    public PlayerStats _playerTarget;
    public bool playerDetected;
    public float viewDistance;

    public BoxCollider damageTriggerDroit;
    /// <summary>
    /// Applied once in Start as the Animator's playback multiplier; for example, 0.5 plays every
    /// clip at half speed.
    /// </summary>
    public float animatorSpeed;

    /// <summary>
    /// When true, the attacks keep their current facing instead of turning toward the player.
    /// </summary>
    public bool idleStatic;

    void Awake()
    {
        audioComponent = GetComponent<AudioSource>();

        agent = gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>();           
        anim = GetComponent<Animator>();
    }

    private void Start()
    {
        isAlive = true;
        hommeGolemState = FSMHommeGolemState.IDLE;         
        StartCoroutine("FSM"); 
		
		anim.speed = animatorSpeed;
    }

    private void Update()
    {
        attackTimer += Time.deltaTime;
    }

    //moteur FSM
    public System.Collections.IEnumerator FSM()       
    {
        while (isAlive)
        {
            switch (hommeGolemState)
            {
                case FSMHommeGolemState.IDLE:
                    Idle();
                    break;

                case FSMHommeGolemState.CHASE:						
                    Chase();
                    break;
				
                case FSMHommeGolemState.ATTACK1:
                    Attack1();
                    break;
					
                case FSMHommeGolemState.ATTACK2:
                    Attack2();
                    break;

                case FSMHommeGolemState.GARDE:
                    Garde();
                    break;

                case FSMHommeGolemState.DEATH:
                    Death();
                    break;
            }
        
            yield return null;
        }
    }
	
	public override void PlayerDamage(){
		base.PlayerDamage();
		playerToucher = true;
	}

    /// <summary>
    /// Opens the right-hand trigger and clears the flag, so only contact from this point counts.
    /// </summary>
    void ActiveDamageTrigger()
    {
        playerToucher = false;
        damageTriggerDroit.enabled = true;
    }

    /// <summary>
    /// Consumes the flag and closes the trigger in one step, so one attack window damages the
    /// player at most once.
    /// </summary>
    public void ApplyDamage()
    {
        if (playerToucher)
        {
            playerToucher = false;
            damageTriggerDroit.enabled = false;
            _playerTarget.TakeDamage();
        }
    }


    public void Idle()
    {
        if (isAlive == true)
        {
            anim.Play("Idle");
            agent.speed = 0;
        }
    }

	
	
    public void Chase()
    {
        if (isAlive == true)
        {
            anim.Play("Walk");
            agent.speed = chaseSpeed;
            agent.SetDestination(_playerTarget.transform.position);

            // Below 2.2 the golem stops and guards; Garde sends it back at 2.2 or more, so the two
            // states share one threshold.
            if(Vector3.Distance(transform.position, _playerTarget.transform.position) < 2.2f)
            {
                hommeGolemState = FSMHommeGolemState.GARDE;
            }
        }
    }

    void Garde()
    {
        anim.Play("Garde");
        agent.speed = 0;

        Vector3 target = new Vector3(_playerTarget.transform.position.x, this.transform.position.y, _playerTarget.transform.position.z);   //target est la position du joueur sur l'axe x et z seulement
        transform.LookAt(target);
        
        // Example: at 2.1 the golem keeps guarding, while at 2.2 it returns to CHASE.
        if (Vector3.Distance(transform.position, _playerTarget.transform.position) >= 2.2f)
        {
            hommeGolemState = FSMHommeGolemState.CHASE;
        }
		
        // This check runs after the distance check, so when both fire the attack choice overwrites
        // CHASE and the golem attacks.
        if(attackTimer >= attackRate)
        {
            ChoiceAttack();
        }      
    }

    void ChoiceAttack()
    {
        // Values 0 to 99; 0 to 50 is 51 values for ATTACK1, and 51 to 99 is 49 values for ATTACK2.
        int random = Random.Range(0, 100);

        if (random <= 50)
        {
            hommeGolemState = FSMHommeGolemState.ATTACK1;
        }
        else
        {
            hommeGolemState = FSMHommeGolemState.ATTACK2;
        }
        attackTimer = 0;
    }

    public void Attack1()
    {	
        anim.Play("Attack1");																										
        agent.speed = 0;

        // The facing is refreshed every frame of the attack unless idleStatic is set.
        if (!idleStatic)
        {
            Vector3 target = new Vector3(_playerTarget.transform.position.x, this.transform.position.y, _playerTarget.transform.position.z);   //target est la position du joueur sur l'axe x et z seulement
            transform.LookAt(target);
        }
    }

    void Attack2()
    {
        anim.Play("Attack2");
        agent.speed = 0;

        if (!idleStatic)
        {
            Vector3 target = new Vector3(_playerTarget.transform.position.x, this.transform.position.y, _playerTarget.transform.position.z);   //target est la position du joueur sur l'axe x et z seulement
            transform.LookAt(target);
        }
    }

    public void FinDattack()
    {
        // Hands control back to GARDE, where distance and the timer decide what comes next.
        hommeGolemState = FSMHommeGolemState.GARDE;

    }

    public void Death()
    {
        // Both the hand trigger and the body collider are turned off, so the golem neither deals
        // nor receives further contact.
        damageTriggerDroit.enabled = false;
        GetComponent<CapsuleCollider>().enabled = false;
        anim.Play("Death"); 
        

        // The FSM was started by name, so stopping it by the same name ends the loop; clearing
        // isAlive would also end it.
        StopCoroutine("FSM");
        isAlive = false;

        // The ten-second delay leaves time for the Death clip to play before the object is
        // removed.
        Destroy(gameObject, 10);


    }

    /// <summary>
    /// Each hit costs one health, plays clip 0 and randomises volume and pitch between 0.8 and 1;
    /// at zero or below the next frame runs DEATH.
    /// </summary>
    public override void TakeDamage()
    {
        audioComponent.PlayOneShot(sounds[0]);
        audioComponent.volume = Random.Range(0.8f, 1f);
        audioComponent.pitch = Random.Range(0.8f, 1f);

        health--;
        if (health <= 0)
        {
            hommeGolemState = FSMHommeGolemState.DEATH;
        }
        else
        {

        }
        
    }

    public void PlaySounds(int soundIndex)
    {
        audioComponent.PlayOneShot(sounds[soundIndex]);
    }
}
