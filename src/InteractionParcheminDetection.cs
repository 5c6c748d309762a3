/*
 * Detection parchment pickup. It plays the pickup clip, calls PrendreParchemin on the
 * GameManager-tagged object and destroys itself.
 */
using UnityEngine;

public class InteractionParcheminDetection : InteractionClasse
{
	public AudioClip parcheminPickSound;
    
	public override void Interaction()
    {
		base.Interaction();
		AddSlotParchemin();
	}

	private void Start()
	{
		textToucheDinteraction = LocalizationManager.instance.GetLocalizedValue(keyInteraction);
		objectName = LocalizationManager.instance.GetLocalizedValue(keyName);
	}

	private void AddSlotParchemin()
	{
		// PlayClipAtPoint plays on a temporary source, so the sound keeps playing after the
		// Destroy below.
		AudioSource.PlayClipAtPoint(parcheminPickSound,transform.position);
		
		GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().PrendreParchemin();
		Destroy(gameObject);
	}
}
