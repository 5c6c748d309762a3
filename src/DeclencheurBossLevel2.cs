using UnityEngine;

/// <summary>
/// Starts the level 2 boss event when the player enters; once the manager has reset the event and
/// switched this trigger on again, an entry restarts it without the cutscene.
/// </summary>
public class DeclencheurBossLevel2 : MonoBehaviour
{
    public Level2Manager _level2Manager;
    private bool eventLancer;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            if (eventLancer)
                _level2Manager.RestartEventEldric();
            else
                _level2Manager.StartEventEldric();
            eventLancer = true;
        }
    }
}
