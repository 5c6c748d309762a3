/*
 * Runs a cell-door event. When an NPC-tagged collider enters the trigger, the standing figure and
 * intact bars are swapped for their knocked-out and broken versions and a sound plays. After that,
 * a Player entering the trigger sets the MinotaureAI to SORTIEFINAL.
 */
using UnityEngine;

public class PorteBarreauxGeole : MonoBehaviour
{
    AudioSource audioComponent;
    public MinotaureAI _minotaure;

    public bool eventActive;

    public GameObject gregor;
    public GameObject gregorKO;

    public GameObject porteBarreaux;
    public GameObject porteBarreauxCasser;

    private void Awake()
    {
        audioComponent = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.tag == "NPC")
        {
            gregor.SetActive(false);
            gregorKO.SetActive(true);

            porteBarreaux.SetActive(false);
            porteBarreauxCasser.SetActive(true);

            audioComponent.Play();
            eventActive = true;
        }

        // A Player who enters before the NPC changes nothing, because eventActive is still false.
        if(other.tag == "Player" && eventActive == true)
        {
            _minotaure.state = MinotaureAI.FSMState.SORTIEFINAL;                
        }
    }
}
