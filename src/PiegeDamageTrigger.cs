/*
 * Hurts a Player or Enemy entering this trigger, then disables its own BoxCollider for
 * timeStopDamage seconds (1 by default) so that one entry deals a single hit. COstopDamage turns
 * the collider back on afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PiegeDamageTrigger : MonoBehaviour
{
    BoxCollider bc;
    public float timeStopDamage=1;
    void Start()
    {
        bc = GetComponent<BoxCollider>();
    }

    // Update is called once per frame
    void Update()
    {

    }
    IEnumerator COstopDamage()
    {
        yield return new WaitForSeconds(timeStopDamage);
        bc.enabled = true;
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            bc.enabled = false;
            other.GetComponent<PlayerStats>().TakeDamage();
            StartCoroutine(COstopDamage());
            
        }
        else if (other.CompareTag("Enemy"))
        {
            bc.enabled = false;
            // Enemy-tagged objects are expected to carry EnemyArmureVideAI2, which receives the
            // trap damage.
            other.gameObject.GetComponent<EnemyArmureVideAI2>().TakePiegeDamage();
            StartCoroutine(COstopDamage());
        }
    }
}
