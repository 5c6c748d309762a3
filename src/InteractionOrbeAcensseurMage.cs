/*
 * Each use replays the mage lift animation on the platform and switches the light on.
 */
using UnityEngine;
using UnityEngine.UI;

public class InteractionOrbeAcensseurMage : InteractionClasse
{
	public GameObject plateforme;
	public GameObject light;

	private void Start()
	{
		textToucheDinteraction = LocalizationManager.instance.GetLocalizedValue(keyInteraction);
		objectName = LocalizationManager.instance.GetLocalizedValue(keyName);
	}

	public override void Interaction()
    {
		base.Interaction();
        plateforme.GetComponent<Animator>().Play("AscensseurMage");
        light.SetActive(true);
	}
	
	private void Update()
    {
        
    }
}
