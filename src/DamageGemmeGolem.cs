/*
 * A weak-point gem on the stone golem. Each hit taken while vulnerable costs one health, plays a
 * sound and shows sparks for 1 second. When health reaches 0 the golem state is set to DEATH and
 * the gem is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DamageGemmeGolem : GemmeDestructibleClasse
{
    public int objectHealth;
    AudioSource audioComponent;

    public string objectName;
    public string keyName;

    public GameObject spark;
    /// <summary>
    /// Cleared by each accepted hit. Later hits do nothing until something else sets it true again.
    /// </summary>
    public bool vulnerable;

    [Header("Ref")]
    public EnemyStoneGolem _golemScript;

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
        // The base logic always runs, even when the hit is then ignored.
        base.TakeDamage();
        if (vulnerable)
        {
            objectHealth -= 1;
            audioComponent.Play();
            spark.SetActive(true);
            vulnerable = false;
            StartCoroutine("DestroyAfterSeconds");

            // The check is for exactly 0. For example, objectHealth 2 takes two vulnerable hits to
            // kill the golem.
            if (objectHealth == 0)
            {
                _golemScript.golemState = EnemyStoneGolem.FSMGolemState.DEATH;
                spark.SetActive(true);
                // Detached so the spark effect is not destroyed along with the gem.
                spark.transform.SetParent(null);
                Destroy(this.gameObject,1f);
            }
        }
    }

    IEnumerator DestroyAfterSeconds()
    {
        yield return new WaitForSeconds(1f);
        spark.SetActive(false);
    }
}
