using UnityEngine;

/// <summary>
/// Records the gems placed in the sockets (InteractionSocleGemmeAnimus); once every socket holds
/// its gem, the orb comes on.
/// </summary>
public class OrbeManager : MonoBehaviour
{
    // One entry per socket, indexed by the socket's gemmeID.
    public bool[] gemmesPlacer;
    public GameObject orbe;

    public void GemmeComplete(int gemmeID)
    {
        gemmesPlacer[gemmeID] = true;
        foreach (bool gemme in gemmesPlacer)
        {
            if (!gemme)
            {
                return;
            }
        }
        orbe.SetActive(true);
    }
}
