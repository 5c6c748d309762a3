/*
 * Handles a fireball hit. Touching anything not tagged Enemy destroys it, and touching the Player
 * also pushes the player's Rigidbody away from the fireball. Damage and the impact effect wait
 * until OnDestroy.
 */
using UnityEngine;

public class FireballDamage : MonoBehaviour
{

    public GameObject fireBallImpact;
    private Rigidbody fireBallRB;
    public float force;
    public bool playerToucher;
    public GameObject player;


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

            if (c.gameObject.CompareTag("Player"))
            {
                // Destroy takes effect at the end of the frame, so the flag, the reference and the
                // push below still run.
                Destroy(gameObject);
                playerToucher = true;
                player = c.gameObject;
                Vector3 forceToAdd = c.transform.position - transform.position;
                forceToAdd = forceToAdd.normalized;
                c.gameObject.GetComponent<Rigidbody>().AddForce(forceToAdd * force);
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }

    private void OnDestroy()
    {
        if (playerToucher == true)
        {

            player.GetComponent<PlayerStats>().TakeDamage();
            GameObject ImpactFX = Instantiate(fireBallImpact);
            ImpactFX.transform.position = transform.position;
            Destroy(ImpactFX, 2f);
        }
    }
}
