using UnityEngine;

public class SlashDamageTrigger : MonoBehaviour
{
    private bool playerToucher;
    private Collider player;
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
            playerToucher = true;
            player = other;
            // Damage is dealt in OnDestroy, after the trap removes itself, so it can hit only
            // once.
            Destroy(this.gameObject);
        }
    }
    private void OnDestroy()
    {
        if (playerToucher)
        {
            player.GetComponent<PlayerStats>().TakeDamage();
        }
    }
}
