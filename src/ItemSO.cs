/*
 * Item asset data: display name, inventory icon, and whether some locks leave the item in the
 * inventory after use.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Item")]
public class ItemSO : ScriptableObject
{
    public string itemName;
    public Sprite itemIcone;
    public bool reutilisable;
}
