using UnityEngine;

public class TriggerStartEventLevel7Bis : MonoBehaviour
{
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
        if (other.CompareTag("Player"))
        {
            // Needs a GameManager-tagged object with Level7BisManager; this component then removes
            // itself, so the event starts once.
            GameObject.FindGameObjectWithTag("GameManager").GetComponent<Level7BisManager>().StartEvent();
            Destroy(this);
        }
    }
}
