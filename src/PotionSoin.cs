/*
 * Interactable potion. Start loads its localised prompt and name, and Interaction runs the base
 * behaviour and then tells GameManager to add a potion, plays a sound and destroys the pickup.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class PotionSoin : InteractionClasse
{
    AudioSource audioComponent;

    public AudioClip potionSound;

    public override void Interaction()
    {
        base.Interaction();

        AddSlotPotion();
    }

    // Start is called before the first frame update
    void Start()
    {
        textToucheDinteraction = LocalizationManager.instance.GetLocalizedValue(keyInteraction);
        objectName = LocalizationManager.instance.GetLocalizedValue(keyName);
    }

    void AddSlotPotion()
    {
        GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().PrendrePotion();
        // PlayClipAtPoint plays through a temporary source, so the sound outlasts the Destroy on
        // the next line.
        AudioSource.PlayClipAtPoint(potionSound, this.transform.position);
        Destroy(gameObject);
    }
}
