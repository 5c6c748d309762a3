/*
 * A floor spike puzzle. One of three lanes is marked as safe by the gaucheGood, centreGood and
 * droiteGood flags. When the player enters, Interaction is called on the two other spike sets.
 * After 2 seconds Interaction is called on the same pair again, and 1 second after that the trap
 * rearms. The piegeActiver flag keeps a second entry from starting a new cycle during those 3
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DeclancheurPiegeSolPointes : MonoBehaviour
{
    public InteractionDeplacer _pointesGauche;
    public InteractionDeplacer _pointesCentre;
    public InteractionDeplacer _pointesDroite;
    public bool gaucheGood;
    public bool centreGood;
    public bool droiteGood;

    public bool piegeActiver;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player"))
        {
            Debug.Log("player enter");
            // The flags are checked left, centre, right. If several are true, the first one wins.
            if (gaucheGood && !piegeActiver)
            {
                piegeActiver = true;
                _pointesCentre.Interaction();
                _pointesDroite.Interaction();
                // The coroutine is started by name, so renaming it breaks this call without a
                // compile error.
                StartCoroutine("DesactiveGaucheGood");
            }
            else if (centreGood && !piegeActiver)
            {
                piegeActiver = true;
                _pointesGauche.Interaction();
                _pointesDroite.Interaction();
                StartCoroutine("DesactiveCentreGood");
            }
            else if (droiteGood && !piegeActiver)
            {
                piegeActiver = true;
                _pointesCentre.Interaction();
                _pointesGauche.Interaction();
                StartCoroutine("DesactiveDroiteGood");
            }
        }
    }

    /// <summary>
    /// This uses the same pair as the matching branch, so the spikes triggered at entry get a
    /// second Interaction call.
    /// </summary>
    IEnumerator DesactiveGaucheGood()
    {
        yield return new WaitForSeconds(2f);
        _pointesCentre.Interaction();
        _pointesDroite.Interaction();
        yield return new WaitForSeconds(1f);
        // The trap can fire again 3 seconds after entry.
        piegeActiver = false;
    }

    IEnumerator DesactiveCentreGood()
    {
        yield return new WaitForSeconds(2f);
        _pointesGauche.Interaction();
        _pointesDroite.Interaction();
        yield return new WaitForSeconds(1f);
        piegeActiver = false;
    }

    IEnumerator DesactiveDroiteGood()
    {
        yield return new WaitForSeconds(2f);
        _pointesCentre.Interaction();
        _pointesGauche.Interaction();
        yield return new WaitForSeconds(1f);
        piegeActiver = false;
    }
}
