/*
 * Slides this object toward pointLeft while A is held, or toward pointRight while E is held, at 1
 * unit per second. Once the keys are released, it moves back to cameraOrigine.
 */
using UnityEngine;

public class TranslateCamera : MonoBehaviour
{
    public GameObject cameraOrigine;
    public GameObject pointLeft;
    public GameObject pointRight;
    public bool keyPressed;
    public bool cameraIsReset = true;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Runs before the key checks, so the return starts in the frame after a key release; at 60
        // fps each frame moves about 0.017 units.
        if (!keyPressed && !cameraIsReset)
        {
            Debug.Log("reset camera position");
            transform.position = Vector3.MoveTowards(this.transform.position, cameraOrigine.transform.position, 1 *Time.deltaTime);
            // MoveTowards lands exactly on the target, so this equality holds once the origin is
            // reached.
            if(transform.position == cameraOrigine.transform.position)
            {
                cameraIsReset = true;
            }
        }
        if (Input.GetKey(KeyCode.A))
        {
            keyPressed = true;
            cameraIsReset = false;
            this.transform.position = Vector3.MoveTowards(this.transform.position, pointLeft.transform.position, 1 * Time.deltaTime);
        }
        if (Input.GetKeyUp(KeyCode.A))
        {
            keyPressed = false;
        }
        if (Input.GetKey(KeyCode.E))
        {
            keyPressed = true;
            cameraIsReset = false;
            this.transform.position = Vector3.MoveTowards(this.transform.position,pointRight.transform.position, 1 * Time.deltaTime);
        }
        if (Input.GetKeyUp(KeyCode.E))
        {
            keyPressed = false;
        }
    }
}
