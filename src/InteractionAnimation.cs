/*
 * Localizes its name and prompt at start. On interaction it plays a sound and its Animation, then
 * turns off its BoxCollider and sets its tag to Untagged.
 */
using UnityEngine;

public class InteractionAnimation : InteractionClasse
{

    public AudioClip sound;

    void Start()
    {
        textToucheDinteraction = LocalizationManager.instance.GetLocalizedValue(keyInteraction);
        objectName = LocalizationManager.instance.GetLocalizedValue(keyName);
    }

    public override void Interaction()
    {
        base.Interaction();

        GetComponent<AudioSource>().PlayOneShot(sound, 1f);
        GetComponent<Animation>().Play();
        GetComponent<BoxCollider>().enabled = false;
        gameObject.tag = "Untagged";
    }

}
