using UnityEngine;

public class ScieDamageSecond : MonoBehaviour
{
    public bool playerToucher;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Rotation is a fixed 4 degrees per frame, so spin speed follows the frame rate.
        transform.Rotate(0, 0, 4);
    }
    private void OnTriggerEnter(Collider other)
    {
        // The flag means one hit per contact: the player must leave the trigger before the blade
        // can hurt again.
        if (other.CompareTag("Player" ) && !playerToucher)
        {
            playerToucher = true;
            other.GetComponent<PlayerStats>().TakeDamage();
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            playerToucher = false;
        }
    }
}
