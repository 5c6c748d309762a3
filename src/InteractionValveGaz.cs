/*
 * A gas valve that, on interaction, untags itself and starts a three-second coroutine. During that
 * time, Update spins the valve at speed degrees per second around each world axis whose flag is
 * set. When the time is up, the gas sound is disabled, the level manager's closed-valve count goes
 * up by one, the vent effect is hidden and the spinning stops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InteractionValveGaz : InteractionClasse
{
    public Level7BisManager _level7BisManager;
    
    public AudioSource audioGaz;

    public bool rotationX;
    public bool rotationY;
    public bool rotationZ;

    public bool enRotation;

    public GameObject gazAeration;

    public AudioSource audioComp;

    public float speed = 45f; // Vitesse de rotation souhaitée en degrés par seconde
    void Start()
    {
        textToucheDinteraction = LocalizationManager.instance.GetLocalizedValue(keyInteraction);
        objectName = LocalizationManager.instance.GetLocalizedValue(keyName);
    }

    // Update is called once per frame
    void Update()
    {
        if (enRotation == true)
        {
            if (rotationX == true)
            {
                // Vector3.left makes the X flag turn the opposite way to Y and Z. Turns for
                // several set flags add up in the same frame: at 45 degrees per second and 0.02 s
                // per frame, each set axis turns 0.9 degrees.
                transform.Rotate(Vector3.left * speed * Time.deltaTime, Space.World);

            }

            if (rotationY == true)
            {
                transform.Rotate(Vector3.up * speed * Time.deltaTime, Space.World);
            }
            
            if (rotationZ == true)
            {
                transform.Rotate(Vector3.forward * speed * Time.deltaTime, Space.World);

            }
          
        }
      
    }

    public override void Interaction()
    {
        base.Interaction();

        StartCoroutine("RotateValve");

        tag = "Untagged";
  
    }

     /// <summary>
     /// Nothing here stops a second interaction from starting another run, which would raise the
     /// count again.
     /// </summary>
     IEnumerator RotateValve()
    {
        enRotation = true;

        audioComp.Play();

        yield return new WaitForSeconds(3f);

        audioGaz.enabled = false;

        _level7BisManager.countValveFermer++;

        gazAeration.SetActive(false);

        enRotation = false;
    }



}
