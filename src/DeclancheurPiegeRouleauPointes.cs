/*
 * A one-shot trigger. When the player enters, it removes the bars, starts the damage collider
 * coroutine, plays the spiked roller animation and sound, then disables its collider and itself.
 */
using UnityEngine;

public class DeclancheurPiegeRouleauPointes : MonoBehaviour
{
    public GameObject objetAanimer;
    public GameObject barreaux;

    public AudioSource audioComponent;

    public PiegeDamage _piegeDamage;

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player"))
        {
            Destroy(barreaux);
            // The coroutine is started by name on the PiegeDamage component, so it runs there and
            // is tied to that object's life.
            _piegeDamage.StartCoroutine("ColliderActive");
            objetAanimer.GetComponent<Animation>().Play();

            audioComponent.Play();
            // Both the collider and the script are disabled so the trap cannot fire twice.
            this.GetComponent<BoxCollider>().enabled = false;
            this.enabled = false;
        }
    }
}
