/*
 * Pickup that also triggers another interaction. It adds its item to the inventory, destroys
 * itself, then calls Interaction on the InteractionClasse found on _scriptInteraction.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InteractionPrendreObjetEvent : InteractionClasse
{
	public ItemSO item;
	
	public GameObject _scriptInteraction;
	
	public override void Interaction()
	{
		base.Interaction();
		Debug.Log("prendre");
		PickUpItem();
	}

	private void Start()
	{
		textToucheDinteraction = LocalizationManager.instance.GetLocalizedValue(keyInteraction);
		objectName = LocalizationManager.instance.GetLocalizedValue(keyName);
	}

	private void PickUpItem()
	{
		// ajoute l'item a l'inventaire du joueur
		Inventory.instance.AddItem(item);
		Destroy(gameObject);
		// Still runs in this call, because Unity defers Destroy to the end of the frame.
		_scriptInteraction.GetComponent<InteractionClasse>().Interaction();
	}
}
