/*
 * Shows a one-time dialogue line when the player enters this trigger, colored orange or white, and
 * fades it out over timeFade seconds before the trigger destroys itself.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class DialogueTrigger : MonoBehaviour
{
    TMP_Text dialogueText;
    public string dialKey;
    public float timeFade;
    public bool orangeText = false;


    void Start()
    {
        // Needs a Canvas-tagged object with a DialoguePanel child holding TMP_Text; otherwise this
        // lookup throws at start.
        dialogueText = GameObject.FindGameObjectWithTag("Canvas").transform.Find("DialoguePanel").GetComponent<TMP_Text>();
    }

    void Update()
    {

    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            if (orangeText)
            {
                dialogueText.color = new Color(255 / 255f, 0.5f, 0 / 255f);
            }
            else
            {
                dialogueText.color = new Color(255 / 255f, 255 / 255f, 255 / 255f);
            }
            
            // Instantly restores full opacity so a fade left by an earlier trigger doesn't hide
            // this line.
            dialogueText.CrossFadeAlpha(1, 0, false);
            dialogueText.text = LocalizationManager.instance.GetLocalizedValue(dialKey);
            dialogueText.CrossFadeAlpha(0, timeFade, false);
            Destroy(gameObject);
        }
    }
}
