/*
 * The state machine for the Yselda boss. The FSM coroutine runs the action for the current state
 * once per frame while isAlive is true. Update advances two timers that Idle reads to choose
 * between slashing and teleporting. The public methods change state from outside the loop:
 * FinDeTeleportation, FinAttack and MoveNextWayPoint return the boss to IDLE, INVOK or TP.
 * MoveNextWayPoint releases golem groups in three stages counted by curentCountGolem. TakeDamage
 * sends the boss to TPGOLEM while golems remain and to TP after that. At 0 health it ends the
 * event and destroys the boss.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using DG.Tweening;

public class YseldaAI : EnemyClasse
{
    public enum FSMYseldaState
    {
        INTRO,
        IDLE,
        INVOK,
        TP,
        TPGOLEM,
        SLASH,
        /// <summary>
        /// DEATH has no case in the FSM switch, so in that state the loop only yields each frame.
        /// </summary>
        DEATH,
    }

    public FSMYseldaState yseldaState;

    AudioSource audioComponent;
    /// <summary>
    /// TakeDamage plays index 0. The teleport effects play index 1.
    /// </summary>
    public AudioClip[] sounds; //0: Slash 1:Diseapear

    /// <summary>
    /// The waypoint used last, in the range 0 to 3. randomTPwaypoint never picks it twice in a row.
    /// </summary>
    public int curentWaypointIndex;

    bool isAlive;
    public PlayerStats _playerTarget;
    /// <summary>
    /// Seconds between teleports. Idle compares TPtimer against it.
    /// </summary>
    public float teleportTimeRate;
    public float TPtimer;

    public float attackTimer;
    bool attackEnCours;

    public Level7Manager _level7Manager;
    /// <summary>
    /// Golem groups still to release. It counts 3, 2, 1, 0 through MoveNextWayPoint.
    /// </summary>
    public int curentCountGolem = 3;

    /// <summary>
    /// Set by a hit. The next InstanciateEffect uses it to leave one ice area, then clears it.
    /// </summary>
    bool damageSubits;
    public GameObject slashEmpty;

    public GameObject wpGolem0;
    public GameObject wpGolem1;
    public GameObject wpGolem2;

    public bool yseldaVaincu;

    public GameObject nextWayPoint;
    public GameObject wpBoss1;
    public GameObject wpBoss2;
    public GameObject wpBoss3;
    public GameObject wpBoss4;

    [Header("Waypoint1")]
    public GameObject lookAtWall1;
    public InteractionDeplacer _herse1Wp1;
    public InteractionDeplacer _herse2Wp1;
    public GameObject _enemySpawner1;
    public GameObject _enemySpawner2;
    public GameObject _enemySpawner3;

    [Header("Waypoint2")]
    public GameObject lookAtWall2;
    public InteractionDeplacer _herse1Wp2;
    public InteractionDeplacer _herse2Wp2;
    public GameObject _enemySpawner4;
    public GameObject _enemySpawner5;
    public GameObject _enemySpawner6;

    [Header("Waypoint0")]
    public GameObject lookAtWall0;
    public InteractionDeplacer _herse1Wp0;
    public InteractionDeplacer _herse2Wp0;
    public GameObject _enemySpawner7;
    public GameObject _enemySpawner8;
    public GameObject _enemySpawner9;

    public GameObject PSteleportPrefab;
    public GameObject iceAreaPrefab;

    /// <summary>
    /// The FSM starts here in whatever state is set in the Inspector.
    /// </summary>
    void Start()
    {
        _playerTarget = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStats>();

        audioComponent = GetComponent<AudioSource>();

        agent = this.gameObject.GetComponent<NavMeshAgent>();
        anim = GetComponent<Animator>();

        isAlive = true;
        StartCoroutine("FSM");
    }

    void Update()
    {
        // Both timers only grow here. FinDeTeleportation, FinAttack and the Waypoint coroutines
        // reset them.
        TPtimer += Time.deltaTime;
        attackTimer += Time.deltaTime;
    }

    /// <summary>
    /// Each state method only plays an animation or adjusts the transform. State changes come from
    /// Idle, the coroutines and the public callbacks.
    /// </summary>
    public IEnumerator FSM()
    {
        while (isAlive)
        {
            switch (yseldaState)
            {
                case FSMYseldaState.INTRO:
                    Intro();
                    break;

                case FSMYseldaState.IDLE:
                    Idle();
                    break;

                case FSMYseldaState.INVOK:
                    Incant();
                    break;
                case FSMYseldaState.TP:
                    Teleportation();
                    break;
                case FSMYseldaState.TPGOLEM:
                    TeleportationVersGolem();
                    break;
                case FSMYseldaState.SLASH:
                    Slash();
                    break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Holds the intro pose for 5 seconds, then teleports.
    /// </summary>
    public IEnumerator IntroCO()
    {
        yseldaState = FSMYseldaState.INTRO;
        yield return new WaitForSeconds(5);
        yseldaState = FSMYseldaState.TP;
    }

    public void Intro()
    {
        anim.Play("Idle");
        // The target keeps the boss's own height, so it turns only around the vertical axis.
        Vector3 lookAt = new Vector3(_playerTarget.transform.position.x, transform.position.y, _playerTarget.transform.position.z);
        transform.LookAt(lookAt);
    }

    public void randomTPwaypoint()
    {
        // The integer overload excludes the upper bound, giving 0 to 3.
        int i = Random.Range(0, 4);

        // A roll equal to the current index is redrawn. For example, with index 2 a roll of 2
        // calls again until it gets 0, 1 or 3.
        if (i == curentWaypointIndex)
        {
            randomTPwaypoint();
        }
        else
        {
            switch (i)
            {
                case 0:
                    nextWayPoint = wpBoss1;
                    curentWaypointIndex = 0;
                    break;
                case 1:
                    nextWayPoint = wpBoss2;
                    curentWaypointIndex = 1;
                    break;
                case 2:
                    nextWayPoint = wpBoss3;
                    curentWaypointIndex = 2;
                    break;
                case 3:
                    nextWayPoint = wpBoss4;
                    curentWaypointIndex = 3;
                    break;
            }
        }
    }

    /// <summary>
    /// Each call handles the next golem stage: 3 starts Waypoint0, 2 starts Waypoint1 and 1 starts
    /// Waypoint2. Each sets INVOK and decrements the count. At 0 nothing happens unless
    /// yseldaVaincu, which ends the event instead.
    /// </summary>
    public void MoveNextWayPoint()
    {
        if (!yseldaVaincu)
        {
            if (curentCountGolem == 3)
            {               
                damageSubits = false;
                StartCoroutine("Waypoint0");
                yseldaState = FSMYseldaState.INVOK;
                curentCountGolem -= 1;
            }
            else if (curentCountGolem == 2)
            {               
                damageSubits = false;
                StartCoroutine("Waypoint1");
                yseldaState = FSMYseldaState.INVOK;
                curentCountGolem -= 1;
            }
            else if (curentCountGolem == 1)
            {                            
                damageSubits = false;
                StartCoroutine("Waypoint2");
                yseldaState = FSMYseldaState.INVOK;
                curentCountGolem -= 1;
            }
        }
        else
        {
            _level7Manager.EventTerminer();
        }
    }

    /// <summary>
    /// The position snaps to nextWayPoint on every frame, so nextWayPoint must be set before IDLE
    /// is entered.
    /// </summary>
    public void Idle()
    {
        transform.position = nextWayPoint.transform.position;
        anim.Play("Idle");
        Vector3 lookAt = new Vector3(_playerTarget.transform.position.x, transform.position.y, _playerTarget.transform.position.z);
        transform.LookAt(lookAt);

        //Player Distance -> Attaque
        if (Vector3.Distance(transform.position, _playerTarget.gameObject.transform.position) <= 10f && attackTimer >= attackRate)
        {
            // This needs the player within 10 units and attackTimer at attackRate or more.
            yseldaState = FSMYseldaState.SLASH;
        }

        // This check comes second, so it overrides SLASH when both are due in the same frame.
        if (TPtimer >= teleportTimeRate)
        {
            yseldaState = FSMYseldaState.TP;
        }

    }

    public void Incant()
    {
        anim.Play("Incant");
    }

    public void Teleportation()
    {
        anim.Play("TP");
    }
    public void TeleportationVersGolem()
    {
        anim.Play("TPGolem");
    }

    /// <summary>
    /// Resetting both timers gives the boss a full teleportTimeRate and attackRate before it acts
    /// again.
    /// </summary>
    public void FinDeTeleportation()
    {
        transform.position = nextWayPoint.transform.position;
        TPtimer = 0f;
        attackTimer = 0f;

        // Once defeated, the boss stays in its current state instead of returning to IDLE.
        if (!yseldaVaincu)
        {
            yseldaState = FSMYseldaState.IDLE;
        }

    }

    public void Slash()
    {
        attackEnCours = true;
        anim.Play("Slash");
    }

    public void ActiveSlashEmpty()
    {
        slashEmpty.SetActive(true);
    }

    public void FinAttack()
    {
        slashEmpty.SetActive(false);
        // The attack cooldown runs from the end of the slash.
        attackTimer = 0f;
        attackEnCours = false;
        yseldaState = FSMYseldaState.IDLE;
    }

    public void InstanciateEffect()
    {
        audioComponent.PlayOneShot(sounds[1]);
        Instantiate(PSteleportPrefab, transform.position, Quaternion.identity);
        // At most one ice area is left per hit, at the spot the boss teleports away from.
        if (damageSubits)
        {
            damageSubits = false;
            Instantiate(iceAreaPrefab, transform.position, Quaternion.identity);
        }
    }

    public override void TakeDamage()
    {
        // A hit marks the next teleport to leave an ice area.
        damageSubits = true;
        audioComponent.PlayOneShot(sounds[0]);
        audioComponent.volume = Random.Range(.8f, 1f);
        audioComponent.pitch = Random.Range(.8f, 1f);

        health -= 1;
        // This covers health reaching 0 or going below it.
        if (health <= 0)
        {
            damageSubits = false;
            _level7Manager.EventTerminer();
            TeleportEffect();

            Destroy(this.gameObject);
        }
        else
        {
            // A hit cuts the slash short, so its hitbox and flag are cleared here.
            slashEmpty.SetActive(false);
            attackEnCours = false;
            // With golems still to release, the boss takes the TPGOLEM animation. Once all three
            // groups are out, it uses the plain teleport.
            if (curentCountGolem == 0)
            {
                yseldaState = FSMYseldaState.TP;
            }
            else
            {
                yseldaState = FSMYseldaState.TPGOLEM;
            }
           
        }
    }

    /// <summary>
    /// Places the boss at wpGolem1 facing 180 degrees and waits 0.1 seconds. It then opens the two
    /// Waypoint1 gates and releases spot E. After 4 more seconds it resets the teleport timer and
    /// teleports.
    /// </summary>
    IEnumerator Waypoint0()
    {
        Debug.Log("Release E");
        // Cleared so this stage's teleport leaves no ice area.
        damageSubits = false;
        this.transform.position = wpGolem1.transform.position;
        this.transform.eulerAngles = new Vector3(0, 180, 0);

        yield return new WaitForSeconds(.1f);

        _herse1Wp1.Interaction();
        _herse2Wp1.Interaction();
        _level7Manager.ReleaseGolemSpotE();

        yield return new WaitForSeconds(4f);
        TPtimer = 0f;
        yseldaState = YseldaAI.FSMYseldaState.TP;
    }
    /// <summary>
    /// The same sequence with wpGolem2, the Waypoint2 gates and spot F. The wait before teleporting
    /// is 3 seconds.
    /// </summary>
    IEnumerator Waypoint1()
    {
        Debug.Log("Release F");
        damageSubits = false;
        this.transform.position = wpGolem2.transform.position;
        this.transform.eulerAngles = new Vector3(0, 0, 0);

        yield return new WaitForSeconds(.1f);
        _herse1Wp2.Interaction();
        _herse2Wp2.Interaction();
        _level7Manager.ReleaseGolemSpotF();


        yield return new WaitForSeconds(3f);
        TPtimer = 0f;
        yseldaState = YseldaAI.FSMYseldaState.TP;
    }
    /// <summary>
    /// The same sequence with wpGolem0, the Waypoint0 gates and spot D, facing -90 degrees. The
    /// wait before teleporting is 3 seconds.
    /// </summary>
    IEnumerator Waypoint2()
    {
        Debug.Log("Release D");
        damageSubits = false;
        this.transform.position = wpGolem0.transform.position;
        this.transform.eulerAngles = new Vector3(0, -90, 0);

        yield return new WaitForSeconds(.1f);
        _herse1Wp0.Interaction();
        _herse2Wp0.Interaction();
        _level7Manager.ReleaseGolemSpotD();


        yield return new WaitForSeconds(3f);
        TPtimer = 0f;
        yseldaState = YseldaAI.FSMYseldaState.TP;
    }

    /// <summary>
    /// The index must be within sounds, or this throws.
    /// </summary>
    public void PlaySounds(int soundIndex)
    {
        audioComponent.PlayOneShot(sounds[soundIndex]);
    }

    public void TeleportEffect()
    {
        Instantiate(PSteleportPrefab, transform.position, Quaternion.identity);
        // Played at a point because the boss and its source are destroyed right after.
        AudioSource.PlayClipAtPoint(sounds[1], transform.position);
    }
}
