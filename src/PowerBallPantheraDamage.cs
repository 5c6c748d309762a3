/*
 * Enemy projectile that damages a Player straight away on contact and destroys itself. Enemy hits
 * are ignored, and other surfaces destroy it unless isMegaBall is set. OnDestroy spawns the impact
 * effect.
 */
using UnityEngine;

public class PowerBallPantheraDamage : MonoBehaviour
{
    public GameObject fireBallImpact;
    public bool isMegaBall;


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
        if (c.gameObject.tag != "Enemy")
        {
            if (c.gameObject.tag == "Player")
            {
                Debug.Log("player toucher");

                c.gameObject.GetComponent<PlayerStats>().TakeDamage();
                Destroy(gameObject);
            }

            else
            {
                // A mega ball survives hitting the level and ends only on a Player or when
                // destroyed in some other way.
                if (isMegaBall == false)
                {
                    Destroy(gameObject);
                }    
            }
        }
    }

    private void OnDestroy()
    {
        GameObject FBall = Instantiate(fireBallImpact);
        FBall.transform.position = transform.position;
    }
}
