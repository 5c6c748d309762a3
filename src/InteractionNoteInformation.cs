/*
 * Shows an image note: activates the assigned panel, sets its background sprite to this note's
 * image, plays the parchment clip at the note and sets the note-open flag.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(AudioSource))]
public class InteractionNoteInformation : InteractionClasse
{
	public Sprite image;

	public GameObject notePanelGO;
	public Image noteBackgroundComp;
	public Text noteTextComp;

	public AudioClip ParcheminSound;

	private void Start()
	{
		textToucheDinteraction = LocalizationManager.instance.GetLocalizedValue(keyInteraction);
		objectName = LocalizationManager.instance.GetLocalizedValue(keyName);
	}

	public override void Interaction()
    {
		base.Interaction();
		DisplayNote();
    }

	private void DisplayNote()
	{ 
		notePanelGO.SetActive(true);
		AudioSource.PlayClipAtPoint(ParcheminSound,transform.position);
		noteBackgroundComp.sprite = image;
		// The flag is on the Raycasting component of the MainCamera-tagged object.
		GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Raycasting>().notePanelOuvert = true;
	}
}
