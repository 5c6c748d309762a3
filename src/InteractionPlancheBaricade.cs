/*
 * Barricade plank pried off with the crowbar. If the crowbar is owned and not already in use, the
 * arms run the crowbar action, the plank's sound plays and the plank is destroyed after 1 s.
 * Without the crowbar, a missing-object message fades in and out.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InteractionPlancheBaricade : InteractionClasse
{
	public PlayerArms _playerArms;
	
	[Header("Dialogue")] public TMP_Text dialogueText;
	public string keyManqueObject;
	public string keyDoitEquiper;

	public AudioSource audioComponent;

	private void Start()
	{
		dialogueText = GameObject.FindGameObjectWithTag("Canvas").transform.Find("DialoguePanel").GetComponent<TMP_Text>();
		textToucheDinteraction = LocalizationManager.instance.GetLocalizedValue(keyInteraction);
		objectName = LocalizationManager.instance.GetLocalizedValue(keyName);
	}
	
	public override void Interaction()
    {
		base.Interaction();
		// Looked up by object name on every interaction; the _playerArms field is not used for
		// this.
		PlayerArms arms=GameObject.Find("PlayerArms").GetComponent<PlayerArms>();
		
		// si pied de bihce possedé
		if (arms.piedDeBichePosseder)
		{
			// si pied de bihce pas deja en cours d'utilisation
			if (!arms.actionPiedDeBicheEnCours)
			{
				arms.UtiliserPiedDeBiche();
				audioComponent.Play();
				Destroy(gameObject,1f);
			}
		}
		// look manque objet
		else
		{	
			dialogueText.color = Color.white;
			dialogueText.CrossFadeAlpha(1, 0, false);
			dialogueText.text = LocalizationManager.instance.GetLocalizedValue(keyManqueObject); 
			dialogueText.CrossFadeAlpha(0, 2, false);
		}
	}


}
