using UnityEngine;

public class TriggerActiveRigidbody : MonoBehaviour
{
    private Rigidbody rb;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        // The body stays kinematic until the player enters, then falls under physics once.
        rb.isKinematic = true;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            rb.isKinematic = false;
            // The collider is disabled, so the drop triggers only once.
            GetComponent<BoxCollider>().enabled = false;
        }
    }
}
