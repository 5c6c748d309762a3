using UnityEngine;

/// <summary>
/// A secret wall, tagged "Secret". When the detection scroll touches it, the dissolving wall is
/// spawned in its place and the solid wall is removed, so the way through opens.
/// </summary>
public class MurSecretDissolve : MonoBehaviour
{
    public GameObject murAdissolve;

    public void SpawnDuMurAdissolve()
    {
        Instantiate(murAdissolve, transform.position, transform.rotation);
        Destroy(gameObject);
    }
}
