/*
 * Spawns a boulder prefab at this object's position on a randomized timer, and flags the linked
 * trap master when the player enters this object's trigger.
 */
using UnityEngine;

public class BoulesSpawner : MonoBehaviour
{
    public GameObject boulePrefab;
    public float spawnRateRandom;
    public PiegeBouleLev5DeclencheurTrigger piegeBouleMaster;

    /// <summary>
    /// Seconds since the last spawn. It is reset to 0 after each spawn.
    /// </summary>
    float timer;

    void Start()
    {
        
    }

    
    void Update()
    {
        timer += Time.deltaTime;

        // The first spawn waits for the Inspector value of spawnRateRandom. Each later gap is
        // redrawn between 2.5 and 3.5 seconds.
        if (timer > spawnRateRandom)
        {
            BouleInstanciate();
            timer = 0;
        }
    }

    public void BouleInstanciate()
    {
        GameObject boulePS = Instantiate(boulePrefab);
        boulePS.transform.position = this.transform.position;
        spawnRateRandom = Random.Range(2.5f, 3.5f);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            piegeBouleMaster.playerEnHaut = true;
        }
    }

}
