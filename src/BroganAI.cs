/*
 * Drives a boss enemy through a coroutine state machine that runs the handler for the current
 * broganState once per frame. Handlers and public callbacks change that field to move between
 * states. In the fighting cycle, Chase walks toward the player and, inside 2 units, picks one of
 * three attacks. The attack callbacks arm a damage trigger and apply at most one hit, and
 * FinDattack lowers both animation and movement speed by 0.1. Once animSpeed reaches 0.5 or below,
 * an elite spawn is requested and the boss walks to the crystal waypoint for a 5 second gem
 * recharge, after which ChaseApresRecharge restores full speed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;
using TMPro;

public class BroganAI : EnemyClasse
{
    public enum FSMBroganState { IDLE, CHASE,ATTACKPOINGDROIT,ATTACKPOINGGAUCHE,ATTACKPIED,ALLERGEMME,SORTIRGEMME,REMETTREGEMME, DEATH,RETOURSPAWNPOINT}

    /// <summary>
    /// Current state, read by FSM every frame; in this class it is written by Start, ChooseAttack,
    /// ChexkIfDecharger, AllerGemme, RechargeGemme, RetourSpawnPoint and ChaseApresRecharge.
    /// </summary>
    public FSMBroganState broganState;
    AudioSource audioComponent;
    /// <summary>
    /// Indexed by PlaySounds and TakeDamage; TakeDamage reads index 3, so at least four clips are
    /// needed.
    /// </summary>
    public AudioClip[] sounds;
    public GameObject cristalWaypoint;
    bool isAlive;
    float attackTimer;

    public Level9Manager _level9Manager;
    public PlayerStats _playerTarget;
    public GameObject cristalObject;

    public BoxCollider damageTriggerDroit;
    public BoxCollider damageTriggerGauche;
    public BoxCollider damageTriggerPied;

    public DamageGemmeBrogan _gemme;
    public GameObject lightningPS;

    public GameObject visiereBaisser;

    public GameObject visiereLever;

    /// <summary>
    /// Animator speed used by Chase and the attacks; FinDattack lowers it by 0.1 per attack,
    /// ChaseApresRecharge resets it to 1, and ChexkIfDecharger compares it with 0.5 to decide when
    /// the recharge starts.
    /// </summary>
    public float animSpeed;

    public GameObject broganSpawnPoint;

    public GameObject magicEyes;

    public TMP_Text  dialogueText;

    public string keyTalkImpact;
    public string keyTalkDeath;

    /// <summary>
    /// Caches the components here so they exist before Start launches the FSM coroutine.
    /// </summary>
    void Awake()
    {
        audioComponent = GetComponent<AudioSource>();
        agent = gameObject.GetComponent<NavMeshAgent>();
        anim = GetComponent<Animator>();

    }
    // Start is called before the first frame update
    void Start()
    {

        // Requires an object tagged Player that carries PlayerStats; nearly every handler reads
        // its position.
        _playerTarget = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStats>();
        isAlive = true;
        broganState = FSMBroganState.CHASE;
        StartCoroutine("FSM");
    }

    // Update is called once per frame
    void Update()
    {
  
    }

    /// <summary>
    /// Yields once per loop, so the current state's handler runs once per frame while isAlive is
    /// true; handlers never wait, they reapply animation and movement every frame.
    /// </summary>
    public IEnumerator FSM()
    {
        while (isAlive)
        {
            switch (broganState)
            {
                case FSMBroganState.IDLE:
                    Idle();
                    break;

                case FSMBroganState.CHASE:
                    Chase();
                    break;

                case FSMBroganState.ATTACKPOINGDROIT:
                    AttackPoingDroit();
                    break;
                case FSMBroganState.ATTACKPOINGGAUCHE:
                    AttackPoingGauche();
                    break;
                case FSMBroganState.ATTACKPIED:
                    AttackPied();
                    break;
                case FSMBroganState.ALLERGEMME:
                    AllerGemme();
                    break;
                case FSMBroganState.SORTIRGEMME:
                    SortirGemme();
                    break;
                case FSMBroganState.REMETTREGEMME:
                    RemettreGemme();
                    break;
                case FSMBroganState.RETOURSPAWNPOINT:
                    RetourSpawnPoint();
                    break;
                case FSMBroganState.DEATH:
                    Death();
                    break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Records that the player was touched; ApplyDamage later turns this flag into a single
    /// TakeDamage call.
    /// </summary>
    public override void PlayerDamage()
    {
        base.PlayerDamage();
        playerToucher = true;
    }

    /// <summary>
    /// Consuming the flag means one swing damages the player at most once, however many times
    /// PlayerDamage ran during it.
    /// </summary>
    public void ApplyDamage()
    {
        if (playerToucher)
        {
            playerToucher = false;
            _playerTarget.TakeDamage();
        }
    }

    public void Idle()
    {
        anim.Play("Idle");
        agent.speed = 0.0f;
    }

    /// <summary>
    /// Farther than 2 units it keeps steering toward the player's current position at patrolSpeed;
    /// inside 2 units ChooseAttack replaces CHASE with an attack state.
    /// </summary>
    public void Chase()
    {
        anim.speed = animSpeed;

        anim.Play("Walk");
        agent.speed = patrolSpeed;
        agent.SetDestination(_playerTarget.transform.position);
        if (Vector3.Distance(transform.position, _playerTarget.transform.position) >= 2)
        {
            agent.SetDestination(_playerTarget.transform.position);
        }
        else if (Vector3.Distance(transform.position, _playerTarget.transform.position)<2)
        {
            ChooseAttack();
      
        }


    }

    /// <summary>
    /// Clearing the flag before enabling the trigger discards any touch recorded before this swing,
    /// so only contact after arming can count; the left and foot variants below work the same way.
    /// </summary>
    public void ActiveDamageTriggerDroit()
    {
        playerToucher = false;

        damageTriggerDroit.enabled = true;
    }

    public void ActiveDamageTriggerGauche()
    {
        playerToucher = false;

        damageTriggerGauche.enabled = true;
    }

    public void ActiveDamageTriggerPied()
    {
        playerToucher = false;

        damageTriggerPied.enabled = true;
    }
    public void ChooseAttack()
    {
        // Integer Random.Range excludes the upper bound, so attackValue is 0, 1 or 2, and each of
        // the three attacks is equally likely.
        int attackValue = Random.Range(0, 3);

        if (attackValue == 0)
        {
            broganState = FSMBroganState.ATTACKPOINGDROIT;
         
        }

        if (attackValue == 1)
        {
            broganState = FSMBroganState.ATTACKPOINGGAUCHE;

        }

        if (attackValue == 2)
        {
            broganState = FSMBroganState.ATTACKPIED;
            
        }


    }
    public void AttackPoingDroit()
    {
        // Keeping its own y makes LookAt turn the boss only around the vertical axis, so it never
        // tilts toward a player standing higher or lower.
        Vector3 _target = new Vector3(_playerTarget.transform.position.x, this.transform.position.y, _playerTarget.transform.position.z);
        transform.LookAt(_target);
        anim.speed = animSpeed;
        anim.Play("AttackPoingDroit");
        // Speed 0 holds the agent in place while the attack plays.
        agent.speed = 0.0f;
    }

    public void AttackPoingGauche()
    {
        Vector3 _target = new Vector3(_playerTarget.transform.position.x, this.transform.position.y, _playerTarget.transform.position.z);
        transform.LookAt(_target);
        anim.speed = animSpeed;
        anim.Play("AttackPoingGauche");
        agent.speed = 0.0f;
    }

    public void AttackPied()
    {
        Vector3 _target = new Vector3(_playerTarget.transform.position.x, this.transform.position.y, _playerTarget.transform.position.z);
        transform.LookAt(_target);
        anim.speed = animSpeed;
        anim.Play("AttackPied");
        agent.speed = 0.0f;
    }

    public void ActiveGemmeVulnerable()
    {
        _gemme.vulnerable = true;
    }
    /// <summary>
    /// Applies any pending hit before disabling all three triggers, so a touch recorded during the
    /// swing still counts when the swing ends.
    /// </summary>
    public void DesactiveDamageTrigger()
    {
        ApplyDamage();
        damageTriggerDroit.enabled = false;
        damageTriggerGauche.enabled = false;
        damageTriggerPied.enabled = false;

    }
    /// <summary>
    /// Example: animSpeed 0.8 and patrolSpeed 2.8 become 0.7 and 2.7, then ChexkIfDecharger picks
    /// the next state.
    /// </summary>
    public void FinDattack()
    {
        animSpeed = animSpeed-0.1f;
        patrolSpeed = patrolSpeed-0.1f;
        ChexkIfDecharger();
      
    }

    public void ChexkIfDecharger()
    {
        // Starting from the 1 set by ChaseApresRecharge, about five attacks bring animSpeed down
        // to 0.5; float rounding of the repeated 0.1 steps can shift that count by one.
        if (animSpeed<=0.5f)
        {
            _level9Manager.SpawnElite();
            broganState = FSMBroganState.ALLERGEMME;
        }
        else
        {
            broganState = FSMBroganState.CHASE;
        }
    }
    /// <summary>
    /// Walks at a fixed speed of 1 toward the crystal waypoint; arrival within 0.1 units changes
    /// the state in the same call, so RechargeGemme is started only once.
    /// </summary>
    public void AllerGemme()
    {
        anim.speed = animSpeed;
       
        anim.Play("Walk");
        agent.speed = 1.0f;
        agent.SetDestination(cristalWaypoint.transform.position);
        if (Vector3.Distance(transform.position, cristalWaypoint.transform.position) >= 0.1f)
        {
            agent.SetDestination(cristalWaypoint.transform.position);
        }
        else if (Vector3.Distance(transform.position, cristalWaypoint.transform.position) < 0.1f)
        {
            broganState = FSMBroganState.SORTIRGEMME;
            StartCoroutine("RechargeGemme");
          
              

        }

    }

    public void SortirGemme()
    {
        Vector3 _target = new Vector3(cristalObject.transform.position.x, this.transform.position.y, cristalObject.transform.position.z);
        transform.LookAt(_target);
        // Speed 1 plays the gem animation at normal pace however slow the fight animations have
        // become; RemettreGemme keeps this speed because it follows directly.
        anim.speed = 1;
        anim.Play("PrendGemme");
        agent.speed = 0.0f;
    }

    /// <summary>
    /// Keeps the lightning effect and the gem's vulnerability in step; DesactivateLightningPS
    /// undoes both.
    /// </summary>
    public void ActivateLightningPS()
    {
        lightningPS.SetActive(true);
        _gemme.vulnerable = true;
    }

    public void DesactivateLightningPS()
    {
        lightningPS.SetActive(false);
        _gemme.vulnerable = false;
    }
    public void RemettreGemme()
    {
        Vector3 _target = new Vector3(cristalObject.transform.position.x, this.transform.position.y, cristalObject.transform.position.z);
        transform.LookAt(_target);
        anim.Play("RemettreGemme");
        agent.speed = 0.0f;
    }

    public void ReleveVisiere()
    {
        visiereBaisser.SetActive(false);
        visiereLever.SetActive(true);
    }

    public void BaisseVisiere()
    {
        visiereBaisser.SetActive(true);
        visiereLever.SetActive(false);

    }
    /// <summary>
    /// Gem and magicEyes are shown one at a time; DesactiveGemme swaps them back.
    /// </summary>
    public void ActiveGemme()
    {
        _gemme.gameObject.SetActive(true);
        magicEyes.SetActive(false);
    }

    public void DesactiveGemme()
    {
        magicEyes.SetActive(true);
        _gemme.gameObject.SetActive(false);
    }

    /// <summary>
    /// Ends the 5 second window opened by AllerGemme by moving to REMETTREGEMME, whatever happened
    /// in the meantime.
    /// </summary>
    IEnumerator RechargeGemme()
    {
        yield return new WaitForSeconds(5);
        broganState = FSMBroganState.REMETTREGEMME;
    }

    /// <summary>
    /// Restarts the slowdown cycle, so several more attacks are needed before ChexkIfDecharger
    /// sends the boss back to the gem.
    /// </summary>
    public void ChaseApresRecharge()
    {
        animSpeed = 1f;
        patrolSpeed = 3f;
        broganState = FSMBroganState.CHASE;
        
    }

    /// <summary>
    /// Each frame it restores the lowered visor and hides the lightning and gem, then walks at
    /// speed 3 to the spawn point; within 0.1 units it settles into IDLE.
    /// </summary>
    public void RetourSpawnPoint()
    {
        BaisseVisiere();
        lightningPS.SetActive(false);
        _gemme.gameObject.SetActive(false);
        anim.speed = 1;
        anim.Play("Walk");
        agent.speed = 3.0f;
        agent.SetDestination(broganSpawnPoint.transform.position);
        if (Vector3.Distance(transform.position, broganSpawnPoint.transform.position) >= 0.1f)
        {
            agent.SetDestination(broganSpawnPoint.transform.position);
        }
        else if (Vector3.Distance(transform.position, broganSpawnPoint.transform.position) < 0.1f)
        {
            broganState = FSMBroganState.IDLE;

        }


    }

    public void Death()
    {
        // The alpha snaps to 1 with zero duration and then fades to 0 over 3 seconds, so the
        // localized death line flashes and fades out.
        dialogueText.color = new Color(1f, 0.5f, 0f);
        dialogueText.CrossFadeAlpha(1, 0, false);
        dialogueText.text = LocalizationManager.instance.GetLocalizedValue(keyTalkDeath);
        dialogueText.CrossFadeAlpha(0, 3, false);
        _level9Manager.EventTerminer();
        lightningPS.SetActive(false);
        magicEyes.SetActive(false);
        animSpeed = 1f;
        patrolSpeed = 3f;
        anim.Play("Death");
        agent.speed = 0.0f;
        GetComponent<CapsuleCollider>().enabled = false;
        // Stopping the FSM coroutine keeps Death from running again on later frames, so the level
        // event and the death animation are triggered once.
        StopCoroutine("FSM");

    }

    /// <summary>
    /// Plays clip 3 and shows the localized impact line with the same flash and fade as Death;
    /// health and state are left unchanged.
    /// </summary>
    public override void TakeDamage()
    {
        audioComponent.PlayOneShot(sounds[3]);
        dialogueText.color = new Color(1f, 0.5f, 0f);
        dialogueText.CrossFadeAlpha(1, 0, false);
        dialogueText.text = LocalizationManager.instance.GetLocalizedValue(keyTalkImpact);
        dialogueText.CrossFadeAlpha(0, 3, false);
    }

    /// <summary>
    /// soundIndex must be a valid index into sounds.
    /// </summary>
    public void PlaySounds(int soundIndex)
    {
        audioComponent.PlayOneShot(sounds[soundIndex]);
    }
}
