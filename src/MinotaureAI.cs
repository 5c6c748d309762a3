/*
 * Controls a caged minotaur that breaks out when a door opens. Update watches _porteGeole.ouvert
 * and, the first time it is true, sets minotaureEnfuite and switches to SORTIE; the flag keeps
 * this from firing again. The FSM coroutine runs one handler per frame: the cage states only set
 * the Animator's Transition parameter and are cycled by EndIdleState and EndActionGrille, while
 * SORTIE walks to pointSortie and then IDLE2 stands facing corpsGregor. The class derives from
 * MonoBehaviour directly and keeps its own agent and Animator fields.
 */
using UnityEngine;
using System.Collections;

public class MinotaureAI : MonoBehaviour
{
    public enum FSMState
    {
        IDLEGRILLE,          //0
        ACTIONGRILLE1,          //1
        ACTIONGRILLE2,          //2
        SORTIE,           //3
        SORTIEFINAL,                 //4
        IDLE,
        IDLE2
    }

    public FSMState state;
    private AudioSource audioComponent;
    public AudioClip[] sounds;

    public InteractionPorteOuverture _porteGeole;

    private UnityEngine.AI.NavMeshAgent agent;
    public GameObject pointSortie;
    public GameObject pointSortieFinal;
    private Animator anim;
    private bool isAlive;

    public float patrolSpeed;
    /// <summary>
    /// If this is already true when the scene starts, the door check in Update never fires.
    /// </summary>
    public bool minotaureEnfuite;

    public GameObject corpsGregor;

    void Awake()
    {
        agent = gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>();           //recuperation de l'instance NavMeshAgent
        anim = GetComponent<Animator>();
        audioComponent = GetComponent<AudioSource>();
    }

    private void Start()
    {
        isAlive = true;

                   

        state = FSMState.IDLEGRILLE;
        StartCoroutine("FSM");                   //Lancement du FSM
    }

    private void Update()
    {
        // Example: the door opens on some frame, and that frame switches to SORTIE; every later
        // frame skips this branch because the flag is now set.
        if(!minotaureEnfuite == true && _porteGeole.ouvert == true)
        {
            minotaureEnfuite = true;
            state = FSMState.SORTIE;
        }
    }

    //moteur FSM
    public IEnumerator FSM()
    {
        while (isAlive)
        {
            switch (state)
            {
                case FSMState.IDLEGRILLE:
                    IdleGrille();
                    break;

                case FSMState.ACTIONGRILLE1:
                    ActionGrille1();
                    break;

                case FSMState.ACTIONGRILLE2:
                    ActionGrille2();
                    break;
				
                case FSMState.SORTIE:
                    Sortie();
                    break;

                case FSMState.SORTIEFINAL:
                    SortieFinal();
                    break;
                
                case FSMState.IDLE:
                    Idle();
                    break;

                case FSMState.IDLE2:
                    Idle2();
                    break;
            }

            yield return null;
        }
    }

    public void IdleGrille()
    {
        // The three cage states set Transition to 0, 1 and 2 respectively and re-apply the value
        // every frame.
        anim.SetInteger("Transition", 0);
    }

    public void ActionGrille1()
    {
        anim.SetInteger("Transition", 1);
    }

    public void ActionGrille2()
    {
        anim.SetInteger("Transition", 2);
    }

    public void Idle2()
    {
        // Stops the agent and, each frame, turns to face corpsGregor at the minotaur's own height.
        agent.speed = 0;
        anim.Play("Idle2");

        Vector3 target = new Vector3(corpsGregor.transform.position.x, this.transform.position.y, corpsGregor.transform.position.z);
        transform.LookAt(target);
    }

    public void Sortie()
    {
        // SORTIE does not set agent.speed, so it moves at whatever speed is current: 7 after
        // EndIdle, or 0 after Idle.
        agent.SetDestination(pointSortie.transform.position);
        anim.SetInteger("Transition", 3);

        // Arrival is read from the agent's path, so a stop slightly off or at another height
        // still counts.
        if (!agent.pathPending && agent.remainingDistance <= agent.stoppingDistance + 0.1f)
        {
            state = FSMState.IDLE2;
        }
    }

    public void SortieFinal()
    {
        // Nothing in this class enters SORTIEFINAL; state is public and must be set from
        // elsewhere.
        agent.speed = 7;
        agent.SetDestination(pointSortieFinal.transform.position);
        anim.SetInteger("Transition", 3);
    }

    public void Idle()
    {
        anim.SetInteger("Transition", 0);
        agent.speed = 0;
    }

    public void EndIdle()
    {
        // Restores a running speed before SORTIE, since the Idle handler leaves the agent at 0.
        agent.speed = 7;
        state = FSMState.SORTIE;
    }

    public void EndIdleState()
    {
        // Values 0 to 99; 0 to 50 (51 values) choose ACTIONGRILLE1, and 51 to 99 (49 values)
        // choose ACTIONGRILLE2.
        int random = Random.Range(0, 100);

        if (random <= 50)
        {
            state = FSMState.ACTIONGRILLE1;
        }
        else
        {
            state = FSMState.ACTIONGRILLE2;
        }
    }

    public void EndActionGrille()
    {
        // Returns to the resting cage state, where EndIdleState can pick the next action.
        state = FSMState.IDLEGRILLE;
    }

    public void PlaySounds(int soundIndex)
    {
        audioComponent.PlayOneShot(sounds[soundIndex]);
    }


}
