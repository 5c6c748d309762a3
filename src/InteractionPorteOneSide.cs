/*
 * One-sided door. Interaction plays the opening animation and sound only when goodSide is true,
 * and does nothing otherwise. Fermeture plays the closing animation with the same sound.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InteractionPorteOneSide : InteractionClasse
{
	public GameObject porteAanimer;
	public bool porteOuverte;
	public bool enAction;
	public bool goodSide;

	[Header("Dialogue")] public TMP_Text dialogueText;
	public string key;

	private void Start()
	{
		dialogueText = GameObject.FindGameObjectWithTag("Canvas").transform.Find("DialoguePanel").GetComponent<TMP_Text>();
		textToucheDinteraction = LocalizationManager.instance.GetLocalizedValue(keyInteraction);
		objectName = LocalizationManager.instance.GetLocalizedValue(keyName);
	}
	
	public override void Interaction()
	{
		base.Interaction();

		if (goodSide)
		{
			Ouverture();
		}
	}
	
	public void Ouverture()
	{
		porteAanimer.GetComponent<Animator>().Play("Ouverture");
		// This door's own AudioSource plays for both opening and closing.
		GetComponent<AudioSource>().Play();
	}

	public void Fermeture()
	{
		porteAanimer.GetComponent<Animator>().Play("Fermeture");
		GetComponent<AudioSource>().Play();
	}
}
