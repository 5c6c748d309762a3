/*
 * Runs the end-of-level flow from Level8BisManager.missionTerminer. When the player enters, the
 * panel opens; on success the bonus panel and the Bis save button appear along with success text,
 * next level and cleared-level index. On failure only the failure text and next level are set, and
 * the bonus panel is hidden. Leaving the trigger hides the panel.
 */
using UnityEngine;
using TMPro;

public class FinDeNiveau8Bis : MonoBehaviour
{
    
    public Level8BisManager _level8BisManager;

    public string nextLevel;
    public GameObject panelFinDeNiveau;
    public int indexClearedLevelBis;
    public TMP_Text panelFinDeNiveauTextInfo;
    public string KeyMissionSucces;
    public string KeyMissionFailed;

    public GameObject boutonSaveLevel;
    public GameObject boutonSaveLevelBis;

    //pour empecher d'aller sur le panel de fin de niveau sans avoir tous tué
    public GameObject panelBonus;

    private void Start()
    {
        // Both save buttons start hidden; only the success branch shows the Bis one.
        boutonSaveLevel.SetActive(false);
        boutonSaveLevelBis.SetActive(false);
    }

    void Update()
    {
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            panelFinDeNiveau.SetActive(true);
            if (_level8BisManager.missionTerminer)
            {
                panelBonus.SetActive(true);
                // Nothing in this class hides boutonSaveLevelBis again, so once shown it stays
                // active after the player leaves or re-enters.
                boutonSaveLevelBis.SetActive(true);
                panelFinDeNiveauTextInfo.text = LocalizationManager.instance.GetLocalizedValue(KeyMissionSucces);
                panelFinDeNiveau.GetComponent<PanelFinDeNiveau>().nextLevel = nextLevel;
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

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            panelFinDeNiveau.SetActive(false);
        }
    }
}
