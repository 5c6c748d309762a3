using UnityEngine;

/// <summary>
/// Sits on a child trigger of the enemy and reports player contact to the parent EnemyClasse.
/// </summary>
public class EnemyTriggerDamage : MonoBehaviour
{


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

            // Searches up from this object, so the trigger must be a child of the enemy.
            GetComponentInParent<EnemyClasse>().PlayerDamage();

        }
    }
}
