/*
 * A slot for a gear item. On interaction, if the inventory holds the required item, it shows the
 * gear, plays a sound, marks the linked lever's condition as met and uses up the item. The object
 * keeps its tag, so a later interaction without the item only writes a log line.
 */
using UnityEngine;

public class InteractionSpawnRouagePorteAcier : InteractionClasse
{
    public LevierPorteAcierCoulissante _scriptObjetAatteindre;

    public GameObject objetAspawn;

    public ItemSO itemSOrequi;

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
        Debug.Log("check");
        if (Inventory.instance.itemsListe.Contains(itemSOrequi))
        {
            objetAspawn.SetActive(true);
            GetComponent<AudioSource>().Play();
            _scriptObjetAatteindre.conditionRemplie = true;
            Inventory.instance.itemsListe.Remove(itemSOrequi);
            Inventory.instance.UpdateInventorySlot();
        }
        else
        {
            Debug.Log("Vous ne possedez pas l'objet");
        }

    }

}
