/*
 * Drives a boss fight around the YseldaAI character and golems placed at six spots. Each
 * ReleaseGolemSpot method aims one group at the player and switches it to chase; only spots D to F
 * also get a random speed and are recorded in _hommeGolemLiberer, the list that is paused on reset
 * and resumed later. StartBossEvent activates the spawners, calls Interaction on both gates,
 * starts Yselda's intro and sets eventEnCours. If the player then dies, Update schedules
 * ResetEvent, which restores the scene and re-arms the boss trigger; RepriseEvent resumes the
 * fight and EventTerminer closes it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class Level7Manager : MonoBehaviour
{
    public YseldaAI _yseldaAI;
    /// <summary>
    /// Every object in this list is activated when the boss event starts.
    /// </summary>
    public List<GameObject> bossGolemSpawnerListe = new List<GameObject>();
    /// <summary>
    /// Filled only by spots D to F; calling one of those methods again adds the same golems a
    /// second time.
    /// </summary>
    public List<HommeGolemAI> _hommeGolemLiberer = new List<HommeGolemAI>();
    public List<GameObject> hommeGolemSpotA = new List<GameObject>();
    public List<GameObject> hommeGolemSpotB = new List<GameObject>();
    public List<GameObject> hommeGolemSpotC = new List<GameObject>();
    public List<GameObject> hommeGolemSpotD = new List<GameObject>();
    public List<GameObject> hommeGolemSpotE = new List<GameObject>();
    public List<GameObject> hommeGolemSpotF = new List<GameObject>();

    /// <summary>
    /// Update reads _playerStats only while this is true, so it must be assigned before this flag
    /// is set.
    /// </summary>
    public bool eventEnCours;
    public PlayerStats _playerStats;
    public GameObject wpResetEvent;
    public InteractionDeplacer herseBoss1, herseBoss2;
    public GameObject triggerBoss;
    public TMP_Text dialogueText;
    public string keyDebut;
    public string keyFin;
    // Start is called before the first frame update
    void Start()
    {
        dialogueText = GameObject.FindGameObjectWithTag("Canvas").transform.Find("DialoguePanel").GetComponent<TMP_Text>();
    }

    // Update is called once per frame
    void Update()
    {
        // Clearing the flag right after starting the coroutine keeps one death from scheduling
        // more than one reset.
        if (eventEnCours && _playerStats.playerDead)
        {
            StartCoroutine("ResetEvent");
            eventEnCours = false;
        }

    }

    public void ReleaseGolemSpotA()
    {
        // Each release looks up the player again, so the golems target whatever object carries the
        // Player tag at that moment.
        _playerStats = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStats>();
        foreach(GameObject gameObject in hommeGolemSpotA)
        {
            HommeGolemAI humeGolemAI = gameObject.GetComponent<HommeGolemAI>();
            humeGolemAI._playerTarget = _playerStats;
            humeGolemAI.playerDetected = true;
            humeGolemAI.hommeGolemState = HommeGolemAI.FSMHommeGolemState.CHASE;
        }
    }
    public void ReleaseGolemSpotB()
    {
        _playerStats = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStats>();
        foreach (GameObject gameObject in hommeGolemSpotB)
        {
            HommeGolemAI humeGolemAI = gameObject.GetComponent<HommeGolemAI>();
            humeGolemAI._playerTarget = _playerStats;
            humeGolemAI.playerDetected = true;
            humeGolemAI.hommeGolemState = HommeGolemAI.FSMHommeGolemState.CHASE;
        }
    }
    public void ReleaseGolemSpotC()
    {
        _playerStats = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStats>();
        foreach (GameObject gameObject in hommeGolemSpotC)
        {
            HommeGolemAI humeGolemAI = gameObject.GetComponent<HommeGolemAI>();
            humeGolemAI._playerTarget = _playerStats;
            humeGolemAI.playerDetected = true;
            humeGolemAI.hommeGolemState = HommeGolemAI.FSMHommeGolemState.CHASE;
        }
    }
    public void ReleaseGolemSpotD()
    {
        _playerStats = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStats>();
        foreach (GameObject gameObject in hommeGolemSpotD)
        {
            HommeGolemAI humeGolemAI = gameObject.GetComponent<HommeGolemAI>();
            humeGolemAI._playerTarget = _playerStats;
            humeGolemAI.playerDetected = true;
            // Draws a separate speed between 1.5 and 2.5 for each golem in this group.
            humeGolemAI.chaseSpeed = Random.Range(1.5f, 2.5f);
            humeGolemAI.hommeGolemState = HommeGolemAI.FSMHommeGolemState.CHASE;
            _hommeGolemLiberer.Add(humeGolemAI);
        }
    }
    public void ReleaseGolemSpotE()
    {
        _playerStats = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStats>();
        foreach (GameObject gameObject in hommeGolemSpotE)
        {
            HommeGolemAI humeGolemAI = gameObject.GetComponent<HommeGolemAI>();
            humeGolemAI._playerTarget = _playerStats;
            humeGolemAI.playerDetected = true;
            humeGolemAI.chaseSpeed = Random.Range(1.5f, 2.5f);
            humeGolemAI.hommeGolemState = HommeGolemAI.FSMHommeGolemState.CHASE;
            _hommeGolemLiberer.Add(humeGolemAI);
        }
    }
    public void ReleaseGolemSpotF()
    {
        _playerStats = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStats>();
        foreach (GameObject gameObject in hommeGolemSpotF)
        {
            HommeGolemAI humeGolemAI = gameObject.GetComponent<HommeGolemAI>();
            humeGolemAI._playerTarget = _playerStats;
            humeGolemAI.playerDetected = true;
            humeGolemAI.chaseSpeed = Random.Range(1.5f, 2.5f);
            humeGolemAI.hommeGolemState = HommeGolemAI.FSMHommeGolemState.CHASE;
            _hommeGolemLiberer.Add(humeGolemAI);
        }
    }

    public void StartBossEvent()
    {
        foreach(GameObject gameObject in bossGolemSpawnerListe)
        {
            gameObject.SetActive(true);
        }
        // Assigned before eventEnCours is set below, which Update relies on when it checks for the
        // player's death.
        _playerStats = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStats>();
        herseBoss1.Interaction();
        herseBoss2.Interaction();
        // Runs IntroCO on the YseldaAI component, so the coroutine lives on that object and stops
        // with it.
        _yseldaAI.StartCoroutine("IntroCO");
        dialogueText.color = new Color(1, 0.5f, 0);
        // Shows the text at full opacity instantly; the later call fades it out over 8 seconds.
        dialogueText.CrossFadeAlpha(1, 0.0f, false);
        dialogueText.text = LocalizationManager.instance.GetLocalizedValue(keyDebut);
        dialogueText.CrossFadeAlpha(0, 8.0f, false);
        eventEnCours = true;
    }

    IEnumerator ResetEvent()
    {
        yield return new WaitForSeconds(1);
        Debug.Log("reset event");
        _yseldaAI.yseldaState = YseldaAI.FSMYseldaState.INTRO;
        _yseldaAI.gameObject.transform.position = wpResetEvent.transform.position;
        foreach(HommeGolemAI hommeGolemAI in _hommeGolemLiberer)
        {
            // Only golems from spots D to F are idled; groups A to C keep whatever state they
            // have.
            hommeGolemAI.hommeGolemState = HommeGolemAI.FSMHommeGolemState.IDLE;
        }
        herseBoss1.Interaction();
        herseBoss2.Interaction();
        // Re-enabling the trigger lets the fight be started again.
        triggerBoss.SetActive(true);
    }

    public void RepriseEvent()
    {
        herseBoss1.Interaction();
        herseBoss2.Interaction();
        // Unlike StartBossEvent, this neither reactivates spawners nor restarts IntroCO; Yselda is
        // only switched to IDLE.
        _yseldaAI.yseldaState = YseldaAI.FSMYseldaState.IDLE;
        eventEnCours = true;
        foreach (HommeGolemAI hommeGolemAI in _hommeGolemLiberer)
        {
            hommeGolemAI.hommeGolemState = HommeGolemAI.FSMHommeGolemState.CHASE;
        }
    }

    public void EventTerminer()
    {
        Debug.Log("event terminer");
        // Deactivating Yselda's object also stops any coroutine it is running.
        _yseldaAI.gameObject.SetActive(false);
        herseBoss1.Interaction();
        herseBoss2.Interaction();
        dialogueText.color = new Color(1, 0.5f, 0);
        dialogueText.CrossFadeAlpha(1, 0.0f, false);
        dialogueText.text = LocalizationManager.instance.GetLocalizedValue(keyFin);
        dialogueText.CrossFadeAlpha(0, 8.0f, false);
    }
}
