/*
 * A floor pad that sets MasterRouleauCode.playerInTrigger and shows two fire rings while the
 * player stands on it, playing a click on entry; leaving clears the flag and hides the rings
 * again.
 */
using UnityEngine;

public class SoclePiegeRouleauCode : MonoBehaviour
{
    private AudioSource audioComponent;
    public AudioClip soundClic;
    // Start is called before the first frame update
    public MasterRouleauCode _masterRouleauCode;
    public GameObject ringFire1;
    public GameObject ringFire2;
    private void Awake()
    {
        // Cached in Awake so it exists before any trigger call; the object needs an AudioSource.
        audioComponent = GetComponent<AudioSource>();
    }
    void Start()
    {
        ringFire1.SetActive(false);
        ringFire2.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            audioComponent.PlayOneShot(soundClic,0.5f);
            _masterRouleauCode.playerInTrigger = true;
            ringFire1.SetActive(true);
            ringFire2.SetActive(true);
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            _masterRouleauCode.playerInTrigger = false;
            ringFire1.SetActive(false);
            ringFire2.SetActive(false);
        }
    }
}
