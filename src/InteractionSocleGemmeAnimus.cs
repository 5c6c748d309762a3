/*
 * A gem socket that checks the inventory for the required gem item on interaction. If the gem is
 * held, it shows the placed gem, removes the item and redraws the slots, untags itself and reports
 * gemmeID to the orb manager. Without the item it only writes a debug log line.
 */
using UnityEngine;
using UnityEngine.UI;

public class InteractionSocleGemmeAnimus : InteractionClasse
{
    public OrbeManager _orbeManager;

    public GameObject objetAspawn;

    public ItemSO itemSOrequi;

    public int gemmeID;

    void Start()
    {
        textToucheDinteraction = LocalizationManager.instance.GetLocalizedValue(keyInteraction);
        objectName = LocalizationManager.instance.GetLocalizedValue(keyName);
    }

    public override void Interaction()
    {
        base.Interaction();

        AddGemme();

    }

    private void AddGemme()
    {
        if (Inventory.instance.itemsListe.Contains(itemSOrequi))
        {


            objetAspawn.SetActive(true);
            Inventory.instance.itemsListe.Remove(itemSOrequi);
            Inventory.instance.UpdateInventorySlot();

            gameObject.tag = "Untagged";


            _orbeManager.GemmeComplete(gemmeID);


        }
        else
        {
            Debug.Log("Vous ne possedez pas l'objet");
        }
    }
}
