/*
 * Pulling the lever moves porteAcier once conditionRemplie is true; before that, it flashes a
 * localized missing-item message. Interaction always runs the base behaviour first, and
 * ActionLevier runs at most once because porteOuverte is set.
 */
using UnityEngine;
using TMPro;

/// <summary>
/// The lever of the sliding steel door: once the gear is fitted (conditionRemplie, set by
/// InteractionSpawnRouagePorteAcier) pulling it opens the door, before that it shows the
/// missing-item message.
/// </summary>
public class LevierPorteAcierCoulissante : InteractionClasse
{
    Animator anim;
    public InteractionDeplacer porteAcier;
    public bool conditionRemplie;
    public bool porteOuverte;

    [Header("Dialogue")] public TMP_Text dialogueText;
    public string key = "Interaction_manque_objet";

    void Awake()
    {
        anim = GetComponent<Animator>();
    }

    void Start()
    {
        // This overwrites any inspector value and needs a "Canvas"-tagged object with a
        // DialoguePanel child that holds a TMP_Text.
        dialogueText = GameObject.FindGameObjectWithTag("Canvas").transform.Find("DialoguePanel").GetComponent<TMP_Text>();
        textToucheDinteraction = LocalizationManager.instance.GetLocalizedValue(keyInteraction);
        objectName = LocalizationManager.instance.GetLocalizedValue(keyName);
    }

    public override void Interaction()
    {
        base.Interaction();

        if (conditionRemplie)
        {
            if (!porteOuverte)
            {
                ActionLevier();
            }
        }
        else
        {
            dialogueText.color = Color.white;
            // The text is first shown at full alpha at once, then faded to zero over two seconds.
            dialogueText.CrossFadeAlpha(1, 0, false);
            dialogueText.text = LocalizationManager.instance.GetLocalizedValue(key);
            dialogueText.CrossFadeAlpha(0, 2, false);
        }
    }

    void ActionLevier()
    {
        porteAcier.Interaction();
        anim.Play("LevierRotationOuverture");
        GetComponent<AudioSource>().Play();
        // Without this flag, a second pull would move the door again.
        porteOuverte = true;
        gameObject.tag = "Untagged";
    }
}
