/*
 * Handle that turns a wall one step per use. It plays its sound, untags itself and marks the
 * WallRotation as rotating for 2 s. Then it adds one rotation and restores the "Interactif" tag.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InteractionPoigneeWallRotation : InteractionClasse
{
	public WallRotation _wallRotation;
	
	private AudioSource audioComponent;
	
	private void Start()
	{
		audioComponent=GetComponent<AudioSource>();
		textToucheDinteraction = LocalizationManager.instance.GetLocalizedValue(keyInteraction);
		objectName = LocalizationManager.instance.GetLocalizedValue(keyName);
	}

	public override void Interaction()
    {
		base.Interaction();
		StartCoroutine(RotationCo());
	}

	private void Update()
	{
		
	}

	private IEnumerator RotationCo()
	{
		audioComponent.Play();
		// The tag stays cleared for the whole 2 s wait and is then set to "Interactif", whatever
		// the object's tag was before.
		tag = "Untagged";
		_wallRotation.enRotation = true;
		yield return new WaitForSeconds(2f);
		_wallRotation.enRotation = false;
		_wallRotation.AddRotation();
		tag = "Interactif";
	}
}
