using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScrollDetection : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(DisableGameObject());
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// The object only detects secret walls for its first 3 seconds, then deactivates itself.
    /// </summary>
    IEnumerator DisableGameObject()
    {
        yield return new WaitForSeconds(3f);
        gameObject.SetActive(false);
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Secret"))
        {
            other.GetComponent<MurSecretDissolve>().SpawnDuMurAdissolve();
        }
    }
}
