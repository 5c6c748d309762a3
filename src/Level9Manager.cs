using UnityEngine;
using TMPro;

/// <summary>
/// Level 9: holds the player still during Panthera's cutscene, then wakes Brogan; sends an elite
/// each time Brogan goes to recharge, and opens the way out when he dies.
/// </summary>
public class Level9Manager : MonoBehaviour
{
    public BroganAI _broganAI;
    public FPScontroller _fpsController;
    public GameObject elitePrefab;
    public GameObject eliteSpawnPoint;
    public InteractionDeplacer herseSortie;
    public TMP_Text dialogueText;
    public string keyFin;

    void Start()
    {
        dialogueText = GameObject.FindGameObjectWithTag("Canvas").transform.Find("DialoguePanel").GetComponent<TMP_Text>();
        // The player is spawned by GameManager, which must have started first. Brogan stays
        // inactive in the scene until the cutscene ends.
        _fpsController = GameObject.FindGameObjectWithTag("Player").GetComponent<FPScontroller>();
        _fpsController.immobiliser = true;
    }

    public void EndCinematic()
    {
        _fpsController.immobiliser = false;
        _broganAI.gameObject.SetActive(true);
    }

    public void SpawnElite()
    {
        Instantiate(elitePrefab, eliteSpawnPoint.transform.position, Quaternion.identity);
    }

    public void EventTerminer()
    {
        Debug.Log("event terminer");
        herseSortie.Interaction();
        dialogueText.color = new Color(1, 0.5f, 0);
        dialogueText.CrossFadeAlpha(1, 0.0f, false);
        dialogueText.text = LocalizationManager.instance.GetLocalizedValue(keyFin);
        dialogueText.CrossFadeAlpha(0, 8.0f, false);
    }
}
