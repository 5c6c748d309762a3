/*
 * Drives an armor enemy that chases the player on a NavMeshAgent, stands guard within reach and
 * attacks on a timer, running one step of an FSMState machine per frame in a coroutine. The attack
 * cycle goes through public calls: ActiveDamageTrigger arms the hit box, PlayerDamage records
 * contact, ApplyDamage deals one hit, and LancerLaChasse resets the timer and restarts the chase.
 * Ordinary hits do nothing here; only TakePiegeDamage lowers health. At zero health the armor
 * deactivates, counts itself on the level manager and leaves a debris prefab behind.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class EnemyArmureVideAI2 : EnemyClasse
{
    public FSMState state;

    public AudioSource audioComponent;
    public AudioClip[] sounds;

    private int curentWaypointIndex;
    public Vector3 startPosition;
    public bool isAlive;
    /// <summary>
    /// Grows every frame in Update and is zeroed only by LancerLaChasse, so EnGarde compares the
    /// time since the last chase restart with attackRate.
    /// </summary>
    private float attackTimer;
    public GameObject playerTarget;

    public GameObject PSeteincelles;
    public GameObject magicLight;

    public BoxCollider damageTrigger;
    public GameObject armureMorceauxPrefab;

    public Level5Manager _level5Manager;

    public enum FSMState
    {
        STOP,
        CHASE,
        ENGARDE,
        ATTACK,
        CHASEMINOTAURE,
        DEATH,
    }

    // Start is called before the first frame update
    void Start()
    {
        playerTarget = GameObject.FindGameObjectWithTag("Player");

        Debug.Log("start armor");
        // The inspector's startPosition decides where the armor appears, and ReStart returns it to
        // the same point.
        transform.position = startPosition;
        PSeteincelles.SetActive(false);
        audioComponent = GetComponent<AudioSource>();
        agent = gameObject.GetComponent<NavMeshAgent>();
        anim = GetComponent<Animator>();

        damageTrigger.enabled = false;

        isAlive = true;
        curentWaypointIndex = 0;
        state = FSMState.CHASE;
        StartCoroutine("FSM");        
    }

    public void ReStart()
    {
        Debug.Log("ReStart armor");
        transform.position = startPosition;
        // attackTimer is left as it was, so a restarted armor can attack as soon as it reaches
        // guard range.
        damageTrigger.enabled = false;      
        state = FSMState.CHASE;
        StartCoroutine("FSM");
    }



    // Update is called once per frame
    void Update()
    {
        attackTimer += Time.deltaTime;   
    }

    public IEnumerator FSM()
    {
        while (isAlive)
        {
            switch (state)
            {
                case FSMState.STOP:
                    Stop();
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

    public override void PlayerDamage()
    {
        base.PlayerDamage();
        playerToucher = true;
    }

    #region FSM_FUNCTION
    public void Chase()
    {
        anim.SetInteger("Transition", 0);
        PSeteincelles.SetActive(true);
        
        agent.speed = chaseSpeed;
        // Three units pairs with the 3.1 threshold in EnGarde, leaving a 0.1 margin so the armor
        // does not flip between chasing and guarding at the edge.
        agent.stoppingDistance = 3f;
        agent.destination = playerTarget.transform.position;

        
        // remainingDistance only has meaning once the path is computed; while pathPending is true
        // the armor halts with the guard animation instead.
        if (!agent.pathPending)
        {
            if (agent.remainingDistance <= agent.stoppingDistance)
            { 
                state = FSMState.ENGARDE;
            }            
        }
        else
        {
            anim.SetInteger("Transition", 2);
            PSeteincelles.SetActive(false);
            agent.speed = 0;
        }

    }

    public void EnGarde()
    {
        PSeteincelles.SetActive(false);
        agent.speed = 0;
        anim.SetInteger("Transition", 2);
        // The target is moved to the armor's own height so LookAt only turns it around the
        // vertical axis.
        Vector3 target = new Vector3(playerTarget.transform.position.x, transform.position.y, playerTarget.transform.position.z);
        transform.LookAt(target);

        if(Vector3.Distance(transform.position, playerTarget.transform.position) >= 3.1f)
        {
            state = FSMState.CHASE;
        }

        // Checked after the distance test, so a ready attack wins over a return to CHASE in the
        // same frame.
        if (attackTimer >= attackRate)
        {
            state = FSMState.ATTACK;
        }
        
    }

    private void Stop()
    {
        PSeteincelles.SetActive(false);

        magicLight.SetActive(false);
        anim.SetInteger("Transition", 1);
        agent.speed = 0;
    }

    public void Attack()
    {
        
        PSeteincelles.SetActive(false);
        agent.speed = 0;
        // The FSM stays in ATTACK until LancerLaChasse is called.
        anim.SetInteger("Transition", 3);
    }


    public void LancerLaChasse()
    {
        attackTimer = 0;
        state = FSMState.CHASE;
    }

    private void ActiveDamageTrigger()
    {
        Debug.Log("active damage trigger");
        // Cleared on arming so only contact reported after this point counts toward ApplyDamage.
        playerToucher = false;
        damageTrigger.enabled = true;
    }

    public void ApplyDamage()
    {
        Debug.Log("apply damage");
        // At most one hit per armed trigger: the flag and the trigger are both cleared before the
        // player is damaged.
        if (playerToucher == true)
        {
            playerToucher = false;
            damageTrigger.enabled = false;
            playerTarget.GetComponent<PlayerStats>().TakeDamage();
        }

    }

    /// <summary>
    /// Left empty, so ordinary hits leave this armor's health unchanged.
    /// </summary>
    public override void TakeDamage()
    {
    }

    public void TakePiegeDamage()
    {
        audioComponent.volume = UnityEngine.Random.Range(0.8f, 1f);
        audioComponent.pitch = UnityEngine.Random.Range(0.8f, 1f);
        // Example: with health 40, the first trap hit leaves 20 and plays the hit sound; the
        // second reaches 0 and kills.
        health -= 20; // 50-30 - resistance=30 (totalement explique in jeu)

        if (health <= 0)
        {
            // Played at a point because Death disables this object and its source.
            AudioSource.PlayClipAtPoint(sounds[3], transform.position); // index = 3 fear
            Death();
        }
        else
        {
            audioComponent.PlayOneShot(sounds[0]); // index = 0 hit
        }
    }

    private void Death()
    {
        gameObject.SetActive(false);
        isAlive = false;
        // Each call adds one to the level's destroyed-armor counter, and the debris prefab appears
        // where the armor stood.
        _level5Manager.armureDetruite += 1;
        Instantiate(armureMorceauxPrefab, gameObject.transform.position, Quaternion.identity);
    }

    #endregion

    public void PlaySounds(int soundIndex)
    {
        // soundIndex must lie inside sounds; indices 0 and 3 are used above for hit and fear.
        audioComponent.PlayOneShot(sounds[soundIndex]);
    }


}
