/*
 * Resurrection portal that activates once. The first interaction untags it, plays its sound and
 * activation animation, and sets portailAmeActif on the GameManager. isActive turns any later call
 * into a no-op.
 */
using UnityEngine;
using UnityEngine.UI;

public class InteractionPortailRes : InteractionClasse
{
    public GameObject portailGO;
    public GameObject rezPoint;

    private AudioSource audioComponent;
    private bool isActive;
    
    public override void Interaction()
    {
	    base.Interaction();
	    Activate();
    }
    
    private void Awake()
    {
	    // Fetched in Awake, so the AudioSource is set before any Start runs.
	    audioComponent = GetComponent<AudioSource>();
    }

    private void Start()
    {
        textToucheDinteraction = LocalizationManager.instance.GetLocalizedValue(keyInteraction);
        objectName = LocalizationManager.instance.GetLocalizedValue(keyName);
    }

    private void Activate()
    {
	    {
		    if (!isActive)
		    {
			    isActive = true;
				gameObject.tag = "Untagged";
				
				audioComponent.Play();
				portailGO.GetComponent<Animator>().Play("PortailRezActivation");
				GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().portailAmeActif = true;
		    }
	    }
    }
}
