/*
 * A trigger that plays the "PiegePointe" animation on a spike trap and its sound when the player
 * enters. It then disables its own BoxCollider for 5 seconds so the trap cannot fire again until
 * it rearms.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DeclancheurPiegePointes : MonoBehaviour
{
    public GameObject piegeAanimer;
    public AudioSource audioComponent;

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
        if(other.CompareTag("Player"))
        {
            piegeAanimer.GetComponent<Animator>().Play("PiegePointe");
            audioComponent.Play();
            StartCoroutine(DesactiveTrigger());
        }
    }

    IEnumerator DesactiveTrigger()
    {
        // The collider is turned off before the wait, so during the cooldown no trigger events
        // reach this object.
        this.GetComponent<BoxCollider>().enabled = false;
        yield return new WaitForSeconds(5f);
        this.GetComponent<BoxCollider>().enabled = true;
    }
}
