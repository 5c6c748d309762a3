/*
 * A teleporter switch that activates its portal on the first interaction only. The isActive flag
 * stays set, so the sound and the portal Animator's activation state play once, and later
 * interactions do nothing beyond the base call.
 */
using UnityEngine;


public class InteractionTeleporteur : InteractionClasse
{
    public GameObject portailGO;

    private AudioSource audioComponent;

    bool isActive;

    public override void Interaction()
    {
        base.Interaction();

        Activate();

    }

    private void Awake()
    {
        audioComponent = GetComponent<AudioSource>();
    }

    void Start()
    {
        textToucheDinteraction = LocalizationManager.instance.GetLocalizedValue(keyInteraction);
        objectName = LocalizationManager.instance.GetLocalizedValue(keyName);
    }



    private void Activate()
    {
        if (isActive == false)
        {
            isActive = true;
            audioComponent.Play();
            portailGO.GetComponent<Animator>().Play("PortailTPactivation");
        }
    }

}
