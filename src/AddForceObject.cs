/*
 * Keeps the rigidbody kinematic from Awake until a collider with a chosen tag hits it, then lets
 * physics move it and pushes it. pourPlayer picks the trigger tag: Enemy gives a forward push,
 * Player gives a downward push.
 */
using UnityEngine;


public class AddForceObject : MonoBehaviour
{
    public Rigidbody rb;
    public bool pourPlayer;
    // Start is called before the first frame update
    void Awake()
    {
        rb = GetComponent<Rigidbody>();
        rb.isKinematic = true;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnCollisionEnter(Collision collision)
    {
        
        if(!pourPlayer)
        {
            if(collision.collider.CompareTag("Enemy"))
            {
                rb.isKinematic = false;
                // With the default ForceMode.Force, this force acts for only the one step. Later
                // Enemy contacts add another push, because nothing here makes the body kinematic
                // again.
                rb.AddForce(transform.forward * 30);
            }
        }
        else
        {
            if (collision.collider.CompareTag("Player"))
            {
                Debug.Log("player");
                rb.isKinematic = false;
                // The int overload of Random.Range excludes its maximum, so the force is a whole
                // number from 200 to 499.
                rb.AddForce(Vector3.down * Random.Range(200,500));
            }
        }
        
        
    }
}
