/*
 * A statue hand that takes the required item. When the item is held, it plays a sound, shows the
 * placed object, uses up the item, redraws the slots, untags itself and triggers the linked door
 * mover. Without the item it shows a localized message on a legacy UI Text that fades over two
 * seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class InteractionStatueMainVide : InteractionClasse
{
    public GameObject objetAspawn;

    public ItemSO itemSOrequi;

    /// <summary>
    /// Assigned in the Inspector; nothing in this class looks it up.
    /// </summary>
    public Text dialogueText;
    public string keyManqueItem;

    public InteractionDeplacer _porteAdeplacer;

    void Start()
    {
        textToucheDinteraction = LocalizationManager.instance.GetLocalizedValue(keyInteraction);
        objectName = LocalizationManager.instance.GetLocalizedValue(keyName);
    }


    public override void Interaction()
    {
        base.Interaction();

        CheckObjetManquant();

    }

    private void CheckObjetManquant()
    {
        if (Inventory.instance.itemsListe.Contains(itemSOrequi))
        {
            GetComponent<AudioSource>().Play();
            objetAspawn.SetActive(true);
            Inventory.instance.itemsListe.Remove(itemSOrequi);
            Inventory.instance.UpdateInventorySlot();

            gameObject.tag = "Untagged";
            _porteAdeplacer.Interaction();
        }
        else
        {
            dialogueText.color = Color.white;
            dialogueText.CrossFadeAlpha(1, 0, false);
            dialogueText.text = LocalizationManager.instance.GetLocalizedValue(keyManqueItem);

            dialogueText.CrossFadeAlpha(0, 2f, false);

        }

    }
}
