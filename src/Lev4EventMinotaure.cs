/*
 * When the player enters this trigger, an armor enemy is sent to a stop waypoint with its light
 * on, and the trigger's BoxCollider is disabled so the event fires once. A coroutine then opens a
 * door after five seconds, activates the minotaur, and a second later aims the armor at
 * directionMinotaure.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Lev4EventMinotaure : MonoBehaviour
{
    public EnemyArmureVideAI _armureAI;
    public GameObject armorWaypoint, minotaure;
    public InteractionClasse _porteAOuvrir;
    public GameObject wpStopMinotaure;
    public GameObject directionMinotaure;
    
    void Start()
    {
    }

    void Update()
    {
    }

    IEnumerator EventMinotaure()
    {
        yield return new WaitForSeconds(5f);
        _porteAOuvrir.Interaction();
        minotaure.SetActive(true);
        yield return new WaitForSeconds(1f);
        _armureAI.playerTarget = directionMinotaure;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            _armureAI.StopAllCoroutines();

            _armureAI.wayPoint = wpStopMinotaure;
            _armureAI.magicLight.SetActive(true);
            _armureAI.moveToMinotaure = true;
            StartCoroutine(EventMinotaure());
            // The coroutine runs on this component, so disabling the collider does not stop it.
            GetComponent<BoxCollider>().enabled = false;
        }
    }
}
