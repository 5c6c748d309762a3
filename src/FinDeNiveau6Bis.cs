/*
 * Runs a destroy-the-grimoires objective. GrimmoireDetruit is public and is not called in this
 * class; each call lowers the counter shown on the mission panel. When the counter reaches zero,
 * it hides the counter, shows the success image and text, and sets missionTerminer. Entering this
 * trigger opens the end-of-level panel with success or failure content depending on that flag, and
 * leaving hides it.
 */
using UnityEngine;
using TMPro;

public class FinDeNiveau6Bis : MonoBehaviour
{
    public GameObject panelMission;
    public TMP_Text textMission;
    public GameObject imageEchecMission, imageSuccesMission, counterComponent;
    public string keyLocalizedTextMission;
    public string keyLocalizedSuccesMission;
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

    public bool missionTerminer;

    //pour empecher d'aller sur le panel de fin de niveau sans avoir tous tué
    public GameObject panelBonus;

    /// <summary>
    /// Public, so an inspector value replaces the 5 set here; Start displays it before any grimoire
    /// is counted.
    /// </summary>
    public int grimmoireCount = 5;

    private void Start()
    {
        panelMission.SetActive(true);
        counterComponent.SetActive(true);
        boutonSaveLevel.SetActive(false);
        imageEchecMission.SetActive(false);
        imageSuccesMission.SetActive(false);
        counterComponent.GetComponent<TMP_Text>().text = grimmoireCount.ToString();
        textMission.text = LocalizationManager.instance.GetLocalizedValue(keyLocalizedTextMission);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            panelFinDeNiveau.SetActive(true);
            // missionTerminer is public, so besides GrimmoireDetruit it can also be set from the
            // inspector or by other scripts.
            if (missionTerminer)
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

    void Update()
    {
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            panelFinDeNiveau.SetActive(false);
        }
    }

    /// <summary>
    /// Each call subtracts one and updates the counter text before the zero check. Example: from 5,
    /// the fifth call reaches 0 and completes the mission. Further calls keep lowering the stored
    /// count but do not repeat the success steps, because the test is for exactly 0.
    /// </summary>
    public void GrimmoireDetruit()
    {
        grimmoireCount--;
        counterComponent.GetComponent<TMP_Text>().text = grimmoireCount.ToString();
        if (grimmoireCount == 0)
        {
            counterComponent.SetActive(false);
            missionTerminer = true;
            imageSuccesMission.SetActive(true);
            textMission.text = LocalizationManager.instance.GetLocalizedValue(keyLocalizedSuccesMission);
        }
    }
}
