/*
 * Shows the SpetreSauver count on a mission panel and switches to the success message once it
 * reaches four.
 */
using UnityEngine;
using TMPro;

public class Level8BisManager : MonoBehaviour
{
    public GameObject panelMission;
    public GameObject imageSuccesMission, imageEchecMission;
    public TMP_Text counterText, textMission;

    public string keyMissionObjectif;
    public string keyMissionSucces;
    public string KeyMissionFailed;
    public bool missionTerminer;
    public int SpetreSauver;
    // Start is called before the first frame update
    void Start()
    {
        panelMission.SetActive(true);
        counterText = panelMission.transform.GetChild(0).GetComponent<TMP_Text>();
        imageEchecMission.SetActive(false);
        imageSuccesMission.SetActive(false);
        textMission.text = LocalizationManager.instance.GetLocalizedValue(keyMissionObjectif);
    }

    // Update is called once per frame
    void Update()
    {
        // Because of >=, counts above four also succeed, and the branch runs again every frame
        // afterwards, rewriting the same text each time.
        if (SpetreSauver >= 4)
        {
            imageSuccesMission.SetActive(true);
            textMission.text = LocalizationManager.instance.GetLocalizedValue(keyMissionSucces);
            missionTerminer = true;
            counterText.text = string.Empty;
        }
        else
        {
            counterText.text = SpetreSauver + "";
        }
    }
}
