using UnityEngine;

public class TriggerEnemySpawnObject : MonoBehaviour
{
    public GameObject objectAspawn;
    public AudioSource audioComponent;   
    // Start is called before the first frame update
    void Start()
    {
        audioComponent = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnTriggerEnter(Collider other)
    {
        // Only an Enemy-tagged object triggers this, and only once, as the component then removes
        // itself.
        if (other.CompareTag("Enemy"))
        {
            objectAspawn.SetActive(true);
            audioComponent.Play();
            Destroy(this);
        }
    }
}
