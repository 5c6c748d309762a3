/*
 * A stand for five tablets that accepts them in any order over several interactions. Each call
 * goes through the five slots in turn. For every empty slot whose item is in the inventory, it
 * plays the sound, shows that tablet, uses up the item, redraws the slots and marks the slot as
 * placed. After the pass, the stand untags itself if all five flags are set, and otherwise shows
 * the missing-item message.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class InteractionSupportTablettes : InteractionClasse
{
    public GameObject objet1Aspawn;
    public GameObject objet2Aspawn;
    public GameObject objet3Aspawn;
    public GameObject objet4Aspawn;
    public GameObject objet5Aspawn;

    public ItemSO itemSOrequi1;

    public ItemSO itemSOrequi2;

    public ItemSO itemSOrequi3;

    public ItemSO itemSOrequi4;

    public ItemSO itemSOrequi5;

    /// <summary>
    /// Each flag is set once its tablet is placed and is never cleared here, so each slot takes its
    /// item at most once.
    /// </summary>
    public bool item1Placer;
    public bool item2Placer;
    public bool item3Placer;
    public bool item4Placer;
    public bool item5Placer;

    public TMP_Text dialogueText;
    public string keyManqueItem;

    public bool terminer;

    void Start()
    {
        textToucheDinteraction = LocalizationManager.instance.GetLocalizedValue(keyInteraction);
        objectName = LocalizationManager.instance.GetLocalizedValue(keyName);
        // Found by name anywhere in the scene, not under the Canvas path used by the locks.
        // GameObject.Find skips inactive objects, so this lookup fails if DialoguePanel is
        // inactive at Start.
        dialogueText = GameObject.Find("DialoguePanel").GetComponent<TMP_Text>();

    }


    public override void Interaction()
    {
        base.Interaction();

        CheckObjetManquant();

    }

    private void CheckObjetManquant()
    {
        if (item1Placer == false)
        {
            if (Inventory.instance.itemsListe.Contains(itemSOrequi1))
            {
                // The sound plays again for each tablet placed; each Play restarts it on the same source.
                GetComponent<AudioSource>().Play();
                objet1Aspawn.SetActive(true);
                Inventory.instance.itemsListe.Remove(itemSOrequi1);
                Inventory.instance.UpdateInventorySlot();
                item1Placer = true;
            }
        }
        if (item2Placer == false)
        {
            if (Inventory.instance.itemsListe.Contains(itemSOrequi2))
            {
                GetComponent<AudioSource>().Play();
                objet2Aspawn.SetActive(true);
                Inventory.instance.itemsListe.Remove(itemSOrequi2);
                Inventory.instance.UpdateInventorySlot();
                item2Placer = true;
            }
        }
        if (item3Placer == false)
        {
            if (Inventory.instance.itemsListe.Contains(itemSOrequi3))
            {
                GetComponent<AudioSource>().Play();
                objet3Aspawn.SetActive(true);
                Inventory.instance.itemsListe.Remove(itemSOrequi3);
                Inventory.instance.UpdateInventorySlot();
                item3Placer = true;
            }
        }
        if (item4Placer == false)
        {
            if (Inventory.instance.itemsListe.Contains(itemSOrequi4))
            {
                GetComponent<AudioSource>().Play();
                objet4Aspawn.SetActive(true);
                Inventory.instance.itemsListe.Remove(itemSOrequi4);
                Inventory.instance.UpdateInventorySlot();
                item4Placer = true;
            }
        }
        if (item5Placer == false)
        {
            if (Inventory.instance.itemsListe.Contains(itemSOrequi5))
            {
                GetComponent<AudioSource>().Play();
                objet5Aspawn.SetActive(true);
                Inventory.instance.itemsListe.Remove(itemSOrequi5);
                Inventory.instance.UpdateInventorySlot();
                item5Placer = true;
            }
        }

        // Example: holding tablets 2 and 4 on the first call places those two, then shows the
        // message because 1, 3 and 5 are still false. A later call holding the other three places
        // them and untags the stand with no message.
        if (item1Placer && item2Placer && item3Placer && item4Placer && item5Placer)
        {
            gameObject.tag = "Untagged";
        }
        else
        {
            // The message also appears after a call that did place some tablets, as long as any
            // slot is still empty.
            dialogueText.color = Color.white;
            dialogueText.CrossFadeAlpha(1, 0, false);
            dialogueText.text = LocalizationManager.instance.GetLocalizedValue(keyManqueItem);

            dialogueText.CrossFadeAlpha(0, 2f, false);

        }
    }
}
