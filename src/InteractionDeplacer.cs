/*
 * Slides an object between two points when used. Interaction starts a move only when none is
 * running, so using it mid-travel does nothing. FixedUpdate picks the direction from ouvert and
 * flips it on arrival.
 */
using UnityEngine;

public class InteractionDeplacer : InteractionClasse
{
    public Vector3 pointDeDepart;
    public Vector3 pointDarriver;

    public float vitesseDeDeplacement;
    AudioSource audioComponent;

    bool enMouvement = false;
    public bool ouvert;



    void Start()
    {
        textToucheDinteraction = LocalizationManager.instance.GetLocalizedValue(keyInteraction);
        objectName = LocalizationManager.instance.GetLocalizedValue(keyName);

    }

    public override void Interaction()
    {
        base.Interaction();
        if (enMouvement == false)
        {
            enMouvement = true;
            GetComponent<AudioSource>().Play();
        }
    }



    void FixedUpdate()
    {

        if (enMouvement == true)
        {
            if (ouvert == false)
            {
                // Each step covers vitesseDeDeplacement times the fixed timestep, for example 2 ×
                // 0.02 = 0.04 units. MoveTowards never overshoots, so the exact equality check
                // below is reached.
                transform.position = Vector3.MoveTowards(transform.position, pointDarriver, vitesseDeDeplacement * Time.deltaTime);
                if (transform.position == pointDarriver)
                {
                    enMouvement = false;
                    ouvert = true;
                }

            }

            else if (ouvert == true)
            {

                transform.position = Vector3.MoveTowards(transform.position, pointDeDepart, vitesseDeDeplacement * Time.deltaTime);
                if (transform.position == pointDeDepart)
                {
                    enMouvement = false;
                    ouvert = false;
                }

            }
        }



    }








}
