/*
 * Runs a two-phase Octarion boss. LaunchBossEvent caches player references and plays phase 1, an
 * intro that releases three hollow armors. Update ends phase 1 when armureDetruite reaches 3,
 * which is not raised in this class. It then opens the barrier and activates the second Octarion.
 * LaunchBossEvent2 plays phase 2: the player light and braziers go off and the boss chases. A
 * player death in either phase resets that phase, and once the player is alive again the phase's
 * trigger collider is re-enabled so it can be started again.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class Level5Manager : MonoBehaviour
{
    public FPScontroller _fpsController;
    public PlayerStats _playerStats;
    public OctarionAI _octarion;
    public OctarionAI _octarion2;
    public InteractionDeplacer _petiteHerse;
    public InteractionDeplacer _herseLarge;
    public InteractionDeplacer _herseSortie;
    public EnemyArmureVideAI2 _armureVide1;
    public EnemyArmureVideAI2 _armureVide2;
    public EnemyArmureVideAI2 _armureVide3;
    public BoxCollider triggerDebutPhase1;
    public BoxCollider triggerDebutPhase2;
    public bool Phase1EnCours;
    public bool Phase2EnCours;

    public bool intro1Passer;
    public bool intro2Passer;

    /// <summary>
    /// Set when the player dies in that phase and cleared on revival, when the phase's start
    /// trigger is re-enabled.
    /// </summary>
    public bool phase1PlayerDead;
    public bool phase2PlayerDead;

    /// <summary>
    /// Phase 1 ends only when this is exactly 3. ReprisePhase1 does not reset it, so destroyed
    /// armors keep counting after a retry.
    /// </summary>
    public int armureDetruite;

    public GameObject wpBossPhase2;

    public TMP_Text dialogueText;
    public string keyIntro1;
    public string keyIntro2;

    public GameObject WParmure1;
    public GameObject WParmure2;
    public GameObject WParmure3;

    public GameObject brasero1;
    public GameObject brasero2;
    public GameObject brasero3;
    public GameObject brasero4;

    public GameObject barriereBoss;
    public GameObject playerLight;

    public GameObject cameraBoss;
    public GameObject cameraClipping;
    public Canvas playerCanvas;
    public GameObject dialogueCanvas;
    public TMP_Text dialogueCanvasText;

    #region Start & Update
    void Start()
    {

    }

    void Update()
    {
        if (Phase1EnCours)
        {
            // The barrier opens first, then the second Octarion is activated and given the cached
            // player stats as its target.
            if (armureDetruite == 3)
            {
                Phase1Terminer();
                _octarion2.gameObject.SetActive(true);
                _octarion2._playerTarget = _playerStats;
                Phase1EnCours = false;
            }
            // The outer test has already passed, so this check still runs in the same frame even
            // if the block above just cleared Phase1EnCours.
            if (_playerStats.playerDead)
            {
                ResetPhase1();
                phase1PlayerDead = true;
                Phase1EnCours = false;
            }
        }

        if (phase1PlayerDead)
        {
            if (_playerStats.playerDead == false)
            {
                triggerDebutPhase1.enabled = true;
                phase1PlayerDead = false;
            }
        }
        
        if (Phase2EnCours && _playerStats.playerDead)
        {
            ResetPhase2();
            phase2PlayerDead = true;
            Phase2EnCours = false;
        }
        
        if (phase2PlayerDead)
        {
            if (_playerStats.playerDead == false)
            {
                triggerDebutPhase2.enabled = true;
                phase2PlayerDead = false;
            }
        }
    }
    #endregion

    #region Octarion Event
    /// <summary>
    /// Caches the player, its "PlayerPointLight" child, its stats, its controller and the clipping
    /// camera. BossPhase2, Phase2Terminer and the phase 2 resets use these references, so this
    /// launch must run before them.
    /// </summary>
    public void LaunchBossEvent()
    {
        intro1Passer = true;
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        playerLight = player.transform.Find("PlayerPointLight").gameObject;
        _playerStats = player.GetComponent<PlayerStats>();
        _fpsController = player.GetComponent<FPScontroller>();
        cameraClipping = GameObject.Find("CameraClipping");

        StartCoroutine(BossPhase1());
    }

    public void LaunchBossEvent2()
    {
        intro2Passer = true;
        StartCoroutine(BossPhase2());
    }

    /// <summary>
    /// Timeline: at 0 s the cameras swap; at 0.1 s the dialogue starts, the player is frozen for 12
    /// s, Octarion enters INTRO1 and the small gate moves; at 8.1 s the armors appear; at 12.1 s
    /// control and cameras return and Octarion patrols; at 18.1 s the first Octarion is
    /// deactivated.
    /// </summary>
    IEnumerator BossPhase1()
    {
        Phase1EnCours = true;

        playerCanvas.enabled = false;
        dialogueCanvas.SetActive(true);
        cameraBoss.SetActive(true);
        cameraClipping.SetActive(false);

        yield return new WaitForSeconds(0.1f);
        dialogueCanvasText.color = new Color(1f, 0.5f, 0f);

        dialogueCanvasText.CrossFadeAlpha(1, 0, false);
        dialogueCanvasText.text = LocalizationManager.instance.GetLocalizedValue(keyIntro1);
        dialogueCanvasText.CrossFadeAlpha(0, 12, false);

        _fpsController.StartCoroutine("ImmobilisationCO", 12f);

        _octarion.octarionState = OctarionAI.FSMOctarionState.INTRO1;
        _petiteHerse.Interaction();
        yield return new WaitForSeconds(8f);
        _armureVide1.gameObject.SetActive(true);
        _armureVide2.gameObject.SetActive(true);
        _armureVide3.gameObject.SetActive(true);

        yield return new WaitForSeconds(4f);
        playerCanvas.enabled = true;
        dialogueCanvas.SetActive(false);
        cameraBoss.SetActive(false);
        cameraClipping.SetActive(true);

        _octarion.octarionState = OctarionAI.FSMOctarionState.PATROL;
        yield return new WaitForSeconds(6f);

        _octarion.gameObject.SetActive(false);

    }

    /// <summary>
    /// The 6 s freeze, fade and wait line up. Afterwards the text colour goes back to white, the
    /// braziers go dark and the boss attacks from CHASE with its attack timer at 0.
    /// </summary>
    IEnumerator BossPhase2()
    {
        Phase2EnCours = true;
        playerLight.SetActive(false);
        _herseLarge.Interaction();
        _fpsController.StartCoroutine("ImmobilisationCO", 6f);
        _octarion2.octarionState = OctarionAI.FSMOctarionState.INTRO2;

        dialogueText.color = new Color(1f, 0.5f, 0f);

        dialogueText.CrossFadeAlpha(1, 0, false);
        dialogueText.text = LocalizationManager.instance.GetLocalizedValue(keyIntro2);
        dialogueText.CrossFadeAlpha(0, 6, false);
        yield return new WaitForSeconds(6f);
        dialogueText.color = Color.white;
        brasero1.SetActive(false);
        brasero2.SetActive(false);
        brasero3.SetActive(false);
        brasero4.SetActive(false);
        _octarion2.octarionState = OctarionAI.FSMOctarionState.CHASE;
        _octarion2.attackTimer = 0;
    }

    #endregion

    #region Terminaison et Reset des Phases
    /// <summary>
    /// Opens the barrier and moves the small gate again after its move in BossPhase1.
    /// </summary>
    void Phase1Terminer()
    {
        barriereBoss.SetActive(false);
        _petiteHerse.Interaction();
    }

    /// <summary>
    /// Moves the exit gate and the large gate, ends phase 2 and restores the player light.
    /// </summary>
    public void Phase2Terminer()
    {
        _herseSortie.Interaction();
        _herseLarge.Interaction();
        Phase2EnCours = false;

        playerLight.SetActive(true);
    }

    /// <summary>
    /// Stops each armor's "FSM" coroutine before deactivating it, then moves the small gate.
    /// </summary>
    public void ResetPhase1()
    {
        _armureVide1.StopCoroutine("FSM");
        _armureVide1.gameObject.SetActive(false);
        _armureVide2.StopCoroutine("FSM");

        _armureVide2.gameObject.SetActive(false);
        _armureVide3.StopCoroutine("FSM");

        _armureVide3.gameObject.SetActive(false);

        _petiteHerse.Interaction();
    }

    /// <summary>
    /// Only armors still alive are reactivated and restarted. Destroyed ones stay off, so the count
    /// toward 3 carries on.
    /// </summary>
    public void ReprisePhase1()
    {
        Phase1EnCours = true;
        if (_armureVide1.isAlive)
        {
            _armureVide1.gameObject.SetActive(true);
            _armureVide1.ReStart();
        }

        if (_armureVide2.isAlive)
        {
            _armureVide2.gameObject.SetActive(true);
            _armureVide2.ReStart();
        }

        if (_armureVide3.isAlive)
        {
            _armureVide3.gameObject.SetActive(true);
            _armureVide3.ReStart();
        }
        
        _petiteHerse.Interaction();
    }

    /// <summary>
    /// Puts phase 2 back to its start: gate moved, light on, boss returned to its waypoint in IDLE,
    /// braziers lit.
    /// </summary>
    public void ResetPhase2()
    {
        _herseLarge.Interaction();
        playerLight.SetActive(true);

        _octarion2.gameObject.transform.position = wpBossPhase2.transform.position;
        _octarion2.octarionState = OctarionAI.FSMOctarionState.IDLE;
        
        brasero1.SetActive(true);
        brasero2.SetActive(true);
        brasero3.SetActive(true);
        brasero4.SetActive(true);
    }

    /// <summary>
    /// Repeats the end state of BossPhase2 without the intro or freeze.
    /// </summary>
    public void ReprisePhase2()
    {
        Phase2EnCours = true;
        playerLight.SetActive(false);
        _herseLarge.Interaction();

        brasero1.SetActive(false);
        brasero2.SetActive(false);
        brasero3.SetActive(false);
        brasero4.SetActive(false);

        _octarion2.octarionState = OctarionAI.FSMOctarionState.CHASE;
        _octarion2.attackTimer = 0;
    }
    #endregion
}
