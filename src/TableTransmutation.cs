using UnityEngine;

public class TableTransmutation : MonoBehaviour
{
    private bool playerDansTrigger;
    public BraseroInteraction _brasero1;
    public BraseroInteraction _brasero2;
    private Animator animComponent;
    private AudioSource audioComponent;
    // Start is called before the first frame update
    void Start()
    {
        animComponent = GetComponent<Animator>();
        audioComponent = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        // Opens only while the player is in range and both braziers are lit.
        if (playerDansTrigger && _brasero1.allumer && _brasero2.allumer)
        {
            animComponent.Play("Ouverture");
            audioComponent.Play();
            // Only this component is removed, so the opening plays once.
            Destroy(this);
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            Debug.Log("player detected");
            playerDansTrigger = true;
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            playerDansTrigger = false;
        }
    }
}
