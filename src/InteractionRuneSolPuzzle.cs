/*
 * A floor rune that, when interacted with, lights its emission at ten times its base colour,
 * untags itself and reports to the master puzzle by raising its counter and asking it to check the
 * count. ResetActivation dims the emission back to the base colour but leaves runeActiver and the
 * tag as they are.
 */
using UnityEngine;
using DG.Tweening;

public class InteractionRuneSolPuzzle : InteractionClasse
{
    public Renderer runeMaterial;
    public Color materialColor;
    public bool runeActiver;

    public MasterRuneSolPuzzle _masterPuzzle;


    private float normalIntensity = 1f;
    private float highlightIntensity = 10f;




    private void Start()
    {

        textToucheDinteraction = LocalizationManager.instance.GetLocalizedValue(keyInteraction);
        objectName = LocalizationManager.instance.GetLocalizedValue(keyName);
    }

    private void Update()
    {
    }



    public override void Interaction()
    {
        base.Interaction();

        runeActiver = true;
        tag = "Untagged";
            runeMaterial.material.SetColor("_EmissionColor", materialColor * highlightIntensity);

        _masterPuzzle.runesActiver++;

        _masterPuzzle.CheckIfQuatreRuneActive();

    }

    public void ResetActivation()
    {
        runeMaterial.material.SetColor("_EmissionColor", materialColor * normalIntensity);

    }


}
