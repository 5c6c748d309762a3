/*
 * Map pickup: plays the parchment clip, passes carteID to the Carte component on the GameManager
 * object and destroys itself.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(AudioSource))]
public class InteractionPrendreCarte : InteractionClasse
{
	public int carteID;

	public AudioClip ParcheminSound;

	private void Start()
	{
		textToucheDinteraction = LocalizationManager.instance.GetLocalizedValue(keyInteraction);
		objectName = LocalizationManager.instance.GetLocalizedValue(keyName);
	}

	public override void Interaction()
    {
		base.Interaction();
		AddCarte();
	}

	private void AddCarte()
	{
		AudioSource.PlayClipAtPoint(ParcheminSound,transform.position);
		// Found by the object name "GameManager" rather than by tag.
		GameObject.Find("GameManager").GetComponent<Carte>().AddCarte(carteID);
		Destroy(gameObject);
	}
}
