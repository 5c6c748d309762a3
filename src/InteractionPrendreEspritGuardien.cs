/*
 * Guardian spirit pickup: adds 2 to the player's moveSpeed, has the arms spawn the power, plays a
 * clip at its position and destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class InteractionPrendreEspritGuardien : InteractionClasse
{
	public AudioClip prendrePouvoir;

	private void Start()
	{
		textToucheDinteraction = LocalizationManager.instance.GetLocalizedValue(keyInteraction);
		objectName = LocalizationManager.instance.GetLocalizedValue(keyName);
	}

	public override void Interaction()
    {
		base.Interaction();
		PrendrePouvoir();
	}
    
    public void PrendrePouvoir()
    {
	    // Find only searches direct children, so PlayerArms must sit directly under the
	    // MainCamera-tagged object.
	    PlayerArms arms = GameObject.FindGameObjectWithTag("MainCamera").transform.Find("PlayerArms")
		    .GetComponent<PlayerArms>();
	    GameObject.FindGameObjectWithTag("Player").GetComponent<FPScontroller>().moveSpeed += 2;
	    arms.SpawnPouvoir();
	    AudioSource.PlayClipAtPoint(prendrePouvoir,transform.position);
	    
	    Destroy(gameObject);
    }
}
