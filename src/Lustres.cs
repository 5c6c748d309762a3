using UnityEngine;

/// <summary>
/// A chandelier that hangs until CordesLustres cuts its rope, then falls under physics.
/// </summary>
public class Lustres : MonoBehaviour
{
    private Rigidbody rb;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        rb.isKinematic = true;
    }

    public void ChutteDuLustre()
    {
        rb.isKinematic = false;
    }
}
