/*
 * Opens the shared note panel filled with a localized text and signature. It plays a parchment
 * sound at the note's position and tells the camera's Raycasting that a note panel is open.
 */
using System;
using TMPro;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class InteractionLireNote : InteractionClasse
{
	private GameObject panelNote;
	private TMP_Text textComponent;
	
	public string textKey;
	public string signatureKey;

	public AudioClip ParcheminSound;

	private void Start()
	{
		// Looked up once at Start, from the Canvas-tagged object's NotePanel child.
		panelNote = GameObject.FindGameObjectWithTag("Canvas").transform.Find("NotePanel").gameObject;
		textToucheDinteraction = LocalizationManager.instance.GetLocalizedValue(keyInteraction);
		objectName = LocalizationManager.instance.GetLocalizedValue(keyName);
	}

	public override void Interaction()
    {
		base.Interaction();
		AfficherNote();
    }

	private void AfficherNote()
	{ 
		panelNote.SetActive(true);
		AudioSource.PlayClipAtPoint(ParcheminSound,transform.position);
		GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Raycasting>().notePanelOuvert = true;
		// Uses the panel's second child (index 1), so the panel's children must keep that order.
		textComponent = panelNote.transform.GetChild(1).GetComponent<TMP_Text>();
		textComponent.text = null; 
		// The body and signature are separated by two newlines, which leaves one blank line
		// between them.
		textComponent.text = LocalizationManager.instance.GetLocalizedValue(textKey)+Environment.NewLine+Environment.NewLine+LocalizationManager.instance.GetLocalizedValue(signatureKey);
	}
}
