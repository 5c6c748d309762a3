/*
 * Door that may require an item. Without objetRequis it opens directly. With one, it opens only if
 * the item is in the inventory, removing the item unless it is reutilisable and revealing
 * objetAspawn if set.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InteractionPorteOuverture : InteractionClasse
{
	public ItemSO objetRequis;
	public GameObject objetAspawn;
	public GameObject objetAdetruire;
	public GameObject porteAanimer;
	public bool ouvert;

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
		if (objetRequis != null)
		{
			CheckObjetManquant();
		}
		else
		{
			Ouverture();
		}
	}

	private void CheckObjetManquant()
	{
		if (Inventory.instance.itemsListe.Contains(objetRequis))
		{
			// Reusable items stay in the list, but the slots are refreshed in both cases.
			if (!objetRequis.reutilisable)
			{
				Inventory.instance.itemsListe.Remove(objetRequis);
			}
			Inventory.instance.UpdateInventorySlot();
			
			if (objetAspawn != null)
			{
				objetAspawn.SetActive(true);
			}
			Ouverture();
		}
		else
		{
			dialogueText.color=Color.white;
			dialogueText.CrossFadeAlpha(1,0,false);
			dialogueText.text = LocalizationManager.instance.GetLocalizedValue(key); 
			dialogueText.CrossFadeAlpha(0,2,false);
		}
	}

	public void Ouverture()
	{
		// If an object to destroy is set, the sound plays from the animated door and the tag is
		// kept. Otherwise this object is untagged and its own AudioSource plays.
		if (objetAdetruire != null)
		{
			porteAanimer.GetComponent<Animator>().Play("Ouverture");
			porteAanimer.GetComponent<AudioSource>().Play();
			Destroy(objetAdetruire);
		}
		else
		{
			gameObject.tag = "Untagged";
			porteAanimer.GetComponent<Animator>().Play("Ouverture");
			GetComponent<AudioSource>().Play();
		}
		
		// Set on every opening; nothing in this class sets it back to false.
		ouvert=true;
	}
}
