/*
 * Fires a fireball every two seconds: Update adds up time and shoots once the timer reaches 2, and
 * ShootFireball resets it.
 */
using UnityEngine;

public class RingFireInvokRepeating : MonoBehaviour
{
    public GameObject fireBallPrefab;

    public float timer;

    public void StartInvok()
    {
        // Restarts the two-second countdown.
        timer = 0;
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;

        if (timer >= 2)
        {
            ShootFireball();
        }
    }

    public void ShootFireball()
    {
        Debug.Log("shoot");
        GameObject fireBall = Instantiate(fireBallPrefab);

        fireBall.transform.position = this.transform.position;
        fireBall.transform.rotation = Quaternion.LookRotation(-transform.forward, transform.up);

        // The ball faces -transform.forward, so -fireBall.transform.forward equals this object's
        // forward, and the 500 force pushes it that way.
        fireBall.GetComponent<Rigidbody>().AddForce(-fireBall.transform.forward * 500f);

        timer = 0;
    }
}
