/*
 * Boss door that opens only when the arms report indexArmePosseder equal to 2. It then starts the
 * player's ImmobilisationCO with 4, hides weapon 2 for 2.5 s, untags itself and plays the door
 * animation and sound. With any other value, a localized message fades out.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InteractionPorteEpeeBoss : InteractionClasse
{
    public Animator anim;
    
    [Header("Dialogue")] public TMP_Text dialogueText;
    public string key;

    public PlayerArms _playerArms;
    public FPScontroller _fpsController;

    private AudioSource audioComponent;

    private void Start()
    {
	    audioComponent = GetComponent<AudioSource>();
        dialogueText = GameObject.FindGameObjectWithTag("Canvas").transform.Find("DialoguePanel").GetComponent<TMP_Text>();
        textToucheDinteraction = LocalizationManager.instance.GetLocalizedValue(keyInteraction);
        objectName = LocalizationManager.instance.GetLocalizedValue(keyName);
    }

    public override void Interaction()
    {
        base.Interaction();
        
        // Re-fetched on every interaction, overwriting anything assigned in the inspector.
        _playerArms = GameObject.Find("PlayerArms").GetComponent<PlayerArms>();
        _fpsController = GameObject.FindGameObjectWithTag("Player").GetComponent<FPScontroller>();
        
        if (_playerArms.indexArmePosseder == 2) // Si epee secrete est posséder -> ouverture porte
        {
	        // Started by name on the FPScontroller, passing 4f as its one argument, so it runs on
	        // the player object rather than this door.
	        _fpsController.StartCoroutine("ImmobilisationCO",4f);

	        StartCoroutine(PlayerArmeVisible());
	        tag = "Untagged";
	        anim.Play("PorteEpeeBossOuverture");
	        audioComponent.Play();
        }
        else
        {
            dialogueText.color = Color.white;
            dialogueText.CrossFadeAlpha(1, 0, false);
            dialogueText.text = LocalizationManager.instance.GetLocalizedValue(key);
            dialogueText.CrossFadeAlpha(0, 2, false);
        }
    }

    private IEnumerator PlayerArmeVisible()
    {
	    // Hides the same index 2 checked above, then shows it again after 2.5 s.
	    _playerArms.weaponMainDroite[2].gameObject.SetActive(false);
	    yield return new WaitForSeconds(2.5f);
	    _playerArms.weaponMainDroite[2].gameObject.SetActive(true);
    }
}
