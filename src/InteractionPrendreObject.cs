/*
 * Item pickup that adds its ItemSO to the Inventory singleton and destroys the scene object.
 */
using UnityEngine;
using UnityEngine.UI;

public class InteractionPrendreObject : InteractionClasse
{
	public ItemSO item;

	private void Start()
	{
		textToucheDinteraction = LocalizationManager.instance.GetLocalizedValue(keyInteraction);
		objectName = LocalizationManager.instance.GetLocalizedValue(keyName);
	}

	public override void Interaction()
    {
		base.Interaction();
		PickUpItem();
	}
    
	private void PickUpItem()
	{
		// ajoute l'item a l'inventaire du joueur
		Inventory.instance.AddItem(item);
		// Runs after AddItem has returned.
		Destroy(gameObject);
	}
}
