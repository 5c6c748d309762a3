/*
 * Drives the guard with a two-state machine that the FSM coroutine steps once per frame. PATROL
 * walks the NavMeshAgent toward the current entry of wayPointsPatrol, and arriving switches to
 * IDLE, which only sets the Animator's Transition parameter. IDLE is left only through EndIdle,
 * which returns to PATROL and advances to the next waypoint, wrapping to the first.
 */
using UnityEngine;

/// <summary>
/// Jail guard that walks its waypoints and plays one of two idle animations at each stop.
/// </summary>
public class GuardeGoeleAI : EnemyClasse
{
  


    public enum FSMState
    {
        PATROL,          //0
        IDLE
    }

    public FSMState state;
    private AudioSource audioComponent;
    public AudioClip footStepConcret;

    private int curentWaypointIndex;        
    private bool isAlive;


    void Awake()
    {
        agent = gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>();           
        anim = GetComponent<Animator>();
        audioComponent = GetComponent<AudioSource>();
    }

    private void Start()
    {
		// Reads LocalizationManager.instance, so that singleton must already be set when Start
		// runs.
		enemyName = LocalizationManager.instance.GetLocalizedValue(keyName);
        isAlive = true;
        state = FSMState.PATROL;
        StartCoroutine("FSM");                   
    }

    private void Update()
    {
    }

    //moteur FSM
    public System.Collections.IEnumerator FSM()       
    {
        while (isAlive)
        {
            switch (state)
            {
                case FSMState.PATROL:
                    Patrol();
                    break;

                case FSMState.IDLE:
                    Idle(false);
                    break;
            }
        
            yield return null;
        }
    }

    public void Patrol()
    {
        if (isAlive == true)
        {
            // Transition 0 is the value held while walking; IDLE sets 1 or 2.
            anim.SetInteger("Transition",0);

            agent.speed = patrolSpeed;

            // At 0.1 or more the agent is re-targeted at the waypoint; below 0.1 the else test
            // (0.2 or less) always holds, so arrival means being within 0.1.
            if (Vector3.Distance(transform.position, wayPointsPatrol[curentWaypointIndex].transform.position) >= 0.1)
            {
                agent.SetDestination(wayPointsPatrol[curentWaypointIndex].transform.position);
            }
            else if(Vector3.Distance(transform.position, wayPointsPatrol[curentWaypointIndex].transform.position) <= 0.2)
            {
                state = FSMState.IDLE;
            }
        }
    }

    /// <summary>
    /// Called every frame from the FSM with endIdle false. Random.Range(0, 100) gives 0 to 99:
    /// values 0 to 49 pick Transition 1 and 50 to 99 pick 2, an even split that is rolled again
    /// each frame while IDLE lasts.
    /// </summary>
    public void Idle(bool endIdle)
    {
        int random = Random.Range(0, 100);

        if (random <= 49)
        {
            anim.SetInteger("Transition", 1);
        }
        else
        {
            anim.SetInteger("Transition", 2);
        }
    }

    /// <summary>
    /// Example with three waypoints: index 2 becomes 3, which is not below Count, so it wraps to 0.
    /// </summary>
    public void EndIdle()
    {
        state = FSMState.PATROL;

        curentWaypointIndex++;
        if (curentWaypointIndex >= wayPointsPatrol.Count)
        {
            curentWaypointIndex = 0;
        }
    }

    public void FootStep()
    {
        audioComponent.PlayOneShot(footStepConcret);
    }

    
    
}
