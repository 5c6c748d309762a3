/*
 * Runs a boss fight in phases that advance as the boss takes damage. The FSM coroutine calls one
 * handler per frame for the current state, and each handler mostly plays an animation and turns
 * toward a target. TakeDamage decides the phase changes. When phase2 is set and health drops to
 * 10, it starts the repeating CoMegaBall attack and shows a localized line. When phase3 is set and
 * health reaches zero, it stops that attack, switches to DEATH and starts the level manager's
 * death coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using TMPro;

public class PantheraFailleAI : EnemyClasse
{
    public enum FSMState
    {
        SYPHON,
        RAYON,
        FIREBALL,
        MEGABALL,
        DEATH,
    }

    // Statemanchine variables
    public FSMState state;

    public Level10Manager _level10Manager;

    private AudioSource audioComponent;
    public AudioClip[] sounds;

    public GameObject fireballOriginGauche;
    public GameObject fireballOriginDroit;
    public GameObject fireBallPrefab;
    private float attackTimer;
    public PlayerStats _playerTarget;
    /// <summary>
    /// The FSM loop runs only while this is true; Start does not set it, so it must already be true
    /// when Start runs.
    /// </summary>
    public bool isAlive;
    public GameObject PSsyphon; // PSsyphon = PS au pied de l'ennemi 
    public float fireBallSpeed = 8f;


    //Attaques
    public GameObject originMegaBall;
    public GameObject megaBallPrefab;

    /// <summary>
    /// Start sets phase1; TakeDamage moves from phase2 to phase3 and clears all three flags on
    /// death.
    /// </summary>
    public bool phase1;
    public bool phase2;
    public bool phase3;

    public TMP_Text dialogueText;
    public string dialKeyPhase3;

    public InvokFireball[] fireBallArray;

    public GameObject cameraCin;

    void Awake()
    {
        audioComponent = GetComponent<AudioSource>();

        anim = GetComponent<Animator>(); // set the Animator of child
    }

    void Start()
    {
        StartCoroutine("FSM"); // Start state machine
        phase1 = true;
        PSsyphon.SetActive(true);
    }


    // Update is called once per frame
    void Update()
    {

    }


    // Statemanchine---------------------------
    public IEnumerator FSM()
    {
        while (isAlive)
        {
            switch (state)
            {
                case FSMState.SYPHON:
                    Syphon();
                    break;

                case FSMState.FIREBALL:
                    Fireball();
                    break;

                case FSMState.MEGABALL:
                    MegaBall();
                    break;

                case FSMState.DEATH:
                    Death();
                    break;
            }
            yield return null;
        }
    }

    public void Syphon()
    {
        anim.Play("Syphon");
    }

    public void Fireball()
    {
        // The look target keeps this object's height, so the turn is horizontal only.
        Vector3 lookAt = new Vector3(_playerTarget.transform.position.x, transform.position.y, _playerTarget.transform.position.z);
        transform.LookAt(lookAt);
        anim.Play("Fireball");
    }

    /*******************************Appel des attaques***************************/
    public void InstanciatePowerBallGauche()
    {
        // The force scales with distance: a player 10 units from the left origin gives a push of
        // magnitude 600, one 2 units away only 120, so far shots leave faster. The ball spawns one
        // unit ahead along this object's forward axis, not at the origin itself.
        Vector3 direction = _playerTarget.transform.position - fireballOriginGauche.transform.position;
        GameObject fireball = Instantiate(fireBallPrefab);
        fireball.transform.position = fireballOriginGauche.transform.position + transform.forward;
        Rigidbody rb = fireball.GetComponent<Rigidbody>();
        rb.AddForce(direction * 60);
    }

    public void MegaBall()
    {
        anim.Play("MegaBall");
        Vector3 lookAt = new Vector3(_playerTarget.transform.position.x, transform.position.y, _playerTarget.transform.position.z);
        transform.LookAt(lookAt);
        // Reactivates the origin every frame while in MEGABALL; the balls themselves come from
        // CoMegaBall.
        originMegaBall.SetActive(true);
    }
    
    public IEnumerator CoMegaBall()
    {
        // Each cycle takes 5 seconds. A ball appears; after 1 second every InvokFireball gets
        // RandomActivation and the ball is destroyed; then 4 seconds pass. The loop ends when
        // health reaches 0 or when StopCoroutine ends it on death.
        while (health > 0)
        {
            originMegaBall.SetActive(true);
            GameObject megaBall = Instantiate(megaBallPrefab);
            megaBall.transform.position = originMegaBall.transform.position + transform.forward;
            yield return new WaitForSeconds(1f);

            for (int i = 0; i < fireBallArray.Length; i++)
            {
                fireBallArray[i].RandomActivation();
            }

            Destroy(megaBall);
            yield return new WaitForSeconds(4f);
        }
    }

    public override void TakeDamage()
    {
        // Every hit plays sounds[0] and costs one health in any phase; outside phase2 and phase3
        // nothing else happens.
        audioComponent.PlayOneShot(sounds[0]);
        audioComponent.volume = Random.Range(0.8f, 1f);
        audioComponent.pitch = Random.Range(0.8f, 1f);
        health--;

        if (phase2)
        {

        
            // Example: at 11 health in phase2, one hit leaves 10 and starts phase3. Clearing
            // phase2 in the same step keeps later hits from starting CoMegaBall again.
            if (health <= 10)
            {
                StartCoroutine("CoMegaBall");
                state = FSMState.MEGABALL;
                dialogueText.color = new Color(1f, 0.5f, 0f, 1f);
                dialogueText.CrossFadeAlpha(1f, 0f, false);
                dialogueText.text = LocalizationManager.instance.GetLocalizedValue(dialKeyPhase3);
                dialogueText.CrossFadeAlpha(0f, 8f, false);
            phase2 = false;
            phase3 = true;
            }
        }
        else if (phase3 && health <= 0)
        {
            phase1 = false;
            phase2 = false;
            phase3 = false;
            StopCoroutine("CoMegaBall");
            state = FSMState.DEATH;
            PSsyphon.SetActive(true);
            // DeathCo is started by name on the manager, so it runs under the manager rather than
            // on this object.
            _level10Manager.StartCoroutine("DeathCo");
        }

        
    }

        public void Death()
    {
        // In DEATH the boss turns every frame toward the cinematic camera, kept at its own height.
        Vector3 lookAt = new Vector3(cameraCin.transform.position.x, transform.position.y, cameraCin.transform.position.z);
        transform.LookAt(lookAt);
    }


    public void DestroyObject()
    {
        Destroy(gameObject);
    }


    public void PlaySounds(int soundIndex)
    {
        audioComponent.PlayOneShot(sounds[soundIndex]);
    }

}
