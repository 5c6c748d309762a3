/*
 * Plays a clip through the AudioSource of the object named PlayerArms, so the sound outlives this
 * object, and then destroys itself.
 */
using UnityEngine;

public class InteractionDestroy : InteractionClasse
{
    public AudioClip stoneMove;

    void Start()
    {
        textToucheDinteraction = LocalizationManager.instance.GetLocalizedValue(keyInteraction);
        objectName = LocalizationManager.instance.GetLocalizedValue(keyName);
    }

    public override void Interaction()
    {
        base.Interaction();



        GameObject.Find("PlayerArms").GetComponent<AudioSource>().PlayOneShot(stoneMove, 1f);
        Destroy(transform.gameObject);



    }


}
