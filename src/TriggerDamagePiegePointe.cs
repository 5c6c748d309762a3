/*
 * Spike trap: while the player is inside, a coroutine deals damage every 0.8 seconds; for example,
 * staying 2 seconds gives hits at 0, 0.8 and 1.6.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TriggerDamagePiegePointe : MonoBehaviour
{
    public PlayerStats _playerStats;
    public bool playerInTrigger;
    public bool degatsInfliger;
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
            playerInTrigger = true;
            // degatsInfliger stays true while a loop runs, so re-entering then starts no second
            // loop; the running loop carries on if playerInTrigger is true again at its next
            // check.
            if (!degatsInfliger)
            {
                StartCoroutine("DamagePerSeconde");
            }
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            playerInTrigger = false;
        }
    }

    IEnumerator DamagePerSeconde()
    {
        while (playerInTrigger)
        {
            Debug.Log("coroutine turn");
            degatsInfliger = true;
            GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStats>().TakeDamage();
            yield return new WaitForSeconds(0.8f);

        }
        degatsInfliger = false;
    }
}
