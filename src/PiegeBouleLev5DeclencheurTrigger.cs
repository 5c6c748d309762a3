/*
 * Runs a zone challenge that the player must finish without losing health. Entering the trigger
 * records the player's health and starts the attempt. Update then fails it on any drop in health,
 * or succeeds once playerEnHaut is true, which shows the success image and disables the
 * BoxCollider. Leaving the zone restores the mission text and hides the failure image.
 */
using UnityEngine;
using UnityEngine.Events;
using TMPro;



public class PiegeBouleLev5DeclencheurTrigger : MonoBehaviour
{
    public PlayerStats _playerStats;
    public InteractionDeplacer _hersePiegeBoule;
    public GameObject bouleSpawner1, bouleSpawner2, bouleSpawner3, bouleSpawner4, bouleSpawner5;
    /// <summary>
    /// playerEnHaut is never assigned in this class, so only another script or the Inspector can
    /// set it to end the attempt in success.
    /// </summary>
    public bool playerToucher, epreuveEnCour,playerEnHaut;
    public InteractionDeplacer herse;
    public bool missionReussie;
    /// <summary>
    /// Health recorded on entry. Any later value below it counts as a hit: entering with 3 and
    /// dropping to 2 fails the attempt.
    /// </summary>
    public int playerHealthDebut;

    //UI MISSION
    public GameObject panelMission;
    public TMP_Text textMission;
    public GameObject imageEchecMission;
    public GameObject imageSuccesMission;
    public string keyLocalizedTextMission;
    public GameObject counterComponent;
    public string KeyMissionSucces, KeyMissionFailed, KeyRestartMissionLevel5Bis;



    void Start()
    {
        panelMission.SetActive(true);
        counterComponent.SetActive(false);
        imageEchecMission.SetActive(false);
        imageSuccesMission.SetActive(false);
        textMission.text = LocalizationManager.instance.GetLocalizedValue(keyLocalizedTextMission);
    }

    // Update is called once per frame
    void Update()
    {
        if(epreuveEnCour)
        {
            Debug.Log("epreuve en cours");
            if(!playerEnHaut)
            {
                if (_playerStats.healthPoint < playerHealthDebut)
                {
                    Debug.Log("player toucher");
                    // Clearing the flag before calling EchecMission stops the failure from firing
                    // again on every following frame.
                    epreuveEnCour = false;
                    EchecMission();
                }
            }
            else
            {
                ReussiteMission();
                epreuveEnCour = false;
            }
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.CompareTag("Player"))
        {
            // Looks up the tagged player globally instead of using other, and re-records health on
            // each entry, so re-entering after a failure starts a fresh attempt from the current
            // health.
            _playerStats = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStats>();
            playerHealthDebut = _playerStats.healthPoint;
            epreuveEnCour = true;
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if(other.gameObject.CompareTag("Player"))
        {
            ResetMission();
        }
    }

    public void EchecMission()
    {
        Debug.Log("EchecMission");
        textMission.text = LocalizationManager.instance.GetLocalizedValue(KeyRestartMissionLevel5Bis);
        imageEchecMission.SetActive(true);
        if (_hersePiegeBoule.ouvert)
        {
            herse.Interaction();
        }
    }

    void ReussiteMission()
    {
        textMission.text = LocalizationManager.instance.GetLocalizedValue(KeyMissionSucces);
        imageSuccesMission.SetActive(true);
        missionReussie = true;
        GetComponent<BoxCollider>().enabled = false;
    }
    void ResetMission()
    {
        Debug.Log("ResetMission");
        epreuveEnCour = false;
        imageEchecMission.SetActive(false);
        textMission.text = LocalizationManager.instance.GetLocalizedValue(keyLocalizedTextMission);
        if (!_hersePiegeBoule.ouvert)
        {
            herse.Interaction();
        }

    }
}
