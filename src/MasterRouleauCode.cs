using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens the way once the player stands on the plate (SoclePiegeRouleauCode) while every code
/// roller rests on its code.
/// </summary>
public class MasterRouleauCode : MonoBehaviour
{
    public bool playerInTrigger;
    public bool codeTrouver;
    public List<InteractionRouleauCode> rouleauxCode = new List<InteractionRouleauCode>();
    public InteractionDeplacer objetAdeplacer;

    void Update()
    {
        if (playerInTrigger && !codeTrouver && CheckCodeExact())
        {
            codeTrouver = true;
            objetAdeplacer.Interaction();
        }
    }

    bool CheckCodeExact()
    {
        foreach (InteractionRouleauCode rouleau in rouleauxCode)
        {
            if (!rouleau.codeExact)
            {
                return false;
            }
        }
        return true;
    }
}
