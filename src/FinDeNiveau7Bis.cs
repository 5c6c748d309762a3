/*
 * Chooses the end-of-level panel content from the missionReussi flag of a Level7BisManager. When
 * the player enters, success sets the text, next level and cleared-level index and shows the bonus
 * panel. Failure sets failure text and only the next level, and hides the bonus panel. Leaving the
 * trigger hides the panel.
 */
using UnityEngine;
using TMPro;

public class FinDeNiveau7Bis : MonoBehaviour
{
    
    public Level7BisManager _level7BisManager;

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
        boutonSaveLevel.SetActive(false);
    }

    void Update()
    {
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            panelFinDeNiveau.SetActive(true);
            // The flag is read at each entry rather than cached, so finishing the mission after a
            // first visit changes what the next visit shows.
            if (_level7BisManager.missionReussi)
            {
                panelFinDeNiveauTextInfo.text = LocalizationManager.instance.GetLocalizedValue(KeyMissionSucces);
                panelFinDeNiveau.GetComponent<PanelFinDeNiveau>().nextLevel = nextLevel;
                panelFinDeNiveau.GetComponent<PanelFinDeNiveau>().indexClearedLevel = indexClearedLevelBis;
                panelBonus.SetActive(true);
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
