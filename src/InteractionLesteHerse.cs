/*
 * Counterweight that raises a portcullis one step for each stone plate placed on it. Each
 * interaction places at most one plate, checking plates 1, 2 and 3 in that order. With none in the
 * inventory, nothing happens and no message is shown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InteractionLesteHerse : InteractionClasse
{
	public GameObject herseAbouger;
	public GameObject crouchTrigger;

	public GameObject pierreAspawn1;
	public GameObject pierreAspawn2;
	public GameObject pierreAspawn3;
	
	public ItemSO itemSOrequi1;
	public ItemSO itemSOrequi2;
	public ItemSO itemSOrequi3;

	private void Start()
	{
		textToucheDinteraction = LocalizationManager.instance.GetLocalizedValue(keyInteraction);
		objectName = LocalizationManager.instance.GetLocalizedValue(keyName);
	}

	public override void Interaction()
    {
		base.Interaction();
		CheckObjetManquant();
	}
	
	/// <summary>
	/// The early returns limit each call to one plate, so a player holding all three needs three
	/// interactions.
	/// </summary>
	private void CheckObjetManquant()
	{
		// si le joueur detient les plaque de pierre
		if (Inventory.instance.itemsListe.Contains(itemSOrequi1))
		{
			pierreAspawn1.SetActive(true);
			Inventory.instance.itemsListe.Remove(itemSOrequi1);
			Inventory.instance.UpdateInventorySlot();
			// Each plate lowers this weight by 0.1 and raises the portcullis by 0.4. With all
			// three plates placed, that adds up to 0.3 down and 1.2 up.
			transform.position += Vector3.down * 0.1f;
			herseAbouger.transform.position += Vector3.up * 0.4f;
			return;
		}
		
		if (Inventory.instance.itemsListe.Contains(itemSOrequi2))
		{
			pierreAspawn2.SetActive(true);
			Inventory.instance.itemsListe.Remove(itemSOrequi2);
			Inventory.instance.UpdateInventorySlot();
			transform.position += Vector3.down * 0.1f;
			herseAbouger.transform.position += Vector3.up * 0.4f;
			return;
		}
		
		if (Inventory.instance.itemsListe.Contains(itemSOrequi3))
		{
			pierreAspawn3.SetActive(true);
			Inventory.instance.itemsListe.Remove(itemSOrequi3);
			Inventory.instance.UpdateInventorySlot();
			transform.position += Vector3.down * 0.1f;
			herseAbouger.transform.position += Vector3.up * 0.4f;
			return;
		}
	}
}
