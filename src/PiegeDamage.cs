/*
 * Knocks the player back once on collision. It disables the CharacterController, pushes the
 * Rigidbody away from the trap, starts FPScontroller's ImmobilisationCO with 2 seconds and deals
 * damage a single time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PiegeDamage : MonoBehaviour
{
    public float force;
    public bool degatsinfliger;
    private bool piegeActif = true;

    void Start()
    {
      
    }

    // Update is called once per frame
    void Update()
    {
    }
    /// <summary>
    /// Must be started with StartCoroutine; five seconds later it disarms the trap for good.
    /// </summary>
    public IEnumerator ColliderActive()
    {
       
        yield return new WaitForSeconds(5f);
        piegeActif = false;
        enabled = false;
      
    }

    void OnCollisionEnter(Collision c)
    {
        
        if(piegeActif)
        {
            if (c.gameObject.CompareTag("Player"))
            {
                piegeActif = false;
                c.gameObject.GetComponent<CharacterController>().enabled = false;
                Vector3 vectorForce = (c.transform.position - transform.position);
                // Normalizing keeps the push strength equal to force whatever the distance, so an
                // offset of (3,0,4) becomes (0.6,0,0.8).
                vectorForce = vectorForce.normalized;
                c.gameObject.GetComponent<Rigidbody>().AddForce(vectorForce * force);
                c.gameObject.GetComponent<FPScontroller>().StartCoroutine("ImmobilisationCO", 2f);
                if (!degatsinfliger)
                {
                    c.gameObject.GetComponent<PlayerStats>().TakeDamage();
                    this.enabled = false;
                    degatsinfliger = true;


                }
            }

        }
        
    }

}
