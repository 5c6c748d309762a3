/*
 * Drives a rolling boulder at a constant velocity. On hitting the player it disables their
 * CharacterController for 1 second and deals damage once per boulder.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CollisionAddForce : MonoBehaviour
{
    public CharacterController rbPlayer;
    public Rigidbody bouleRb;
    public Vector3 force;

    public bool degatsinfliger;

    // Start is called before the first frame update
    void Start()
    {
        bouleRb = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        // Velocity is overwritten every frame, so collisions and gravity cannot change the
        // boulder's speed or direction.
        bouleRb.velocity = force;
    }

    private void OnCollisionEnter(Collision c)
    {
        if (c.collider.CompareTag("Player"))
        {
            rbPlayer = c.gameObject.GetComponent<CharacterController>();
            // Disabling the controller freezes player movement until PlayerFPS enables it again.
            rbPlayer.enabled = false;

            StartCoroutine(PlayerFPS());

            // The flag is set on the first hit, so later contacts with this boulder still stun but
            // deal no damage.
            if(!degatsinfliger)
            {
                c.gameObject.GetComponent<PlayerStats>().TakeDamage();
                degatsinfliger = true;
            }
        }
    }

    IEnumerator PlayerFPS()
    {
        yield return new WaitForSeconds(1f);
        rbPlayer.enabled = true;
    }
}
