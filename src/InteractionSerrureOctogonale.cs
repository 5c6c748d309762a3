/*
 * A lock that always needs an item. On interaction it checks the inventory for objetRequis and
 * consumes it unless it is marked reusable, redraws the slots and shows an optional object. It
 * then opens by untagging itself, triggering the linked mover and playing its own sound. Without
 * the item it shows a localized message on the dialogue panel that fades over two seconds.
 */
using UnityEngine;
using TMPro;

public class InteractionSerrureOctogonale : InteractionClasse
{
    public ItemSO objetRequis;
    public GameObject objetAspawn;
    public InteractionDeplacer objetAdeplacer;

    public TMP_Text dialogueText;
    public string key;


    // Start is called before the first frame update
    void Start()
    {
        dialogueText = GameObject.FindGameObjectWithTag("Canvas").transform.Find("DialoguePanel").GetComponent<TMP_Text>();
        textToucheDinteraction = LocalizationManager.instance.GetLocalizedValue(keyInteraction);
        objectName = LocalizationManager.instance.GetLocalizedValue(keyName);
    }


    public override void Interaction()
    {
        base.Interaction();
        
            CheckObjetManquant();

    }
    // Update is called once per frame
    void Update()
    {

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
            // The instant jump to full alpha makes a previous message that is still fading visible
            // again before the new two-second fade begins.
            dialogueText.CrossFadeAlpha(1, 0, false);
            dialogueText.text = LocalizationManager.instance.GetLocalizedValue(key);

            dialogueText.CrossFadeAlpha(0, 2f, false);
        }




    }

    public void Ouverture()
    {
        gameObject.tag = "Untagged";
        objetAdeplacer.Interaction();
        GetComponent<AudioSource>().Play();

    }
}
