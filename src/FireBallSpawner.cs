using UnityEngine;

public class FireBallSpawner : MonoBehaviour
{
    public GameObject fireBallPrefab;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void ShootFireball()
    {
        Debug.Log("shoot");
        GameObject currentFireball = Instantiate(fireBallPrefab);
        currentFireball.transform.position = transform.position;
        // The ball is turned to face backward and then pushed along its negated forward, so it
        // moves along the spawner's forward axis with force 250.
        currentFireball.transform.rotation = Quaternion.LookRotation(-transform.forward, transform.up);
        currentFireball.GetComponent<Rigidbody>().AddForce(-currentFireball.transform.forward * 250);


    }
}
