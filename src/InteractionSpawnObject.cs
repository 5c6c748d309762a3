/*
 * On interaction, uses up the required item if it is held. It plays its sound, shows the linked
 * object, removes the item, redraws the inventory slots and untags itself. Otherwise it shows a
 * localized missing-item message that fades over two seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class InteractionSpawnObject : InteractionClasse
{
    public GameObject objetAspawn;

    public ItemSO itemSOrequi;

    /// <summary>
    /// A legacy UI Text assigned in the Inspector rather than looked up at Start; if it is left
    /// unset, the missing-item branch fails.
    /// </summary>
    public Text dialogueText;
    public string keyManqueItem;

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
