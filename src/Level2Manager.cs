/*
 * Drives a captain boss fight. StartEventEldric finds the player and runs a 20 s cinematic: it
 * moves the gate, freezes the player, plays two dialogue lines, then sets the captain to CHASE.
 * While the event runs, Update watches for two outcomes. If the captain's health drops to zero,
 * the gate moves again and the trigger stays off. If the player dies, the captain is destroyed,
 * and once the player is alive again ResetBossEvent respawns him and re-enables the trigger.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class Level2Manager : MonoBehaviour
{
    public GameObject dialogueCanvas;
    public TMP_Text dialogueCanvasText;
    public string dialKeyEventIntro1;
    public string dialKeyEventIntro2;
    public GameObject cameraCinIntro;
    public Canvas playerCanvas;

    public GameObject cameraCineEldric;
    public InteractionDeplacer bossHerse;
    public CapitaineAI _capitaineAI;
    public GameObject player;
    public PlayerStats _playerStats;
    public GameObject spawnCaptn;
    /// <summary>
    /// Gates the outcome checks in Update. It is set by StartEventBoss and RestartEventEldric and
    /// cleared by whichever outcome happens first.
    /// </summary>
    public bool eventEnCours;
    public GameObject triggerBoss;
    public string dialKeyBossEvent1;
    public string dialKeyBossEvent2;

    public EnemySpawner eldricSpawner;

    /// <summary>
    /// Holds the reset until the player is no longer dead, so the respawn happens after revival and
    /// not at the moment of death.
    /// </summary>
    public bool waitResurection;

    #region Update
    private void Start()
    {

    }

    void Update()
    {
        if (eventEnCours)
        {
            // On player death the captain is removed and the gate moved again with a second
            // Interaction call after the one at event start.
            if (_playerStats.playerDead)
            {
                waitResurection = true; 

                Destroy(_capitaineAI.gameObject);
                bossHerse.Interaction();
                eventEnCours = false;
            }

            if (_capitaineAI.health <= 0)
            {
                Debug.Log("eldric mort");
                bossHerse.Interaction();
                triggerBoss.SetActive(false);
                eventEnCours = false;
            }
        }

        // Checked outside the eventEnCours block because that flag is already false by the time
        // the player revives.
        if (waitResurection && !_playerStats.playerDead)
        {
            ResetBossEvent();
            waitResurection = false;
        }
    }
    #endregion

    #region Eldric Event
    public void StartEventEldric()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        _playerStats = player.GetComponent<PlayerStats>();
        StartCoroutine("StartEventBoss");
    }
    /// <summary>
    /// The trigger is disabled first so the player cannot start the event twice. The 20 s freeze
    /// covers both 10 s dialogue waits, after which control, HUD and cameras are restored together.
    /// </summary>
    IEnumerator StartEventBoss()
    {
        Debug.Log("start event boss");

        triggerBoss.SetActive(false);

        GameObject cameraClip = GameObject.Find("CameraClipping");
        eventEnCours = true;
        bossHerse.Interaction();
        player.GetComponent<FPScontroller>().StartCoroutine("ImmobilisationCO", 20f);
        _capitaineAI.captState = CapitaineAI.FSMcaptState.PROVOCATION;
        playerCanvas.enabled = false;
        dialogueCanvas.SetActive(true);
        cameraCineEldric.SetActive(true);
        cameraClip.SetActive(false);

        // Alpha is snapped to full and never faded here, so each line stays visible for its whole
        // 10 s.
        dialogueCanvasText.CrossFadeAlpha(1, 0, false);
        dialogueCanvasText.color = new Color(1f, 0.5f, 0f);
        dialogueCanvasText.text = LocalizationManager.instance.GetLocalizedValue(dialKeyBossEvent1);
        yield return new WaitForSeconds(10f);

        dialogueCanvasText.CrossFadeAlpha(1, 0, false);
        dialogueCanvasText.color = new Color(1f, 0.5f, 0f);
        dialogueCanvasText.text = LocalizationManager.instance.GetLocalizedValue(dialKeyBossEvent2);
        yield return new WaitForSeconds(10f);

        _capitaineAI.captState = CapitaineAI.FSMcaptState.CHASE;
        playerCanvas.enabled = true;
        dialogueCanvas.SetActive(false);
        cameraCineEldric.SetActive(false);
        cameraClip.SetActive(true);
    }
    public void ResetBossEvent()
    {
        Debug.Log("reset event boss");
        eldricSpawner.EnemySpawn();
        triggerBoss.SetActive(true);
    }
    /// <summary>
    /// Resumes the fight without the cinematic: it moves the gate and sends the captain straight to
    /// CHASE.
    /// </summary>
    public void RestartEventEldric()
    {
        Debug.Log("restart event boss");
        eventEnCours = true;
        triggerBoss.SetActive(false);
        bossHerse.Interaction();
        _capitaineAI.captState = CapitaineAI.FSMcaptState.CHASE;
    }
    public void EldricMort()
    {

    }
    #endregion
}
