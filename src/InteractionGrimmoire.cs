/*
 * Burns a grimoire with the player's torch. If the arms report the torch as lit and selected, they
 * light the brazier and a delayed sequence shows the flame, notifies the level-end script and
 * removes the grimoire. Otherwise a missing-object message fades out.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InteractionGrimmoire : InteractionClasse
{
	public GameObject flammePS;
	public TMP_Text dialogueText;
	public string keyManqueObjet;
	public FinDeNiveau6Bis _finDeNiveau;

	private void Start()
	{
		textToucheDinteraction = LocalizationManager.instance.GetLocalizedValue(keyInteraction);
		objectName = LocalizationManager.instance.GetLocalizedValue(keyName);
		dialogueText = GameObject.FindGameObjectWithTag("Canvas").transform.Find("DialoguePanel").GetComponent<TMP_Text>();
	}

	public override void Interaction()
    {
		base.Interaction();
		
		// The arms are taken from the first child of the MainCamera-tagged object, so this depends
		// on that hierarchy order.
		PlayerArms arms=GameObject.FindGameObjectWithTag("MainCamera").transform.GetChild(0).GetComponent<PlayerArms>();
		
		// si la torche est allumer et en bonne selection
		if (arms.torcheAllumer&&arms.torcheSelectionner)
		{
			arms.AllumerBrasero();
			// Started by its string name, so renaming AllumerDelay would stop the sequence without
			// a compile error.
			StartCoroutine("AllumerDelay");
		}
		// manque objet
		else
		{
			dialogueText.color = Color.white;
			dialogueText.CrossFadeAlpha(1, 0, false);
			dialogueText.text = LocalizationManager.instance.GetLocalizedValue(keyManqueObjet);
			dialogueText.CrossFadeAlpha(0, 2, false);
		}
    }

	private void Update()
	{
		
	}

	private IEnumerator AllumerDelay()
	{
		// The flame appears at 1 s; 3 s later (4 s in total) the level script is told and the
		// grimoire destroyed.
		yield return new WaitForSeconds(1f);
		Allumer();
		yield return new WaitForSeconds(3f);
		_finDeNiveau.GrimmoireDetruit();
		Destroy(gameObject);
	}
	
	public void Allumer()
	{
		flammePS.SetActive(true);
	}
}
