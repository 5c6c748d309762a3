/*
 * Uses up one required inventory item to open a barrier. With the item, it removes it, refreshes
 * the inventory slots and runs CristalActivation. That method swaps the visible objects, brightens
 * the pillar's emission, has the level manager release golems for each spot flag that is set, and
 * untags this object. Without the item, a localized message flashes in white and fades out.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InteractionBarriereMagiqueGeole : InteractionClasse
{
    public ItemSO objetRequis;
    public GameObject cristalAspawn;
    public GameObject gemmeAspawn;
    public GameObject gemmeAdestroy;
    public Renderer pillierRune;
    public Color materialColor;
    float intensity = 2;
    public GameObject barrierePS;
    public Text dialogueText;
    public string key;
    private AudioSource audioComponent;
    public Level7Manager _level7Manager;
    public bool isSpotA;
    public bool isSpotB;
    public bool isSpotC;

    void Start()
    {
        _level7Manager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<Level7Manager>();
        textToucheDinteraction = LocalizationManager.instance.GetLocalizedValue(keyInteraction);
        objectName = LocalizationManager.instance.GetLocalizedValue(keyName);
        audioComponent = GetComponent<AudioSource>();
    }


    public override void Interaction()
    {
        base.Interaction();
        if (Inventory.instance.itemsListe.Contains(objetRequis))
        {
            // List.Remove takes out only the first match, so a single copy of the item is used up.
            Inventory.instance.itemsListe.Remove(objetRequis);
            Inventory.instance.UpdateInventorySlot();
            CristalActivation();
        }
        else
        {
            dialogueText.color = Color.white;
            // A zero-duration fade to 1 makes the text fully opaque at once, so the two-second
            // fade starts from full visibility even if an earlier fade was still running.
            dialogueText.CrossFadeAlpha(1, 0, false);
            dialogueText.text = LocalizationManager.instance.GetLocalizedValue(key);
            dialogueText.CrossFadeAlpha(0, 2, false);
        }




    }

    void CristalActivation()
    {
        audioComponent.Play();
        cristalAspawn.SetActive(true);
        gemmeAspawn.SetActive(true);
        gemmeAdestroy.SetActive(false);
        barrierePS.SetActive(false);
        // Example: a color of (0.5, 0.2, 0.1) times intensity 2 gives (1.0, 0.4, 0.2). Reading
        // .material gives this renderer its own material instance.
        pillierRune.material.SetColor("_EmissionColor", materialColor * intensity);

        // The spot flags are checked separately, so more than one spot can be released.
        if (isSpotA)
        {
            _level7Manager.ReleaseGolemSpotA();
        }

        if (isSpotB)
        {
            _level7Manager.ReleaseGolemSpotB();
        }
        if (isSpotC)
        {
            _level7Manager.ReleaseGolemSpotC();
        }

        gameObject.tag = "Untagged";
    }
}
