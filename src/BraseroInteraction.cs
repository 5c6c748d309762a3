/*
 * Makes a brazier interactable. Start hides the flame and silences the audio unless the brazier
 * begins lit. Once lit, interacting lights the player's torch. While unlit, a lit and selected
 * torch lights the brazier after a 1 second delay. Otherwise a localized hint flashes in the
 * dialogue panel. The PlayerArms component is found on the first child of the MainCamera-tagged
 * object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class BraseroInteraction : InteractionClasse
{
    GameObject flammePS;
    Light flammeLight;
    public bool allumer;
    AudioSource audiosource;

    public TMP_Text dialogueText;
    public string key;

    void Start()
    {
        dialogueText = GameObject.FindGameObjectWithTag("Canvas").transform.Find("DialoguePanel").GetComponent<TMP_Text>();
        // Both strings are resolved once here, so they keep the language that was active at Start.
        textToucheDinteraction = LocalizationManager.instance.GetLocalizedValue(keyInteraction);
        objectName = LocalizationManager.instance.GetLocalizedValue(keyName);

        audiosource = GetComponent<AudioSource>();

        // The flame is the first child. It is also what Allumer switches back on.
        flammePS = transform.GetChild(0).gameObject;
        if (!allumer)
        {
            flammePS.SetActive(false);
            audiosource.enabled = false;
        }
    }

    public override void Interaction()
    {
        base.Interaction();
        // A lit brazier acts as a fire source for the torch.
        if (allumer)
        {
            GameObject.FindGameObjectWithTag("MainCamera").transform.GetChild(0).GetComponent<PlayerArms>().AllumerTorche();
        }
        else
        {
            PlayerArms _playerArms = GameObject.FindGameObjectWithTag("MainCamera").transform.GetChild(0).GetComponent<PlayerArms>();
            // Lighting the brazier needs both conditions, a torch that is lit and a torch that is
            // selected.
            if(_playerArms.torcheAllumer && _playerArms.torcheSelectionner)
            {
                GameObject.FindGameObjectWithTag("MainCamera").transform.GetChild(0).GetComponent<PlayerArms>().AllumerBrasero();
                // Allumer runs 1 second later, so the flame appears after the arms action.
                StartCoroutine("AllumerDelay");
            }
            else
            {
                // Alpha snaps to full at once, then fades to 0 over 2 seconds. Repeated attempts
                // restart the fade.
                dialogueText.CrossFadeAlpha(1, 0, false);
                dialogueText.text = LocalizationManager.instance.GetLocalizedValue(key);
                dialogueText.CrossFadeAlpha(0, 2, false);
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        
    }

    IEnumerator AllumerDelay()
    {
        yield return new WaitForSeconds(1f);
        Allumer();
    }

    /// <summary>
    /// After this, allumer is true, so later interactions take the torch-lighting branch.
    /// </summary>
    public void Allumer()
    {
        flammePS.SetActive(true);
        audiosource.enabled = true;
        allumer = true;
    }
}
