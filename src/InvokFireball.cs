using UnityEngine;

public class InvokFireball : MonoBehaviour
{
    public GameObject fireball;

    public void RandomActivation()
    {
        // Gives 0 or 1 with equal odds, so half the calls do nothing and half launch a fireball.
        int randomValue = Random.Range(0, 2);

        if (randomValue == 0)
        {
          
        }
        else
        {
            LaunchProjectile();
        }
    }

    public void LaunchProjectile()
    {
        GameObject projectile = Instantiate(fireball);

        projectile.transform.position = transform.position;
        Rigidbody rb = projectile.GetComponent<Rigidbody>();

        // A force of 600 along this object's forward direction, in the rigidbody's default force
        // mode.
        rb.AddForce(transform.forward * 600); 
    }
}
