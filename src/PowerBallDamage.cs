/*
 * Player projectile that calls TakeDamage twice on any Enemy it hits and destroys itself on every
 * collision; OnDestroy then spawns the impact effect where it was.
 */
using UnityEngine;

public class PowerBallDamage : MonoBehaviour
{
    public GameObject fireBallImpact;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    private void OnCollisionEnter(Collision c)
    {
        if (c.gameObject.tag == "Enemy")
            {
            c.gameObject.GetComponent<EnemyClasse>().TakeDamage();
            c.gameObject.GetComponent<EnemyClasse>().TakeDamage();
            Destroy(gameObject);
        }

        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// This also runs for destruction that is not a collision, such as a scene unload, and spawns
    /// an impact then too.
    /// </summary>
    private void OnDestroy()
    {
        GameObject FBall = Instantiate(fireBallImpact);
        FBall.transform.position = transform.position;
    }
}
