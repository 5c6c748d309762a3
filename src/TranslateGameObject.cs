using UnityEngine;

public class TranslateGameObject : MonoBehaviour
{
    public float forwardSpeed;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Moves forwardSpeed units per second, whatever the frame rate.
        gameObject.transform.Translate(0, 0, forwardSpeed * Time.deltaTime);
        // Called every frame, but the first call already schedules destruction 10 seconds later.
        Destroy(gameObject,10f);
    }
}
