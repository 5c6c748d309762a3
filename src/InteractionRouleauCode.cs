/*
 * A code wheel that turns 60 degrees about its local Z axis on each interaction and tracks which
 * of six positions it is at. codeExact is set to true when that position matches rotationVoulu.
 * The coroutine holds enRotation for half a second, so interactions during that time are ignored.
 */
using UnityEngine;
using System.Collections;

public class InteractionRouleauCode : InteractionClasse
{
    AudioSource audioComponent;


    public int rotationVoulu ;
    public int rotationActuelle;

    public bool codeExact;
    public bool enRotation;

    public override void Interaction()
    {
        base.Interaction();

        if (!enRotation)
        {
            StartCoroutine("Rotate");
        }
    }
    private void Start()
    {
        textToucheDinteraction = LocalizationManager.instance.GetLocalizedValue(keyInteraction);
        objectName = LocalizationManager.instance.GetLocalizedValue(keyName);
    }

    public void Rotate60()
    {
        transform.rotation *= Quaternion.Euler(0, 0, -60f);

        rotationActuelle++;

        // Wraps after six steps (6 × 60 = 360 degrees): position 5 plus one step becomes 0. A
        // rotationVoulu outside 0 to 5 can never match.
        if ( rotationActuelle >= 6)
        {
            rotationActuelle = 0;
        }

        if (rotationActuelle == rotationVoulu)
        {
            codeExact = true;
        }
        else
        {
            codeExact = false;
        }
    }

    IEnumerator Rotate()
    {
        GetComponent<AudioSource>().Play();

        enRotation = true;

        Rotate60();

        yield return new WaitForSeconds(0.5f);

        enRotation = false;

    }


}
