/*
 * A lock that opens straight away when no item is required, and otherwise checks the inventory for
 * the required item. If the item is held, it is removed unless it is marked reusable, the slots
 * are redrawn, an optional object is shown and the lock opens. If the item is missing, a localized
 * message appears on the dialogue panel and fades out over two seconds. Opening untags the lock,
 * triggers the linked mover and may destroy a further object.
 */
using UnityEngine;
using TMPro;

public class InteractionSerrureDeplaceObjet : InteractionClasse
{
    public ItemSO objetRequis;
    public GameObject objetAspawn;
    public GameObject objetAdetruire;
    public InteractionDeplacer objetAdeplacer;

    public TMP_Text dialogueText;
    public string key;

    void Start()
    {
        // Looks the dialogue text up by path under the object tagged Canvas, replacing any
        // reference set in the Inspector; this fails if that object or its DialoguePanel child is
        // missing.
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
            if (objetRequis.reutilisable == false)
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
            dialogueText.color = Color.white;
            // Setting full alpha instantly before writing the text makes a message that was still
            // fading visible again before the new two-second fade starts.
            dialogueText.CrossFadeAlpha(1, 0,false);
            dialogueText.text = LocalizationManager.instance.GetLocalizedValue(key);

            dialogueText.CrossFadeAlpha(0, 2f, false);
        }




    }

    public void Ouverture()
    {
        // The lock becomes untagged either way. When there is an object to destroy, the moved
        // object plays its own sound; otherwise the lock plays its own sound.
        if (objetAdetruire != null)
        {
            gameObject.tag = "Untagged";
            objetAdeplacer.Interaction();
            objetAdeplacer.GetComponent<AudioSource>().Play();
            Destroy(objetAdetruire);
        }
        else
        {
            gameObject.tag = "Untagged";
            objetAdeplacer.Interaction();
            GetComponent<AudioSource>().Play();
        }
    }



}
