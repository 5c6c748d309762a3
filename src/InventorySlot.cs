using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One UI slot showing the icon of the item it holds.
/// </summary>
public class InventorySlot : MonoBehaviour
{
    public ItemSO itemSlot;

    public Image slotIcone;
    // Start is called before the first frame update
    void Start()
    {
        // The icon starts hidden until an item is set.
        slotIcone.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void AddItemToSlot(ItemSO item)
    {
        itemSlot = item;
        slotIcone.enabled = true;
        // The item must not be null, because its icon is read here.
        slotIcone.sprite = item.itemIcone;

    }

    public void ClearSlot()
    {
        itemSlot = null;
        slotIcone.enabled = false;
    }
}
