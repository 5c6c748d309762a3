/*
 * A fire room trap: entering shows six fire pillars and four fire-ball rings and restarts each
 * ring's firing, and leaving hides them all, so the room is armed only while the player is inside.
 * Every field must be assigned in the scene, and each ring needs a RingFireInvokRepeating
 * component.
 */
using UnityEngine;

public class TriggerPiegeLev6SalleFeu : MonoBehaviour
{
    public GameObject pillierFeu1;
    public GameObject pillierFeu2;
    public GameObject pillierFeu3;
    public GameObject pillierFeu4;
    public GameObject pillierFeu5;
    public GameObject pillierFeu6;

    public GameObject ringFireBall1;
    public GameObject ringFireBall2;
    public GameObject ringFireBall3;
    public GameObject ringFireBall4;
    /// <summary>
    /// Runs on every entry, so leaving and coming back restarts each ring's wait before its first
    /// shot.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // Pillars only have their active state toggled; none of their components is called
            // here.
            pillierFeu1.SetActive(true);
            pillierFeu2.SetActive(true);
            pillierFeu3.SetActive(true);
            pillierFeu4.SetActive(true);
            pillierFeu5.SetActive(true);
            pillierFeu6.SetActive(true);
            ringFireBall1.SetActive(true);
            // Each ring is shown, then StartInvok restarts its 2 second wait before the first shot.
            ringFireBall1.GetComponent<RingFireInvokRepeating>().StartInvok();
            ringFireBall2.SetActive(true);
            ringFireBall2.GetComponent<RingFireInvokRepeating>().StartInvok();
            ringFireBall3.SetActive(true);
            ringFireBall3.GetComponent<RingFireInvokRepeating>().StartInvok();
            ringFireBall4.SetActive(true);
            ringFireBall4.GetComponent<RingFireInvokRepeating>().StartInvok();
        }
    }
    /// <summary>
    /// Any Player-tagged collider leaving hides everything, even if another one is still inside.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            pillierFeu1.SetActive(false);
            pillierFeu2.SetActive(false);
            pillierFeu3.SetActive(false);
            pillierFeu4.SetActive(false);
            pillierFeu5.SetActive(false);
            pillierFeu6.SetActive(false);
            // Hiding the ring stops its Update and so its shots; it schedules no Invoke, so
            // CancelInvoke has nothing to cancel.
            ringFireBall1.GetComponent<RingFireInvokRepeating>().CancelInvoke();
            ringFireBall1.SetActive(false);
            ringFireBall2.GetComponent<RingFireInvokRepeating>().CancelInvoke();
            ringFireBall2.SetActive(false);
            ringFireBall3.GetComponent<RingFireInvokRepeating>().CancelInvoke();
            ringFireBall3.SetActive(false);
            ringFireBall4.GetComponent<RingFireInvokRepeating>().CancelInvoke();
            ringFireBall4.SetActive(false);
        }
    }
}
