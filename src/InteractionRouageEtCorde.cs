/*
 * Mechanism that needs a rope and a gear. Each interaction checks the missing parts in order, rope
 * first. A held part is consumed, its model shown, the sound played and its flag set. Both checks
 * can run in the same call, so the missing-item message can show for one part while the other is
 * being installed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InteractionRouageEtCorde : InteractionClasse
{
	public LevierPorteAcierCoulissante _scriptObjetAatteindre;
	public GameObject cordeAspawn;
	public GameObject rouageAspawn;
	public ItemSO itemSOcorde;
	public ItemSO itemSOrouage;
	public bool cordeOk;
	public bool rouageOk;
	/// <summary>
	/// Uses legacy UI Text, which Start does not look up, so it must be assigned in the inspector.
	/// </summary>
	[Header("Dialogue")] public Text dialogueText;
	public string keyManqueItem;

	public override void Interaction()
	{
		base.Interaction();

		if (!cordeOk)
		{
			CheckObjetManquant1();
		}

		// Runs even if the rope check above just showed the missing-item message, so that message
		// can be written twice in one call.
		if (!rouageOk)
		{
			CheckObjetManquant2();
		}
	}

	private void Start()
	{
		textToucheDinteraction = LocalizationManager.instance.GetLocalizedValue(keyInteraction);
		objectName = LocalizationManager.instance.GetLocalizedValue(keyName);
	}

	private void CheckObjetManquant1()
	{
		// si le joueur detient la corde
		if (Inventory.instance.itemsListe.Contains(itemSOcorde))
		{
			cordeAspawn.SetActive(true);
			GetComponent<AudioSource>().Play();
			Inventory.instance.itemsListe.Remove(itemSOcorde);
			Inventory.instance.UpdateInventorySlot();
			// Once set, this check is skipped on later interactions.
			cordeOk = true;
		}

		// sinon on affiche message
		else
		{
			dialogueText.color = Color.white;
			dialogueText.CrossFadeAlpha(1, 0, false);
			dialogueText.text = LocalizationManager.instance.GetLocalizedValue(keyManqueItem);
			dialogueText.CrossFadeAlpha(0, 2, false);
		}
	}

	private void CheckObjetManquant2()
	{
		// si le joueur detient le rouage
		if (Inventory.instance.itemsListe.Contains(itemSOrouage))
		{
			rouageAspawn.SetActive(true);
			GetComponent<AudioSource>().Play();
			Inventory.instance.itemsListe.Remove(itemSOrouage);
			Inventory.instance.UpdateInventorySlot();
			rouageOk = true;
		}

		// sinon on affiche message
		else
		{
			dialogueText.color = Color.white;
			dialogueText.CrossFadeAlpha(1, 0, false);
			dialogueText.text = LocalizationManager.instance.GetLocalizedValue(keyManqueItem);
			dialogueText.CrossFadeAlpha(0, 2, false);
		}
	}
}
