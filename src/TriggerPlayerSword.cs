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
    IEnumerator COstopDamage()
    {
        yield return new WaitForSeconds(1f);
        bc.enabled = true;
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("DestructiveObject"))
        {
            // The sword collider is disabled for 1 second after a hit, so one swing damages a gem
            // only once.
            bc.enabled = false;
            StartCoroutine(COstopDamage());
            other.GetComponent<GemmeDestructibleClasse>().TakeDamage();
        }
    }
}
