using UnityEngine;

/// <summary>
/// Starts the level 7 boss event when the player enters, or resumes it once the manager has reset
/// the event and switched this trigger on again. The trigger goes off once entered.
/// </summary>
public class DeclencheurBossLevel7 : MonoBehaviour
{
    public Level7Manager _level7Manager;
    private bool eventLancer;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            if (eventLancer)
                _level7Manager.RepriseEvent();
            else
                _level7Manager.StartBossEvent();
            eventLancer = true;
            gameObject.SetActive(false);
        }
    }
}
