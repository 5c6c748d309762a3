/*
 * Holds the collected items and mirrors them into the UI slots, reached through the static
 * instance set by the first Inventory to wake. AddItem appends an item, redraws the slots and
 * plays a sound. UpdateInventorySlot clears every slot and then fills them in list order, so
 * scripts that change itemsListe directly call it afterwards.
 */
using System.Collections.Generic;
using UnityEngine;


public class Inventory : MonoBehaviour
{
    public List<ItemSO> itemsListe = new List<ItemSO>();

    public static Inventory instance;

    public InventorySlot[] slotsArray;

    AudioSource audioComponent;


    private void Awake()
    {
        if (instance != null)
        {
            Debug.LogWarning("inventory instance");
            return;
        }


        instance = this;
        audioComponent = GetComponent<AudioSource>();

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void AddItem(ItemSO item)
    {
        itemsListe.Add(item);

        UpdateInventorySlot();

        audioComponent.Play();
    }

    public void RemoveItem()
    {

    }

    public void UpdateInventorySlot()
    {
        foreach (InventorySlot slot in slotsArray)
        {
            slot.ClearSlot();
        }

        for (int i = 0; i < slotsArray.Length; i++)
        {
            // Items beyond the number of slots stay in the list but are not shown: 7 items with 5
            // slots shows the first 5.
            if (i < itemsListe.Count)
            {
                slotsArray[i].AddItemToSlot(itemsListe[i]);
            }
        }
    }
}
