/*
 * Fills the end-of-level panel from the missionReussie flag of a PiegeBouleLev5DeclencheurTrigger.
 * When the player enters, success shows the bonus object and sets the next level and cleared-level
 * index. Failure shows failure text and sets only the next level.
 */
using UnityEngine;
using TMPro;

public class FinDeNiveau5Bis : MonoBehaviour
{
    public PiegeBouleLev5DeclencheurTrigger _piegeBouleLev5;
    public GameObject bonusLevelBis;

    public string nextLevel;
    public GameObject panelFinDeNiveau;
    public int indexClearedLevelBis;
    public TMP_Text panelFinDeNiveauTextInfo;
    public string KeyMissionSucces;
    public string KeyMissionFailed;

    public GameObject boutonSaveLevel;
    public GameObject boutonSaveLevelBis;

    private void Start()
    {
        boutonSaveLevel.SetActive(false);
    }

    void Update()
    { }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            panelFinDeNiveau.SetActive(true);
            // The flag is read on each entry, so the outcome shown follows the trap's state at
            // that moment.
            if (_piegeBouleLev5.missionReussie)
            {
                // bonusLevelBis is only ever activated here and never hidden again, so it stays
                // shown after the player leaves the trigger.
                bonusLevelBis.SetActive(true);
                panelFinDeNiveauTextInfo.text = LocalizationManager.instance.GetLocalizedValue(KeyMissionSucces);
                panelFinDeNiveau.GetComponent<PanelFinDeNiveau>().nextLevel = nextLevel;
                panelFinDeNiveau.GetComponent<PanelFinDeNiveau>().indexClearedLevel = indexClearedLevelBis;
            }
            else
            {
                panelFinDeNiveauTextInfo.text = LocalizationManager.instance.GetLocalizedValue(KeyMissionFailed);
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
