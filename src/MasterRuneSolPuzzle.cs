using UnityEngine;

/// <summary>
/// Counts the floor runes lit by InteractionRuneSolPuzzle; the fourth one opens the way.
/// </summary>
public class MasterRuneSolPuzzle : MonoBehaviour
{
    public int runesActiver;
    public InteractionDeplacer objetAdeplacer;

    public void CheckIfQuatreRuneActive()
    {
        // Exactly four, so later presses do not move the door back.
        if (runesActiver == 4)
        {
            objetAdeplacer.Interaction();
        }
    }
}
