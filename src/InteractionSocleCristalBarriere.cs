/*
 * A crystal pedestal that checks the inventory for the required item. When the item is held, the
 * pedestal takes it, redraws the slots and activates: it plays its sound, shows the crystal and
 * the new gem, and hides the old gem and the barrier effect. It also lights the rune pillar and
 * untags itself. Without the item it shows a localized message that fades over two seconds.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;

public class InteractionSocleCristalBarriere : InteractionClasse
{
    public ItemSO objetRequis;
    public GameObject cristalAspawn;
    public GameObject gemmeAspawn;
    public GameObject gemmeAdestroy;
    public Renderer pillierRune;
    public Color materialColor;
    public GameObject barrierePS;

    public TMP_Text dialogueText;
    AudioSource audioComponent;
    public string key;

    private float intensity = 2;

    void Start()
    {


        textToucheDinteraction = LocalizationManager.instance.GetLocalizedValue(keyInteraction);
        objectName = LocalizationManager.instance.GetLocalizedValue(keyName);

        dialogueText = GameObject.FindGameObjectWithTag("Canvas").transform.Find("DialoguePanel").GetComponent<TMP_Text>();

        audioComponent = GetComponent<AudioSource>();
    }


    public override void Interaction()
    {
        base.Interaction();

        if (Inventory.instance.itemsListe.Contains(objetRequis))
        {
            // reutilisable is not checked here, so the item is always consumed.
            Inventory.instance.itemsListe.Remove(objetRequis);
            Inventory.instance.UpdateInventorySlot();

            CristalActivation();
        }
        else
        {
            dialogueText.color = Color.white;
            dialogueText.CrossFadeAlpha(1, 0, false);
            dialogueText.text = LocalizationManager.instance.GetLocalizedValue(key);

            dialogueText.CrossFadeAlpha(0, 2f, false);

        }

    }

    private void CristalActivation()
    {
        audioComponent.Play();
        cristalAspawn.SetActive(true);
        gemmeAspawn.SetActive(true);
        gemmeAdestroy.SetActive(false);
        barrierePS.SetActive(false);

        // Emission is the base colour scaled by intensity 2: RGB (0.5, 0.2, 1) becomes (1, 0.4,
        // 2), which goes above 1 for HDR glow; alpha is scaled as well.
        pillierRune.material.SetColor("_EmissionColor", materialColor * intensity);
        gameObject.tag = "Untagged";

    }

}
