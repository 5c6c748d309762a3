/*
 * A torch pickup whose interaction text and name come from LocalizationManager. Interacting runs
 * the base interaction, then plays a sound, hands the torch to PlayerArms and destroys the pickup.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class Torche : InteractionClasse
{
    public AudioClip TorchePickSound;
    // Start is called before the first frame update
    void Start()
    {
        textToucheDinteraction = LocalizationManager.instance.GetLocalizedValue("Interaction_prendre");
        objectName = LocalizationManager.instance.GetLocalizedValue("ObjectName_torche");
    }
    public override void Interaction()
    {
        base.Interaction();
        AddSlotTorche();
    }
    // Update is called once per frame
    void Update()
    {
        
    }
    void AddSlotTorche()
    {
        // PlayClipAtPoint plays on a temporary object, so the sound outlives the Destroy below.
        AudioSource.PlayClipAtPoint(TorchePickSound,this.transform.position);
        GameObject.FindGameObjectWithTag("MainCamera").transform.GetChild(0).GetComponent<PlayerArms>().PrendreTorche();
        Destroy(this.gameObject);
    }
}
