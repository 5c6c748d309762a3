using UnityEngine;

/// <summary>
/// Starts the level 3 boss event when the player enters.
/// </summary>
public class DeclencheurBossLevel3 : MonoBehaviour
{
    public Level3Manager _level3Manager;

    // Start is called before the first frame update
    void Start()
    {
        
    }
    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
           // The trigger stays active, so each time the player enters it calls StartEvent again.
           _level3Manager.StartEvent();

        }

    }
}
