/*
 * Springs a one-time trap when the player enters. The grille's Rigidbody is handed to physics, the
 * trigger collider is disabled, and a coroutine spawns three creebs at the spawner 1, 3 and 5
 * seconds later. It freezes the grille again just before the second spawn. Each creeb is given the
 * player as its target and set straight to chasing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PiegeSpawnCreebs : MonoBehaviour
{
    public Rigidbody grilleRB;
    public Transform spawner;
    public GameObject creebPrefab;
    PlayerStats _playerTarget;

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
    }
    IEnumerator ActivateCreebs()
    {
        // The player is found before the first wait, so the target is already set when the first
        // creeb spawns.
        _playerTarget = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStats>();
        Debug.Log("start creeb");
        yield return new WaitForSeconds(1f);
        InstanciateCreeb();
        yield return new WaitForSeconds(2f);
        grilleRB.isKinematic = true;
        InstanciateCreeb();
        yield return new WaitForSeconds(2f);
        InstanciateCreeb();
    }
    void InstanciateCreeb()
    {
        GameObject clone = Instantiate(creebPrefab, spawner.position, Quaternion.identity);
        CreebsAI _creebAI = clone.GetComponent<CreebsAI>();
        _creebAI._playerTarget = _playerTarget;
        _creebAI.playerDetected = true;
        _creebAI.creebState = CreebsAI.FSMCreebState.CHASE;
      
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            grilleRB.isKinematic = false;
            StartCoroutine(ActivateCreebs());
            GetComponent<BoxCollider>().enabled = false;
        }
    }
}
