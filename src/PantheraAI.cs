/*
 * Drives a scripted cinematic character. It walks to a stop point and faces the player while a
 * timed series of localized lines plays. Then it walks back to its start point and hands control
 * back to the level manager. Start launches two coroutines that run side by side: FSM runs one
 * state handler per frame, while SendDialogueIntro advances the text on its own clock and switches
 * the state through EndTalk after six lines. The state field is their only link, so the walk back
 * starts when the dialogue ends, whether or not the character has reached the stop point.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using TMPro;


public class PantheraAI : EnemyClasse
{
    public enum FSMState
    {
        WALK,
        TALK,
        WALKBACK,
    }

    // Statemanchine variables
    public FSMState state;

    private AudioSource audioComponent;
    public AudioClip[] sounds;

    private bool isAlive;
    private float attackTimer;

    public Level9Manager _level9Manager;
    public PlayerStats _playerTarget;
    public GameObject pantheraStartPoint;
    public GameObject pantheraStopPoint;
    public GameObject broganEyes;
    public TMP_Text dialogueText;
    public string[] keyTalk;
    public float dialTimeFade = 8f;

    void Awake()
    {
        audioComponent = GetComponent<AudioSource>();
        agent = gameObject.GetComponent<NavMeshAgent>();
        anim = GetComponent<Animator>();
    }

    // Start is called before the first frame update
    void Start()
    {
        /*********SET GAMEOBJECT COMPONENTS*********/ 
        _playerTarget = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStats>();
        
        enemyName = LocalizationManager.instance.GetLocalizedValue(keyName);

        /******SET AI VARIABLES & START COROUTINES******/
        isAlive = true;

        state = FSMState.WALK;
        StartCoroutine("FSM"); // Start state machine
        // The dialogue runs on a fixed timer and does not wait for the TALK state to be reached.
        StartCoroutine("SendDialogueIntro");
    }

    // Update is called once per frame
    void Update()
    {

    }

    public IEnumerator FSM()
    {
        // Start sets isAlive to true and nothing here clears it, so the loop runs until the object
        // is deactivated, which stops its coroutines.
        while (isAlive)
        {
            switch (state)
            {
                case FSMState.WALK:
                    Walk();
                    break;

                case FSMState.TALK:
                    Talk();
                    break;

                case FSMState.WALKBACK:
                    WalkBack();
                    break;
            }
            yield return null;
        }
    }

    public override void PlayerDamage()
    {
        base.PlayerDamage();
        // Records a pending touch; ApplyDamage consumes it, so one touch leads to at most one
        // TakeDamage call on the player.
        playerToucher = true;
    }


    public void ApplyDamage()
    {
        if (playerToucher == true)
        {
            playerToucher = false;
            _playerTarget.TakeDamage();
        }
    }

    public void Walk()
    {
        anim.Play("Walk");
        agent.SetDestination(pantheraStopPoint.transform.position);

        // Once within 0.1 units of the stop point the agent is halted and the state switches to
        // TALK.
        if (Vector3.Distance(transform.position, pantheraStopPoint.transform.position) >= 0.1f)
        {
            agent.SetDestination(pantheraStopPoint.transform.position);
        }
        else if (Vector3.Distance(transform.position, pantheraStopPoint.transform.position) < 0.1f)
        {
            agent.speed = 0;
            state = FSMState.TALK;
        }
    }


    public void Talk()
    {
        // Speed is forced to zero every frame so the agent stays put while it keeps turning toward
        // the player.
        agent.speed = 0;
        anim.Play("Talk");

        // The target keeps this object's own height, so LookAt turns it only around the vertical
        // axis and never tilts it toward the player.
        Vector3 lookAt = new Vector3(_playerTarget.transform.position.x, transform.position.y, _playerTarget.transform.position.z);
        transform.LookAt(lookAt);
    }

    public void WalkBack()
    {
        // Speed is restored here because Walk and Talk left it at zero.
        agent.speed = 0.8f;
        anim.Play("Walk");
        agent.SetDestination(pantheraStartPoint.transform.position);

        // The arrival radius on the way back is 1 unit, wider than the 0.1 used on the way out.
        if (Vector3.Distance(transform.position, pantheraStartPoint.transform.position) >= 1)


        {
            agent.SetDestination(pantheraStartPoint.transform.position);
        }
        else if (Vector3.Distance(transform.position, pantheraStartPoint.transform.position) < 1)
        {
            // Clears the last line and notifies the level manager before deactivating the object;
            // deactivation stops the FSM loop and any dialogue still running.
            dialogueText.text = string.Empty;
            _level9Manager.EndCinematic();
            gameObject.SetActive(false);

        }
    }

    public void EndTalk()
    {
        state = FSMState.WALKBACK;

    }


    public void BroganEyeOn()
    {
        broganEyes.SetActive(true);
    }

    IEnumerator SendDialogueIntro()
    {
        // keyTalk needs at least seven keys, indices 0 to 6. Each of the first six lines appears
        // at full alpha and fades to half over the 10 seconds it stays on screen, so the intro
        // lasts 60 seconds before EndTalk.
        dialogueText.color = new Color(1f, 0.5f, 0f, 1f);
        dialogueText.CrossFadeAlpha(1f, 0f, false);
        dialogueText.text = LocalizationManager.instance.GetLocalizedValue(keyTalk[0]);
        dialogueText.CrossFadeAlpha(0.5f, 10f, false);
        yield return new WaitForSeconds(10f);
        dialogueText.CrossFadeAlpha(1f, 0f, false);
        dialogueText.text = LocalizationManager.instance.GetLocalizedValue(keyTalk[1]);
        dialogueText.CrossFadeAlpha(0.5f, 10f, false);
        yield return new WaitForSeconds(10f);

        dialogueText.CrossFadeAlpha(1f, 0f, false);
        dialogueText.text = LocalizationManager.instance.GetLocalizedValue(keyTalk[2]);
        dialogueText.CrossFadeAlpha(0.5f, 10f, false);
        yield return new WaitForSeconds(10f);

        dialogueText.CrossFadeAlpha(1f, 0f, false);
        dialogueText.text = LocalizationManager.instance.GetLocalizedValue(keyTalk[3]);
        dialogueText.CrossFadeAlpha(0.5f, 10f, false);
        yield return new WaitForSeconds(10f);

        dialogueText.CrossFadeAlpha(1f, 0f, false);
        dialogueText.text = LocalizationManager.instance.GetLocalizedValue(keyTalk[4]);
        dialogueText.CrossFadeAlpha(0.5f, 10f, false);
        yield return new WaitForSeconds(10f);

        dialogueText.CrossFadeAlpha(1f, 0f, false);
        dialogueText.text = LocalizationManager.instance.GetLocalizedValue(keyTalk[5]);
        dialogueText.CrossFadeAlpha(0.5f, 10f, false);
        yield return new WaitForSeconds(10f);
        // After the sixth line the state switches to WALKBACK, and the seventh line stays up while
        // the character leaves.
        EndTalk();

        dialogueText.CrossFadeAlpha(0.5f, 10f, false);
        dialogueText.text = LocalizationManager.instance.GetLocalizedValue(keyTalk[6]);
        dialogueText.CrossFadeAlpha(1f, 0.5f, false);

    }

    public void PlaySounds(int soundIndex)
    {
        // soundIndex must be a valid index into sounds.
        audioComponent.PlayOneShot(sounds[soundIndex]);
    }
}
