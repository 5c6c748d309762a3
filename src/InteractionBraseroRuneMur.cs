/*
 * Uses up a required inventory item to swap a wall. With the item, it removes one copy, refreshes
 * the inventory slots, shows the new wall and brazier, hides the old wall and destroys itself.
 * Without it, a localized message flashes in white and fades out over two seconds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InteractionBraseroRuneMur : InteractionClasse
{
    public ItemSO objetRequis;
    public Text dialogueText;
    public string key;
    public GameObject murAdetruire;
    public GameObject murAspawn;
    public GameObject braseroAspawn;



    void Start()
    {
        textToucheDinteraction = LocalizationManager.instance.GetLocalizedValue(keyInteraction);
        objectName = LocalizationManager.instance.GetLocalizedValue(keyName);
    }

    // Update is called once per frame
    void Update()
    {

    }
    public override void Interaction()
    {
        base.Interaction();
        if (Inventory.instance.itemsListe.Contains(objetRequis))
        {
            // List.Remove takes out only the first matching copy.
            Inventory.instance.itemsListe.Remove(objetRequis);
            Inventory.instance.UpdateInventorySlot();
            murAspawn.SetActive(true);
            murAdetruire.SetActive(false);
            braseroAspawn.SetActive(true);
            Destroy(transform.gameObject);
        }
        else
        {
            dialogueText.color = Color.white;
            // Snaps the text to full opacity first so that the following fade always starts from
            // visible.
            dialogueText.CrossFadeAlpha(1, 0, false);
            dialogueText.text = LocalizationManager.instance.GetLocalizedValue(key);
            dialogueText.CrossFadeAlpha(0, 2, false);
        }

    }
}
