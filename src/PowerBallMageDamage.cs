/*
 * Enemy projectile. Hitting a Player stores that PlayerStats and destroys the ball, and the damage
 * is applied in OnDestroy along with the impact effect. Other non-Enemy hits only destroy it, and
 * Enemy hits leave it flying.
 */
using UnityEngine;

public class PowerBallMageDamage : MonoBehaviour
{
    public GameObject fireBallImpact;

    private bool playerHit;
    private PlayerStats _playerStats;

    private void Start()
    {

    }

    private void Update()
    {
        
    }


    private void OnCollisionEnter(Collision c)
    {
        if (c.gameObject.tag != "Enemy")
        {
            if (c.gameObject.tag == "Player")
            {
                _playerStats = c.gameObject.GetComponent<PlayerStats>();
                playerHit = true;
                
                Destroy(gameObject);
            }

            else
            {
                Destroy(gameObject);
            }
        }
    }
    

    private void OnDestroy()
    {
        if (playerHit == true)
        {
            // The damage is deferred to here; playerHit guards it, so destruction by any other
            // route deals no damage.
            _playerStats.TakeDamage();
        }

        GameObject FBall = Instantiate(fireBallImpact);
        FBall.transform.position = transform.position;
    }
}
