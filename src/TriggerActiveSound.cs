using UnityEngine;

public class TriggerActiveSound : MonoBehaviour
{
    public AudioSource audioComp;   
    // Start is called before the first frame update
    void Start()
    {
        audioComp = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnCollisionEnter(Collision collision)
    {
        audioComp.Play();
        // Volume and pitch are set after Play starts; the randomized values still apply to this
        // playback.
        audioComp.volume = Random.Range(0.3f, 0.5f);
        audioComp.pitch = Random.Range(0.8f, 1f);
        // Only this component is removed, so the sound plays on the first collision only.
        Destroy(this);
    }
}
