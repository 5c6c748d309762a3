/*
 * Runs a level made of three trial rooms and a two-phase boss, then the boss's death sequence.
 * Each StartEventSalleN starts a coroutine that closes the room's entrance, untags both doors,
 * shows localized dialogue, spawns three enemies and removes the room's Yselda. Update polls
 * public kill counters, which this class never lowers. When a counter reaches zero, it retags that
 * room's doors "Interactif". StartEventBoss plays a cinematic and starts phase 1, and Update moves
 * the boss to phase 2 once all four rift mages are gone. DeathCo is a public coroutine that plays
 * the closing cinematic, unlocks a bestiary entry, saves and loads another scene.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Level10Manager : MonoBehaviour
{
    public FPScontroller _playerController;

    /// <summary>
    /// Each room's entrance is moved with Interaction when its trial starts. Both doors of the room
    /// are untagged during the fight and tagged "Interactif" again when it is cleared. porteBoss is
    /// only moved and untagged here.
    /// </summary>
    public InteractionDeplacer porteEntreeSalle1;
    public InteractionDeplacer porteSortieSalle1;
    public InteractionDeplacer porteEntreeSalle2;
    public InteractionDeplacer porteSortieSalle2;
    public InteractionDeplacer porteEntreeSalle3;
    public InteractionDeplacer porteSortieSalle3;
    public InteractionDeplacer porteBoss;

    /// <summary>
    /// Each room's Yselda is put in the TP state 2 s after that room's enemies appear, then
    /// deactivated 2 s later.
    /// </summary>
    public YseldaAI _yseldaAI1;
    public YseldaAI _yseldaAI2;
    public YseldaAI _yseldaAI3;

    public GameObject guerrier1;
    public GameObject guerrier2;
    public GameObject guerrier3;

    public GameObject mage1;
    public GameObject mage2;
    public GameObject mage3;

    public EnemyFemalMage mageFaille1;
    public EnemyFemalMage mageFaille2;
    public EnemyFemalMage mageFaille3;
    public EnemyFemalMage mageFaille4;

    public GameObject elite1;
    public GameObject elite2;
    public GameObject elite3;

    public TMP_Text dialogueText;
    public string dialKeySalle1;
    public string dialKeySalle2;
    public string dialKeySalle3;
    public string dialKeySalleBoss;
    public string dialKeyPhase2;

    /// <summary>
    /// Each flag is set by its room coroutine and cleared by Update in the same block that retags
    /// the doors. This makes the unlock run once per trial.
    /// </summary>
    public bool event1Lancer;
    public bool event2Lancer;
    public bool event3Lancer;

    /// <summary>
    /// Update reacts only when a counter is exactly 0. For example, three warriors lowered one by
    /// one go 3→2→1→0, and the room opens on the frame it reads 0.
    /// </summary>
    public int countGuerrier = 3;
    public int countMage = 3;
    public int countElite = 3;
    public int countMageFaille = 4;

    /// <summary>
    /// Set by StartEventBoss and cleared once the mage counter hits 0, so the phase change below
    /// happens once.
    /// </summary>
    public bool eventBossPhase1;
    public bool eventBossPhase2;

    public GameObject magicShield;
    public GameObject FX_shieldDown;
    public GameObject particuleAttractor;
    public PantheraFailleAI _pantheraFaille;

    public GameObject cameraPanthera;
    public GameObject cameraPlayer;

    public string dialKeyDeath1;
    public string dialKeyDeath2;
    public string dialKeyDeath3;

    public GameObject faille;
    public GameObject PSsyphon;
    public GameObject cameraClipping;

    public Canvas playerCanvas;
    public GameObject dialogueCanvas;
    public TMP_Text dialogueCanvasText;
    public GameObject cameraCin;

    public GameObject ps_deathParticules;
    public GameObject ps_explosionsParticules;

    public GameObject imageFade;

    #region Start & Update
    /// <summary>
    /// Puts the scene in normal play: gameplay HUD on, cinematic canvas and camera off.
    /// </summary>
    void Start()
    {
        playerCanvas.enabled = true;
        dialogueCanvas.SetActive(false);
        cameraCin.SetActive(false);
    }

    void Update()
    {
        if (event1Lancer && countGuerrier == 0)
        {
            event1Lancer = false;
            porteEntreeSalle1.gameObject.tag = "Interactif";
            porteSortieSalle1.gameObject.tag = "Interactif";
        }

        if (event2Lancer && countMage == 0)
        {
            event2Lancer = false;
            porteEntreeSalle2.gameObject.tag = "Interactif";
            porteSortieSalle2.gameObject.tag = "Interactif";
        }

        if (event3Lancer && countElite == 0)
        {
            event3Lancer = false;
            porteEntreeSalle3.gameObject.tag = "Interactif";
            porteSortieSalle3.gameObject.tag = "Interactif";
        }

        // Phase 1 ends when all four rift mages are counted. The shield is dropped, its break
        // effect shown and the attractor turned off. The boss is then forced into FIREBALL with
        // its phase flags swapped. CrossFadeAlpha(1, 0) snaps the text fully visible before the
        // new line is set, and it then fades out over 8 s.
        if (eventBossPhase1 && countMageFaille == 0)
        {
            magicShield.SetActive(false);
            FX_shieldDown.SetActive(true);
            particuleAttractor.SetActive(false);
            _pantheraFaille.state = PantheraFailleAI.FSMState.FIREBALL;
            _pantheraFaille.phase1 = false;
            _pantheraFaille.phase2 = true;
            dialogueText.CrossFadeAlpha(1, 0, false);
            dialogueText.text = LocalizationManager.instance.GetLocalizedValue(dialKeyPhase2);
            dialogueText.CrossFadeAlpha(0, 8, false);
            eventBossPhase1 = false;
        }
    }
    #endregion

    #region TrialEvents
    public void StartEventSalle1()
    {
        // cameraClipping is looked up by name here and in StartEventBoss. SalleBoss and DeathCo
        // switch it off and on, so it must be assigned before they run.
        cameraClipping = GameObject.Find("CameraClipping");
        StartCoroutine("Salle1CO");
    }

    public void StartEventSalle2()
    {        
        StartCoroutine("Salle2CO");
    }

    public void StartEventSalle3()
    {
        StartCoroutine("Salle3CO");
    }

    public void StartEventBoss()
    {
        cameraClipping = GameObject.Find("CameraClipping");
        // The boss gets the Player-tagged object's stats as its target before the cinematic
        // starts.
        _pantheraFaille._playerTarget = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStats>();
        StartCoroutine("SalleBoss");
        eventBossPhase1 = true;
    }

    /// <summary>
    /// Timeline: at 0 s the door closes and the dialogue appears; at 10 s, when the fade ends, the
    /// warriors spawn; at 12 s Yselda teleports; at 14 s she is hidden.
    /// </summary>
    IEnumerator Salle1CO()
    {
        event1Lancer = true;
        porteEntreeSalle1.Interaction();
        porteEntreeSalle1.gameObject.tag = "Untagged";
        porteSortieSalle1.gameObject.tag = "Untagged";

        // The colour is set again on every event so the line is always orange, whatever colour the
        // text had before.
        dialogueText.color = new Color (1f, 0.5f, 0f);
        
        dialogueText.CrossFadeAlpha(1, 0, false);
        dialogueText.text = LocalizationManager.instance.GetLocalizedValue(dialKeySalle1);
        dialogueText.CrossFadeAlpha(0, 10, false);

        yield return new WaitForSeconds(10);

        guerrier1.SetActive(true);
        guerrier2.SetActive(true);
        guerrier3.SetActive(true);

        yield return new WaitForSeconds(2);
        _yseldaAI1.yseldaState = YseldaAI.FSMYseldaState.TP;
        yield return new WaitForSeconds(2);
        _yseldaAI1.gameObject.SetActive(false);
    }

    /// <summary>
    /// Same timeline as Salle1CO, with the room 2 doors, dialogue key, mages and Yselda.
    /// </summary>
    IEnumerator Salle2CO()
    {
        event2Lancer = true;
        porteEntreeSalle2.Interaction();
        porteEntreeSalle2.gameObject.tag = "Untagged";
        porteSortieSalle2.gameObject.tag = "Untagged";

        dialogueText.color = new Color(1f, 0.5f, 0f);

        dialogueText.CrossFadeAlpha(1, 0, false);
        dialogueText.text = LocalizationManager.instance.GetLocalizedValue(dialKeySalle2);
        dialogueText.CrossFadeAlpha(0, 10, false);

        yield return new WaitForSeconds(10);

        mage1.SetActive(true);
        mage2.SetActive(true);
        mage3.SetActive(true);

        yield return new WaitForSeconds(2);
        _yseldaAI2.yseldaState = YseldaAI.FSMYseldaState.TP;
        yield return new WaitForSeconds(2);
        _yseldaAI2.gameObject.SetActive(false);
    }

    /// <summary>
    /// Same timeline as Salle1CO, with the room 3 doors, dialogue key, elites and Yselda.
    /// </summary>
    IEnumerator Salle3CO()
    {
        event3Lancer = true;
        porteEntreeSalle3.Interaction();
        porteEntreeSalle3.gameObject.tag = "Untagged";
        porteSortieSalle3.gameObject.tag = "Untagged";

        dialogueText.color = new Color(1f, 0.5f, 0f);

        dialogueText.CrossFadeAlpha(1, 0, false);
        dialogueText.text = LocalizationManager.instance.GetLocalizedValue(dialKeySalle3);
        dialogueText.CrossFadeAlpha(0, 10, false);

        yield return new WaitForSeconds(10);

        elite1.SetActive(true);
        elite2.SetActive(true);
        elite3.SetActive(true);

        yield return new WaitForSeconds(2);
        _yseldaAI3.yseldaState = YseldaAI.FSMYseldaState.TP;
        yield return new WaitForSeconds(2);
        _yseldaAI3.gameObject.SetActive(false);
    }

    /// <summary>
    /// Freezes the player for 10 s through the controller's string-named coroutine, matching the 10
    /// s wait below. It hides the HUD and swaps the clipping camera for the cinematic camera, then
    /// restores both after the dialogue. Only then does it switch off the syphon effect and send
    /// the boss into FIREBALL.
    /// </summary>
    IEnumerator SalleBoss()
    {
        Debug.Log("1 - start co salleboss");

        GameObject.FindGameObjectWithTag("Player").GetComponent<FPScontroller>().StartCoroutine("ImmobilisationCO", 10f);
        playerCanvas.enabled = false;
        dialogueCanvas.SetActive(true);
        cameraCin.SetActive(true);
        cameraClipping.SetActive(false);

        porteBoss.Interaction();
        porteBoss.gameObject.tag = "Untagged";
        dialogueCanvasText.color = new Color(1f, 0.5f, 0f);

        dialogueCanvasText.CrossFadeAlpha(1, 0, false);
        dialogueCanvasText.text = LocalizationManager.instance.GetLocalizedValue(dialKeySalleBoss);
        dialogueCanvasText.CrossFadeAlpha(0, 10, false);

        yield return new WaitForSeconds(10);
        playerCanvas.enabled = true;
        dialogueCanvas.SetActive(false);
        cameraCin.SetActive(false);
        cameraClipping.SetActive(true);

        PSsyphon.SetActive(false);

        _pantheraFaille.state = PantheraFailleAI.FSMState.FIREBALL;
    }
    #endregion

    /// <summary>
    /// Timeline: at 0 s the boss plays "Syphon" and the first line is shown; at 10 s the death
    /// particles appear, the rift is removed, "Rayon" plays and the second line is shown; at 20 s
    /// "Syphon" plays again with the third line; at 23 s the explosion replaces the particles, the
    /// boss is destroyed and the fade image is shown; at 25 s the scene with build index 21 loads.
    /// </summary>
    public IEnumerator DeathCo()
    {
        Debug.Log("start co death");
        _pantheraFaille.anim.Play("Syphon");
        playerCanvas.enabled = false;
        dialogueCanvas.SetActive(true);
        cameraCin.SetActive(true);
        cameraClipping.SetActive(false);

        GameObject.FindGameObjectWithTag("Player").GetComponent<FPScontroller>().StartCoroutine("ImmobilisationCO", 10f);

        dialogueCanvasText.color = new Color(1f, 0.5f, 0f);

        dialogueCanvasText.CrossFadeAlpha(1, 0, false);
        dialogueCanvasText.text = LocalizationManager.instance.GetLocalizedValue(dialKeyDeath1);
        dialogueCanvasText.CrossFadeAlpha(0, 10, false);

        yield return new WaitForSeconds(10);

        ps_deathParticules.SetActive(true);
        faille.SetActive(false);
        PSsyphon.SetActive(false);
        _pantheraFaille.anim.Play("Rayon");

        dialogueCanvasText.CrossFadeAlpha(1, 0, false);
        dialogueCanvasText.text = LocalizationManager.instance.GetLocalizedValue(dialKeyDeath2);
        dialogueCanvasText.CrossFadeAlpha(0, 10, false);

        yield return new WaitForSeconds(10);

        _pantheraFaille.anim.Play("Syphon");

        dialogueCanvasText.CrossFadeAlpha(1, 0, false);
        dialogueCanvasText.text = LocalizationManager.instance.GetLocalizedValue(dialKeyDeath3);
        dialogueCanvasText.CrossFadeAlpha(0, 10, false);

        // Only 3 s pass before the explosion, so the third line is cut off partway through its 10
        // s fade.
        yield return new WaitForSeconds(3);

        ps_deathParticules.SetActive(false);
        ps_explosionsParticules.SetActive(true);
        _pantheraFaille.DestroyObject();

        imageFade.SetActive(true);

        // Sets bestiary slot 13 on the PlayerData attached to the "LocalizationManager" object,
        // then saves. This order puts the unlock into the save before the scene changes.
        GameObject.Find("LocalizationManager").GetComponent<PlayerData>().SL_bestiaireUnlock[13] = true;
        GameObject.FindGameObjectWithTag("Player").GetComponent<SaveAndLoadSystem>().Save();

        yield return new WaitForSeconds(2);
        SceneManager.LoadScene(21);
    }
}
