using UnityEngine;

/// <summary>
/// A wall turned by InteractionPoigneeWallRotation: it turns about its up axis while enRotation is
/// set, then AddRotation settles it exactly one step of angleRotation further.
/// </summary>
public class WallRotation : MonoBehaviour
{
    public bool enRotation;
    public float vitesseRotation = 45f;
    public float angleRotation = 90f;
    public int nombreRotation;

    private Quaternion rotationDepart;

    void Start()
    {
        rotationDepart = transform.rotation;
    }

    void Update()
    {
        if (enRotation)
        {
            transform.Rotate(0, vitesseRotation * Time.deltaTime, 0);
        }
    }

    public void AddRotation()
    {
        nombreRotation++;
        transform.rotation = rotationDepart * Quaternion.Euler(0, angleRotation * nombreRotation, 0);
    }
}
