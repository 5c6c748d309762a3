/*
 * On the player's entry, this trigger disables its own box, then sets the player's healthPoint to
 * 0 (level7) or 4 (level8) before calling TakeDamage. Objects tagged Piege are destroyed.
 */
using UnityEngine;

public class TriggerMortInstantane : MonoBehaviour
{
    public int healthDeduction;
    public bool level7 = false;
    public bool level8 = false;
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
        if (other.gameObject.CompareTag("Player"))
        {
            GetComponent<BoxCollider>().enabled = false;
            PlayerStats _playerStats = other.GetComponent<PlayerStats>();
            if (level7)
            {
                _playerStats.healthPoint = 0;
                _playerStats.TakeDamage();
            }
            // Not an else: with both flags set, both run and the level8 value comes last; with
            // neither set, only the box is disabled.
            if (level8)
            {
                _playerStats.healthPoint = 4;
                _playerStats.TakeDamage();
            }
            
        }
        if (other.gameObject.CompareTag("Piege"))
        {
            Destroy(other.gameObject);
        }
    }
}
