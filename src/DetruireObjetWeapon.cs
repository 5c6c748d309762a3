/*
 * A destructible object on an enemy weapon. A hit taken while vulnerable costs one health and
 * plays a sound. At 0 health the sparks are detached and the object is destroyed after 1 second.
 * Otherwise the sparks show for 1 second and the object becomes invulnerable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DetruireObjetWeapon : GemmeDestructibleClasse
{
    public int objectHealth;
    public AudioSource audioComponent;

    public string objectName;
    public string keyName;

    public GameObject spark;

    public bool vulnerable;

    /// <summary>
    /// This is not read anywhere in the code here.
    /// </summary>
    public EnemyClasse _enemyScript;

    // Start is called before the first frame update
    void Start()
    {
        audioComponent = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public override void TakeDamage()
    {
        Debug.Log(vulnerable);
        // A hit while not vulnerable does nothing beyond the log above.
        if (vulnerable)
        {
            objectHealth -= 1;
            audioComponent.Play();

            // Only an exact 0 destroys the object. With objectHealth 2, the first hit takes the
            // else branch and the second destroys it.
            if (objectHealth == 0)
            {
                spark.SetActive(true);
                spark.transform.SetParent(null);
                Destroy(this.gameObject, 1f);
            }
            else
            {
                spark.SetActive(true);
                // Invulnerability applies only after a hit that does not kill, so something else
                // must set vulnerable true again.
                vulnerable = false;
                StartCoroutine("DestroyAfterSeconds");
            }
        }        
    }

    IEnumerator DestroyAfterSeconds()
    {
        yield return new WaitForSeconds(1f);
        spark.SetActive(false);
    }
}
