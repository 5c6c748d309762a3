/*
 * Gates a minotaur cell door behind an optional required item, then toggles it between open and
 * closed on later interactions. Interaction only acts while enAction is false. With objetRequis
 * set, a successful CheckObjetManquant consumes the item, clears objetRequis and opens the door.
 * After that, each call flips porteOuverte between Ouverture and Fermeture. Opening also puts the
 * minotaur into its SORTIE state and swaps the guard and barred door for their replacements.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class InteractionGeoleMinotaure : InteractionClasse
{
	public ItemSO objetRequis;
	public GameObject objetAspawn;
	/// <summary>
	/// Set once the required item is consumed and never cleared in this class.
	/// </summary>
	private bool porteDeverouiller;
	public GameObject porteAanimer;
	public bool porteOuverte;
	public bool enAction;

	public MinotaureAI minotaureScript;

	public GameObject porteAspawn;
	public GameObject gardeAdestroye;
	public GameObject gardeAspawn;
	public GameObject porteBarreauAdestroy;

	public AudioSource audioComponent;
	public AudioClip openSound;
	public AudioClip chocSound;

	[Header("Dialogue")] public TMP_Text dialogueText;
	public string key;

	private void Start()
	{
		// Needs an object tagged Canvas with a DialoguePanel child holding a TMP_Text, or the
		// missing-item message has nothing to write to.
		dialogueText = GameObject.FindGameObjectWithTag("Canvas").transform.Find("DialoguePanel").GetComponent<TMP_Text>();
		textToucheDinteraction=LocalizationManager.instance.GetLocalizedValue(keyInteraction);
		objectName= LocalizationManager.instance.GetLocalizedValue(keyName);
		
		audioComponent = GetComponent<AudioSource>();
		
		// The replacement guard and door start hidden; only Ouverture reveals them.
		gardeAspawn.SetActive(false);
		porteAspawn.SetActive(false);
	}
	
	public override void Interaction()
    {
		base.Interaction();
		
		if (!enAction)
		{
			if (objetRequis != null)
			{
				if (!porteDeverouiller)
				{
					CheckObjetManquant();
				}
				else
				{
					if (!porteOuverte)
					{
						Ouverture();
						// The flag is written after the call, so the branch reads the previous
						// state: false means open now, true means close now.
						porteOuverte = true;
					}
					else
					{
						Fermeture();
						porteOuverte = false;
					}
				}
			}
			else
			{
				if (!porteOuverte)
				{
					Ouverture();
					porteOuverte = true;
				}
				else
				{
					Fermeture();
					porteOuverte = false;
				}
			}
		}
    }

	private void CheckObjetManquant()
	{
		// si le joueur detient le fer a cheval
		if (Inventory.instance.itemsListe.Contains(objetRequis))
		{
			porteDeverouiller = true;
			Inventory.instance.itemsListe.Remove(objetRequis);
			// Clearing objetRequis sends every later Interaction down the no-item branch. Since
			// porteOuverte is set true just below, the next call closes the door.
			objetRequis = null;
			Inventory.instance.UpdateInventorySlot();
			Ouverture();
			porteOuverte = true;
		}
		// sinon on affiche message
		else
		{
			dialogueText.color = Color.white;
			// Alpha snaps to full with a 0 s duration, then fades to 0 over 2 s, so the message
			// shows briefly.
			dialogueText.CrossFadeAlpha(1, 0, false);
			dialogueText.text = LocalizationManager.instance.GetLocalizedValue(key);
			dialogueText.CrossFadeAlpha(0, 2, false);
		}
	}

	public void Ouverture()
	{
		gameObject.tag = "Untagged";
		
		audioComponent.PlayOneShot(openSound);
		
		porteAanimer.GetComponent<Animator>().Play("Ouverture");

		// Runs on every opening, including reopenings after Fermeture, so the minotaur is pushed
		// back into SORTIE each time.
		minotaureScript.state = MinotaureAI.FSMState.SORTIE;
		
		porteAspawn.SetActive(true);
		gardeAspawn.SetActive(true);
		
		gardeAdestroye.SetActive(false);
		porteBarreauAdestroy.SetActive(false);

	}

	public void Fermeture()
	{
		Debug.Log("fermeture");
		// Only plays the closing animation; the minotaur state and the objects swapped by
		// Ouverture stay as they are.
		porteAanimer.GetComponent<Animator>().Play("Fermeture");
	}

	/// <summary>
	/// Plays the impact clip once on the same AudioSource used for the opening sound.
	/// </summary>
	public void PlayChocSound()
	{
		audioComponent.PlayOneShot(chocSound);
	}
}
