using UnityEngine;

public class TriggerPorteOneSide : MonoBehaviour
{
    public GameObject _scriptDeLaSerrure;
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
            // The door can be opened only while the player stands on this side of it.
            _scriptDeLaSerrure.GetComponent<InteractionPorteOneSide>().goodSide = true;
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            _scriptDeLaSerrure.GetComponent<InteractionPorteOneSide>().goodSide = false;
        }
    }
}
