using UnityEngine;

public class TriggerRalentirPlayer : MonoBehaviour
{
    public Collider _fpsController;
    // Start is called before the first frame update
    void Start()
    {
        // The slowing zone lasts 3 seconds after it spawns.
        Destroy(gameObject, 3);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // Starts the slowdown on the controller itself, with 3 seconds passed as its argument.
            other.GetComponent<FPScontroller>().StartCoroutine("RalentissementCO", 3f);
        }
    }
}
