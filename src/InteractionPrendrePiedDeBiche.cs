/*
 * A crowbar pickup: Start fetches its localised name and key prompt, and interacting hands the
 * crowbar to the camera's PlayerArms, plays a sound and destroys it.
 */
using UnityEngine;

public class InteractionPrendrePiedDeBiche : InteractionClasse
{
	public AudioClip prendrePiedDeBiche;

	private void Start()
	{
		textToucheDinteraction = LocalizationManager.instance.GetLocalizedValue(keyInteraction);
		objectName = LocalizationManager.instance.GetLocalizedValue(keyName);
	}

	public override void Interaction()
	{
		base.Interaction();
		GameObject.FindGameObjectWithTag("MainCamera").transform.Find("PlayerArms").GetComponent<PlayerArms>().PrendrePiedDeBiche();
		AudioSource.PlayClipAtPoint(prendrePiedDeBiche, transform.position);
		Destroy(gameObject);
	}
}
