/*
 * Shows the localized mission text at start with the counter and outcome images hidden. When the
 * player enters this trigger, it always opens the end-of-level panel with success text and hands
 * it the next level and the cleared-level index; there is no failure branch, and Update does
 * nothing.
 */
using UnityEngine;
using TMPro;

public class FinDeNiveau4Bis : MonoBehaviour
{
    public GameObject panelMission;
    public TMP_Text textMission;
    public GameObject imageEchecMission, imageSuccesMission;
    public string keyLocalizedTextMission;

    public string nextLevel;
    public GameObject panelFinDeNiveau;
    public GameObject counterComponent;
    public int indexClearedLevelBis;
    public TMP_Text panelFinDeNiveauTextInfo;
    public string KeyMissionSucces;

    public GameObject boutonSaveLevel;
    public GameObject boutonSaveLevelBis;

    private void Start()
    {
        panelMission.SetActive(true);
        counterComponent.SetActive(false);
        boutonSaveLevel.SetActive(false);
        imageEchecMission.SetActive(false);
        imageSuccesMission.SetActive(false);
        textMission.text = LocalizationManager.instance.GetLocalizedValue(keyLocalizedTextMission);
    }

    void Update()
    {
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            panelFinDeNiveau.SetActive(true);
            // No mission state is checked here, so every entry by the player counts as success.
            panelFinDeNiveauTextInfo.text = LocalizationManager.instance.GetLocalizedValue(KeyMissionSucces);
            
            panelFinDeNiveau.GetComponent<PanelFinDeNiveau>().nextLevel = nextLevel;
            panelFinDeNiveau.GetComponent<PanelFinDeNiveau>().indexClearedLevel = indexClearedLevelBis;
        }
    }

    //---- RESET LORSQU'ON QUITTE LA ZONE DE FIN ----
    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // Hides the panel only; the values already written into PanelFinDeNiveau remain.
            panelFinDeNiveau.SetActive(false);
        }
    }
}
