/*
 * Runs a boss enemy whose FSM coroutine calls one handler per frame for octarionState. IDLE and
 * the two intro states only play clips. PATROL walks to wayPointPhase2 and drops back to IDLE,
 * while CHASE runs between wayPointsPatrol entries until attackTimer, grown by Update, reaches
 * attackRate. A random attackType then makes ATTACK close in on _playerTarget for a leap or a
 * combo, and FinDattack resets the timer and returns to CHASE toward the next waypoint. Hits on
 * the player go through PlayerDamage and ApplyDamage; at zero health DEATH notifies _level5Manager
 * and stops the machine.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;
using System.Collections.Generic;

public class OctarionAI : EnemyClasse
{
	
    public enum FSMOctarionState
    {
        IDLE,          
	    INTRO1,			
		INTRO2,			
		PATROL,   
		CHASE,            
        ATTACK,
        ATTACKCOMBO,
        ATTACKSAUTER,
        DEATH,
    }

    public FSMOctarionState octarionState;          
    /// <summary>
    /// Public, but Start overwrites it with the object's own AudioSource.
    /// </summary>
    public AudioSource audioComponent;
    public AudioClip[] sounds;             



    /// <summary>
    /// Advanced both by Chase on arrival at a waypoint and by FinDattack after each attack.
    /// </summary>
    public int curentWaypointIndex;         //Waypoints actuel
    private bool isAlive;
    public float attackTimer;

    public PlayerStats _playerTarget;

    public BoxCollider damageTriggerDroit;
    public BoxCollider damageTriggerGauche;
    public GameObject wayPointPhase2;


    /// <summary>
    /// Set to 0 for the leap or 1 for the combo when CHASE starts an attack.
    /// </summary>
    public int attackType;

	public Level5Manager _level5Manager;

    /// <summary>
    /// Components are fetched here rather than in Awake, and both hand triggers start closed so
    /// nothing can hit before an attack opens them.
    /// </summary>
    private void Start()
    {
        audioComponent = GetComponent<AudioSource>();
        agent = gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>();           //recuperation de l'instance NavMeshAgent
        anim = GetComponent<Animator>();

        damageTriggerDroit.enabled = false;
        damageTriggerGauche.enabled = false;

        isAlive = true;
        octarionState = FSMOctarionState.IDLE;
        StartCoroutine("FSM");                   //Lancement du FSM
    }

    private void Update()
    {
        attackTimer += Time.deltaTime;
    }

    //moteur FSM
    public IEnumerator FSM()
    {
        while (isAlive)
        {
            switch (octarionState)
            {
                case FSMOctarionState.IDLE:
                    Idle();
                    break;

                case FSMOctarionState.INTRO1:
					Intro1();
					break;

				case FSMOctarionState.INTRO2:
					Intro2();
					break;
				
                case FSMOctarionState.PATROL:
                    Patrol();
                    break;
                case FSMOctarionState.CHASE:						//Chercher le joueur
                    Chase();
                    break;

                case FSMOctarionState.ATTACK:
                    Attack();
                    break;
				
				case FSMOctarionState.ATTACKCOMBO:
                    AttackCombo();
                    break;

                case FSMOctarionState.ATTACKSAUTER:
                    AttackSauter();
                    break;

                case FSMOctarionState.DEATH:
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

    public void Idle()
    {
        anim.Play("Idle");
        // Stops the agent; IDLE is re-entered whenever PATROL reaches wayPointPhase2.
        agent.speed = 0;

    }

	public void Intro1(){
		anim.Play("Intro1");
	}
	
	public void Intro2(){
        Vector3 target = new Vector3(_playerTarget.transform.position.x, this.transform.position.y, _playerTarget.transform.position.z);   //target est la position du joueur sur l'axe x et z seulement
        transform.LookAt(target);																										//le personnage va se tourner vers target
		anim.Play("Intro2");
	}




    public void Patrol()
    {
        anim.Play("Walk");
        agent.speed = patrolSpeed;
        agent.SetDestination(wayPointPhase2.transform.position);      //a chaque frame le script nous donne la position actuel de la cible
        agent.stoppingDistance = 0.2f;

        // remainingDistance is read once the path is computed, so IDLE waits for the walk.
        if (!agent.pathPending && agent.remainingDistance <= agent.stoppingDistance)
        {
            octarionState = FSMOctarionState.IDLE;
        }
    }

    public void Chase()
    {
        anim.Play("Run");
        agent.speed = chaseSpeed;
        // Running uses a 0.5 stopping distance; Patrol and Attack each set their own value.
        agent.stoppingDistance = 0.5f;


        // The agent stops at its stopping distance, so the index moves on within 0.1 past it; it
        // wraps to 0 after the last waypoint.
        if (Vector3.Distance(transform.position, wayPointsPatrol[curentWaypointIndex].transform.position) >= agent.stoppingDistance + 0.1f)
        {
            agent.SetDestination(wayPointsPatrol[curentWaypointIndex].transform.position);
        }
        else if (Vector3.Distance(transform.position, wayPointsPatrol[curentWaypointIndex].transform.position) <= agent.stoppingDistance + 0.2f)
        {
            curentWaypointIndex++;
            if (curentWaypointIndex >= wayPointsPatrol.Count)
            {
                curentWaypointIndex = 0;
            }
        }


        // The timer is not reset here; it keeps running through the approach and is reset only by
        // FinDattack.
        if(attackTimer >= attackRate)
        {
            // The integer overload excludes its upper bound, so attackType is 0 or 1 with equal
            // chance.
            attackType = Random.Range(0, 2);
            octarionState = FSMOctarionState.ATTACK;
        }
       
    }

    public void Attack()
    {
        // The leap stops at 2 and starts under 4; the combo stops at 1.5, inside the 2 it needs.
        if(attackType == 0)
        {
            anim.Play("Run");
            agent.stoppingDistance = 2;
            agent.SetDestination(_playerTarget.gameObject.transform.position);

            // Example: at distance 5 the boss keeps running toward the player; at 3.5 it switches
            // to the leap.
            if (Vector3.Distance(transform.position, _playerTarget.transform.position) >= 4f)
            {
                agent.SetDestination(_playerTarget.transform.position);
            }
            else if (Vector3.Distance(transform.position, _playerTarget.transform.position) < 4f)
            {
                octarionState = FSMOctarionState.ATTACKSAUTER;
            }
        }
        if(attackType == 1)
        {
            anim.Play("Run");
            agent.stoppingDistance = 1.5f;
            agent.SetDestination(_playerTarget.gameObject.transform.position);

            // Example: at 2.5 the boss keeps closing in; at 1.8 it switches to the combo.
            if (Vector3.Distance(transform.position, _playerTarget.transform.position) >= 2f)
            {
                agent.SetDestination(_playerTarget.transform.position);
            }
            else if (Vector3.Distance(transform.position, _playerTarget.transform.position) < 2f)
            {
                octarionState = FSMOctarionState.ATTACKCOMBO;
            }

          
        }
    }

    void AttackCombo()
    {
        // The combo stops the agent; the leap below leaves the speed that Chase set.
        agent.speed = 0;
        
        anim.Play("AttackCombo");
    }

    void AttackSauter()
    {
        anim.Play("AttackSaut");
    }

    //Active la damagetrigger par l'animator
    public void ActiveDamageTriggerDroit()
    {
		// Each hand trigger is opened separately and clears the flag, so only contact made after
		// opening counts.
		playerToucher = false;
		damageTriggerDroit.enabled = true;
    }

    public void ActiveDamageTriggerGauche()
    {
		playerToucher = false;
		damageTriggerGauche.enabled = true;
    }

    public void ApplyDamage()
    {
		// Closes both triggers and clears the flag on the first hit, so one window damages the
		// player at most once.
		if(playerToucher == true)
		{
			damageTriggerDroit.enabled = false;
            damageTriggerGauche.enabled = false;
            playerToucher = false;
			_playerTarget.TakeDamage();
		}
    }

    public void FinDattack()
    {
        // Restarts the attack interval and also advances the waypoint; example with four
        // waypoints: index 3 becomes 4 and wraps to 0.
        attackTimer = 0;
        octarionState = FSMOctarionState.CHASE;


        curentWaypointIndex++;
        if (curentWaypointIndex >= wayPointsPatrol.Count)
        {
            curentWaypointIndex = 0;
        }
    }

    public void Death()
    {
        // The level manager is told the phase has ended before the death animation and shutdown
        // steps.
        _level5Manager.Phase2Terminer();

        anim.Play("Death");

        agent.speed = 0;
        GetComponent<CapsuleCollider>().enabled = false;
        // The coroutine was started by name and is stopped by the same name; isAlive is left true,
        // so stopping the coroutine is what ends the loop.
        StopCoroutine("FSM");
    }

    public override void TakeDamage()
    {
        audioComponent.PlayOneShot(sounds[0]);
        audioComponent.volume = Random.Range(0.8f, 1f);
        audioComponent.pitch = Random.Range(0.8f, 1f);

        health--;
        // Logs the remaining health after every hit.
        Debug.Log(health);
        if(health <= 0)
        {
            octarionState = FSMOctarionState.DEATH;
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
