/*
 * Counts down a kill objective driven from outside the class. AddCountToKill is public and lowers
 * currentEnemyKill, then CheckSiToutLesEnemySontMort either refreshes the counter text or, at
 * zero, sets missionTerminer, shows the success image and text, and hides the counter. The
 * end-of-level trigger reads missionTerminer when the player enters to choose success or failure
 * content for PanelFinDeNiveau.
 */
using UnityEngine;
using TMPro;

public class FinDeNiveau9Bis : MonoBehaviour
{
    public GameObject panelMission;
    public TMP_Text textMissionComponent;
    public GameObject imageEchecMission, imageSuccesMission;
    public GameObject counterComponent;

    public string keyLocalizedSuccesMission;
    public string keyLocalizedEchecMission;
    public string keyMissionDescription;

    public bool missionTerminer;
    public string nextLevel;
    public GameObject panelFinDeNiveau;
    public int indexClearedLevelBis;
    public TMP_Text panelFinDeNiveauTextInfo;
    public string KeyMissionSuccesFin;
    public string KeyMissionFailedFin;

    public GameObject boutonSaveLevel;
    public GameObject boutonSaveLevelBis;

    /// <summary>
    /// Start displays countObjectifKill, while the countdown and later counter text use
    /// currentEnemyKill. Both come from the inspector, and success needs currentEnemyKill to start
    /// above zero so that decrements can land on exactly 0.
    /// </summary>
    public int countObjectifKill,currentEnemyKill;
    private void Start()
    {
        panelMission.SetActive(true);
        counterComponent.GetComponent<TMP_Text>().text = countObjectifKill.ToString();
        boutonSaveLevel.SetActive(false);
        imageEchecMission.SetActive(false);
        imageSuccesMission.SetActive(false);
        textMissionComponent.text = LocalizationManager.instance.GetLocalizedValue(keyMissionDescription);
    }

    void Update()
    {
    }

    public void AddCountToKill()
    {
        // Example: with currentEnemyKill at 3, two calls show 2 and then 1, and the third reaches
        // 0 and completes the mission.
        currentEnemyKill--;
        CheckSiToutLesEnemySontMort();
    }

    void CheckSiToutLesEnemySontMort()
    {
        if (currentEnemyKill == 0)
        {
            missionTerminer = true;
            imageSuccesMission.SetActive(true);
            counterComponent.SetActive(false);

            textMissionComponent.text = LocalizationManager.instance.GetLocalizedValue(keyLocalizedSuccesMission);
        }
        else {counterComponent.GetComponent<TMP_Text>().text = currentEnemyKill.ToString();}
    }
    
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            panelFinDeNiveau.SetActive(true);
            
            
            //si la mission est terminée
            if (missionTerminer)
            {
                panelFinDeNiveauTextInfo.text = LocalizationManager.instance.GetLocalizedValue(KeyMissionSuccesFin);
                panelFinDeNiveau.GetComponent<PanelFinDeNiveau>().nextLevel = nextLevel;
                panelFinDeNiveau.GetComponent<PanelFinDeNiveau>().indexClearedLevel = indexClearedLevelBis;
            }
            
            //sinon mission failed
            else
            {
                panelFinDeNiveauTextInfo.text = LocalizationManager.instance.GetLocalizedValue(KeyMissionFailedFin);
                // indexClearedLevel is not written on failure, so the panel keeps its previous
                // value.
                panelFinDeNiveau.GetComponent<PanelFinDeNiveau>().nextLevel = nextLevel;
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            panelFinDeNiveau.SetActive(false);
        }
    }
}
