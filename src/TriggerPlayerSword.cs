using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TriggerPlayerSword : MonoBehaviour
{
    public BoxCollider bc;
    // Start is called before the first frame update
    void Start()
    {
        bc = GetComponent<BoxCollider>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("DestructiveObject"))
        {
            // The sword collider stays off after a hit until the next swing's ActiveBC, so one swing
            // damages a gem only once.
            bc.enabled = false;
            other.GetComponent<GemmeDestructibleClasse>().TakeDamage();
        }
    }
}
