using UnityEngine;

/// <summary>
/// Destroys this object destroyDelay seconds after Start. With 0, it goes at the end of the frame.
/// </summary>
public class DestroyAfterSeconds : MonoBehaviour
{
    public float destroyDelay;
    // Start is called before the first frame update
    void Start()
    {
        Destroy(this.gameObject, destroyDelay);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
