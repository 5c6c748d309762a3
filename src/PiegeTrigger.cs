/*
 * Makes the player's Rigidbody kinematic while it stays inside this trigger, so forces and gravity
 * stop moving it, and hands it back to physics on exit.
 */
using UnityEngine;
using UnityEngine.Events;

public class PiegeTrigger : MonoBehaviour
{
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            other.GetComponent<Rigidbody>().isKinematic = true;
        }
    }
    void OnTriggerExit(Collider other)
    {
        if(other.CompareTag("Player"))
        {
            other.GetComponent<Rigidbody>().isKinematic = false;
        }
    }
}
