/*
 * Plays an intro once, when the player enters this object's trigger. The player is held and a
 * dialogue line fades out over ten seconds. Yselda is then switched to INVOK, one floor is swapped
 * for a dissolving one whose collider is then turned off, and Yselda is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class Level8IntroManager : MonoBehaviour
{
    public YseldaAI _yseldaAI;
    public FPScontroller _playerController;
    public TMP_Text dialogueText;
    public string dialKey1;
    public GameObject solADetruire, solADisolve;
    // Start is called before the first frame update
    void Start()
    {
        dialogueText = GameObject.FindGameObjectWithTag("Canvas").transform.Find("DialoguePanel").GetComponent<TMP_Text>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // ImmobilisationCO is passed 10f, the same length as the dialogue fade and the first
            // wait below.
            GameObject.FindGameObjectWithTag("Player").GetComponent<FPScontroller>().StartCoroutine("ImmobilisationCO", 10f);
            // Disabling this trigger's collider keeps the intro from starting twice.
            GetComponent<BoxCollider>().enabled = false;
            dialogueText.color = new Color(1, 0.5f, 0);
            StartCoroutine("IntroCO");
        }
    }

    IEnumerator IntroCO()
    {
        dialogueText.CrossFadeAlpha(1, 0.0f, false);
        dialogueText.text = LocalizationManager.instance.GetLocalizedValue(dialKey1);
        dialogueText.CrossFadeAlpha(0, 10, false);
        // The waits add up to 15 seconds from entry to Yselda's removal: 10, then 1, 1 and 3.
        yield return new WaitForSeconds(10);
        _yseldaAI.yseldaState = YseldaAI.FSMYseldaState.INVOK;
        yield return new WaitForSeconds(1);
        solADetruire.SetActive(false);
        solADisolve.SetActive(true);
        yield return new WaitForSeconds(1);
        solADisolve.GetComponent<BoxCollider>().enabled = false;
        yield return new WaitForSeconds(3);
        Destroy(_yseldaAI.gameObject);
    }
}
