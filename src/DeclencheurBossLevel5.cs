using UnityEngine;

/// <summary>
/// Sits on triggerDebutPhase1 or triggerDebutPhase2 of the Level5Manager: the first entry starts
/// that phase, later ones (after the manager enables the collider again) resume it. The collider
/// goes off once entered.
/// </summary>
public class DeclencheurBossLevel5 : MonoBehaviour
{
    public Level5Manager _level5Manager;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            BoxCollider declencheur = GetComponent<BoxCollider>();
            declencheur.enabled = false;
            if (declencheur == _level5Manager.triggerDebutPhase1)
            {
                if (_level5Manager.intro1Passer)
                    _level5Manager.ReprisePhase1();
                else
                    _level5Manager.LaunchBossEvent();
            }
            else if (_level5Manager.intro2Passer)
                _level5Manager.ReprisePhase2();
            else
                _level5Manager.LaunchBossEvent2();
        }
    }
}
