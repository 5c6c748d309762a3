using UnityEngine;

public class Rotations : MonoBehaviour {

    public float rotX, rotY, rotZ;

    void Start () {
        
    }

	// Update is called once per frame
	void Update () {
        // rotX, rotY and rotZ are degrees per second, independent of frame rate.
        transform.Rotate(new Vector3(rotX, rotY, rotZ) * Time.deltaTime);
    }

}
