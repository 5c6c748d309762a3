using UnityEngine;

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

    void Start()
    {
        // The player is spawned by GameManager, which must have started first. Brogan stands in
        // the scene during the cutscene, his eyes lit by Panthera, with BroganAI disabled until it
        // ends.
        _fpsController = GameObject.FindGameObjectWithTag("Player").GetComponent<FPScontroller>();
        _fpsController.immobiliser = true;
    }

    public void EndCinematic()
    {
        _fpsController.immobiliser = false;
        _broganAI.enabled = true;
    }

    public void SpawnElite()
    {
        Instantiate(elitePrefab, eliteSpawnPoint.transform.position, Quaternion.identity);
    }

    public void EventTerminer()
    {
        Debug.Log("event terminer");
        // The end line is Brogan's death line, shown by BroganAI.Death just before this call.
        herseSortie.Interaction();
    }
}
