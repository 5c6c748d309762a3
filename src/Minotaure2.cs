/*
 * Scripts a one-way sequence for a minotaur, with the FSM coroutine running one handler per frame.
 * It first runs the NavMeshAgent to wayPointRegard and pauses there with Transition 1. After
 * FinRegard is called, it walks to wayPointLevier, faces levier and sets Transition 2. MonteCharge
 * and LevierRotation play named animations on the lift and lever objects, and the sound methods
 * play clips on the minotaur's own AudioSource; none of these public methods is called within the
 * class. Nothing here enters MORT or IDLE.
 */
using UnityEngine;
using System.Collections;

public class Minotaure2 : EnemyClasse
{
    public enum FSMState
    {
        DEPART,          
        REGARD,          
        VERSLEVIER,    
        LEVIERACTIVATION,
        MORT,
        IDLE
    }

    public FSMState state;
    private AudioSource audioComponent;
    public AudioClip monteChargeSound;
    public AudioClip footStepConcret;
    public AudioClip breath;
    public AudioClip grogne;

    public GameObject wayPointRegard;
    public GameObject wayPointLevier;
    public GameObject levier;
    public GameObject monteCharge;
    public AudioSource monteChargeAudio;

    private bool isAlive;
    private float timer;

    public int actionIndex;
    public int timeRate = 3;


    void Awake()
    {
        agent = gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>();           //recuperation de l'instance NavMeshAgent
        anim = GetComponent<Animator>();
        audioComponent = GetComponent<AudioSource>();
    }

    private void Start()
    {      
        isAlive = true;
        state = FSMState.DEPART;
        StartCoroutine("FSM");                   //Lancement du FSM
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
                case FSMState.DEPART:
                    Depart();
                    break;

                case FSMState.REGARD:
                    Regard();
                    break;

                case FSMState.VERSLEVIER:
                    VersLevier();
                    break;
                
                case FSMState.LEVIERACTIVATION:
                    LevierActivation();
                    break;

                case FSMState.MORT:
                    break;

                case FSMState.IDLE:
                    Idle();
                    break;
            }
        
            yield return null;
        }
    }


    void Depart()
    {
        anim.Play("RunCycle");
        agent.speed = chaseSpeed;
        // Arrival for the first leg is within 0.1 of wayPointRegard.
        agent.stoppingDistance = 0.1f;

        agent.SetDestination(wayPointRegard.transform.position);

        // While pathPending is true, remainingDistance does not yet reflect the new destination,
        // so the check waits for the path before treating a short distance as arrival.
        if (!agent.pathPending && agent.remainingDistance <= agent.stoppingDistance)
        {
            state = FSMState.REGARD;
        }
    }

    void Regard()
    {
        // Holds the minotaur still with Transition 1 every frame until FinRegard is called.
        anim.SetInteger("Transition",1);
        agent.speed = 0;
    }

    public void FinRegard()
    {
        state = FSMState.VERSLEVIER;
        // Resets Transition immediately, so the look animation is not re-selected before
        // VersLevier runs.
        anim.SetInteger("Transition", 0);
    }

    void VersLevier()
    {
        anim.SetInteger("Transition", 0);
        agent.speed = chaseSpeed;
        // A tighter 0.01 stopping distance brings the minotaur right onto the lever point before
        // it turns.
        agent.stoppingDistance = 0.01f;

        agent.SetDestination(wayPointLevier.transform.position);

        if (!agent.pathPending && agent.remainingDistance <= agent.stoppingDistance)
        {
            // Uses the minotaur's own height, so facing the lever turns it only around the
            // vertical axis.
            Vector3 target = new Vector3(levier.transform.position.x, this.transform.position.y, levier.transform.position.z);    
            transform.LookAt(target);																										
            state = FSMState.LEVIERACTIVATION;
        }
    }

    void LevierActivation()
    {
        // Sets Transition 2 every frame; no handler in this class leaves this state.
        anim.SetInteger("Transition", 2);
        agent.speed = 0;

    }

    public void MonteCharge()
    {
         monteCharge.GetComponent<Animator>().Play("DescenteFinale");
         // Plays through monteChargeAudio, a separate AudioSource from the minotaur's own.
         monteChargeAudio.PlayOneShot(monteChargeSound, 1f);
         
    }

    public void LevierRotation()
    {
        levier.GetComponent<Animator>().Play("LevierRotationFermeture");
    }


    public void Idle()
    {
        anim.SetInteger("Transition",0);
        agent.speed = 0;
    }

    public void EndIdle()
    {

    }
	
	public void PlaySound(){
		
	}

    public void PlaySoundRespiration()
    {
        audioComponent.PlayOneShot(breath);
        audioComponent.volume = Random.Range(0.8f, 1f);
        // Pitch is held between 0.8 and 0.9, lower than the range used for hit sounds elsewhere.
        audioComponent.pitch = Random.Range(0.8f, 0.9f);
    }

    public void PlaySoundGrogne()
    {
        audioComponent.PlayOneShot(grogne);
        audioComponent.volume = Random.Range(0.8f, 1f);
        audioComponent.pitch = Random.Range(0.8f, 0.9f);
    }

    public void FootStep()
    {
        audioComponent.PlayOneShot(footStepConcret);
    }
}
