/*
 * Tracks a mission that fails once any enemy in the list reports having detected the player, then
 * shows its outcome on the shared end-of-level panel. Start shows the mission text and hides the
 * counter, the save button and both result images. Update checks the enemies every frame until the
 * failure is recorded. Entering the trigger opens the panel with a success or failure message
 * chosen by that flag, and leaving hides it.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class FinDeNiveau2Bis : MonoBehaviour
{
    public GameObject panelMission;
    public TMP_Text textMission;

    public GameObject imageEchecMission;
    public GameObject imageSuccesMission;
    public GameObject counterComponent;

    public string keyLocalizedTextMission;
    public string keyLocalizedEchecMission;
    public bool echecMission;

    public string nextLevel;
    public GameObject panelFinDeNiveau;
    public int indexClearedLevelBis;
    public TMP_Text panelFinDeNiveauTextInfo;

    public string KeyMissionSucces;
    public string KeyMissionFailed;


    public GameObject boutonSaveLevel;
    public GameObject boutonSaveLevelBis;

    public GameObject panelBonus;

    /// <summary>
    /// Read every frame by Update; a null entry fails as soon as its playerDetected is read.
    /// </summary>
    public List<EnemyAI> enemyList = new List<EnemyAI>();

    // Start is called before the first frame update
    void Start()
    {
        panelMission.SetActive(true);
        counterComponent.SetActive(false);

        boutonSaveLevel.SetActive(false);

        imageEchecMission.SetActive(false);
        imageSuccesMission.SetActive(false);
        textMission.text = LocalizationManager.instance.GetLocalizedValue(keyLocalizedTextMission);
    }

    // Update is called once per frame
    void Update()
    {
        // Once echecMission is set the enemy loop no longer runs, so the failure text is written
        // only in the frame of detection; nothing in this class sets the flag back to false.
        if (echecMission == false)
        {
            foreach (EnemyAI script in enemyList)
            {
                if (script.playerDetected == true)
                {

                    EchecMission();
                    echecMission = true;
                }


            }
        }
    }

    private void EchecMission()
    {
        textMission.text = LocalizationManager.instance.GetLocalizedValue(keyLocalizedEchecMission);
        imageEchecMission.SetActive(true);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            panelFinDeNiveau.SetActive(true);

            if (echecMission == false)
            {
                panelFinDeNiveauTextInfo.text = LocalizationManager.instance.GetLocalizedValue(KeyMissionSucces);
                panelFinDeNiveau.GetComponent<PanelFinDeNiveau>().nextLevel = nextLevel;
                // Only the success branch passes the bis cleared-level index; the failure branch
                // leaves the panel's indexClearedLevel as it was and hides the bonus panel
                // instead.
                panelFinDeNiveau.GetComponent<PanelFinDeNiveau>().indexClearedLevel = indexClearedLevelBis;
               
            }
            else
            {
                panelFinDeNiveauTextInfo.text = LocalizationManager.instance.GetLocalizedValue(KeyMissionFailed);
                panelFinDeNiveau.GetComponent<PanelFinDeNiveau>().nextLevel = nextLevel;

                panelBonus.SetActive(false);
            }
        }
    }


    /// <summary>
    /// Hides the panel whether the mission succeeded or failed.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            panelFinDeNiveau.SetActive(false);
        }
    }
}
