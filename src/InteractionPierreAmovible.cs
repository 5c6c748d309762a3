/*
 * Removable wall stone. Each removal plays the move sound on PlayerArms, adds one to the wall's
 * removed count, asks the wall to check completion and destroys the stone.
 */
using UnityEngine;

public class InteractionPierreAmovible : InteractionClasse
{
	public AudioClip stoneMove;
	public MurPierreAmovible _murPierreAmovible;

	private void Start()
	{
		// Uses fixed localization keys instead of keyInteraction and keyName.
		textToucheDinteraction = LocalizationManager.instance.GetLocalizedValue("Interaction_enlever");
		objectName = LocalizationManager.instance.GetLocalizedValue("ObjectName_pierre");
	}

	public override void Interaction()
    {
		base.Interaction();
		
		GameObject.Find("PlayerArms").GetComponent<AudioSource>().PlayOneShot(stoneMove);
		
		_murPierreAmovible.countPierreEnlever++;
		_murPierreAmovible.CheckIfAllRemove();
		
		Destroy(gameObject);
	}
}
