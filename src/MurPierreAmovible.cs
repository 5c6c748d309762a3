using UnityEngine;

/// <summary>
/// A wall of removable stones (InteractionPierreAmovible); once all nombrePierres are taken, the
/// wall opens.
/// </summary>
public class MurPierreAmovible : MonoBehaviour
{
    public int countPierreEnlever;
    public int nombrePierres;
    public InteractionDeplacer objetAdeplacer;

    public void CheckIfAllRemove()
    {
        if (countPierreEnlever == nombrePierres)
        {
            objetAdeplacer.Interaction();
        }
    }
}
