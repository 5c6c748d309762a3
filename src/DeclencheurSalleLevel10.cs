using UnityEngine;

/// <summary>
/// Starts the trial of its level 10 room (salle 1 to 3), or the boss event (salle 0), once, when
/// the player enters.
/// </summary>
public class DeclencheurSalleLevel10 : MonoBehaviour
{
    public Level10Manager _level10Manager;
    public int salle;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            if (salle == 1)
                _level10Manager.StartEventSalle1();
            else if (salle == 2)
                _level10Manager.StartEventSalle2();
            else if (salle == 3)
                _level10Manager.StartEventSalle3();
            else
                _level10Manager.StartEventBoss();
            gameObject.SetActive(false);
        }
    }
}
