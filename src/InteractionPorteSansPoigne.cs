/*
 * Door missing its handle. With objetRequis set, an interaction while holding the item consumes
 * it, shows objetAspawn and sets conditionsRempli; interactions after that open the door. Fitting
 * the piece does not itself open the door. Without objetRequis the door opens at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class InteractionPorteSansPoigne : InteractionClasse
{
	public ItemSO objetRequis;
	public GameObject objetAspawn;
	public bool conditionsRempli;
	public GameObject porteAanimer;
	public AudioClip soundPoigner;
	public AudioClip soundOuverture;
	
	[Header("Dialogue")] public TMP_Text dialogueText;
	/// <summary>
	/// This default applies only if the inspector value is left unchanged.
	/// </summary>
	public string key = "Interaction_manque_objet";
	
	private void Start()
	{
		textToucheDinteraction = LocalizationManager.instance.GetLocalizedValue(keyInteraction);
		objectName = LocalizationManager.instance.GetLocalizedValue(keyName);
		dialogueText = GameObject.FindGameObjectWithTag("Canvas").transform.Find("DialoguePanel").GetComponent<TMP_Text>();
	}

	public override void Interaction()
    {
		base.Interaction();
		
		// si gond necessaire pour installer la poignee
		if (objetRequis != null)
		{
			// si gond pas installer
			if (!conditionsRempli)
			{
				CheckObjetManquant();
			}
			// si gond installer
			else
			{
				Ouverture();
			}
		}
		else
		{
			Ouverture();
		}
	}
	
	private void CheckObjetManquant()
	{
		Debug.Log("check");
		// si le joueur detient le gond
		if (Inventory.instance.itemsListe.Contains(objetRequis))
		{
			// Shows the fitted piece; the door still needs another interaction to open.
			objetAspawn.SetActive(true);
			conditionsRempli = true;
			Inventory.instance.itemsListe.Remove(objetRequis);
			Inventory.instance.UpdateInventorySlot();
		}
		// sinon on affiche message
		else
		{
			dialogueText.color = Color.white;
			dialogueText.CrossFadeAlpha(1, 0, false);
			dialogueText.text = LocalizationManager.instance.GetLocalizedValue(key);
			dialogueText.CrossFadeAlpha(0, 2, false);
		}
	}

	private void Ouverture()
	{
		// Half-volume clip. It replays on every later interaction, since no open state is tracked.
		GetComponent<AudioSource>().PlayOneShot(soundOuverture,0.5f);
		porteAanimer.GetComponent<Animator>().Play("Ouverture");
	}
}
