/*
 * Raises a linked portcullis once both the rope and the gear of the linked mechanism are in place,
 * playing the lever animation and sound; otherwise it shows a localized failure message that fades
 * out.
 */
using UnityEngine;
using UnityEngine.UI;

public class InteractionLevierRouageEtCorde : InteractionClasse {

    Animator anim;
    public InteractionRouageEtCorde _mechanisme;
    public InteractionDeplacer _herseALever;

    public bool herseLever = false;
    public bool desactiverApresInteraction = false;
    public Text dialogueText;
    public string keyFonctionePas;

    public override void Interaction() {
        base.Interaction();

        // The raise happens only once, because herseLever stays true after the first success.
        if (_mechanisme.cordeOk == true && _mechanisme.rouageOk == true) {
            if (herseLever == false) {
                ActionLevier();
            }
        }
        else {
            dialogueText.color = Color.white;
            // Alpha is snapped to fully visible before fading over two seconds, so a repeated
            // failure restarts the fade.
            dialogueText.CrossFadeAlpha(1, 0, false);
            dialogueText.text = LocalizationManager.instance.GetLocalizedValue(keyFonctionePas);
            dialogueText.CrossFadeAlpha(0, 2, false);
        }
    }

    public void Awake() {
        // ActionLevier depends on this Animator being on the same object.
        anim = GetComponent<Animator>();
    }

    void Start() {
        textToucheDinteraction = LocalizationManager.instance.GetLocalizedValue(keyInteraction);
        objectName = LocalizationManager.instance.GetLocalizedValue(keyName);
    }

    void ActionLevier() {
        _herseALever.Interaction();
        anim.Play("LevierRotationOuverture");
        GetComponent<AudioSource>().Play();
        herseLever = true;
        if (desactiverApresInteraction == true) {
            this.gameObject.tag = "Untagged";
        }
    }

}
