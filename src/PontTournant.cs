/*
 * Switches a rotating bridge between open and closed. ActivationDuPont plays the matching
 * animation and sound and flips ouvert, but ignores calls while enAction is set. Ouverture and
 * Fermeture turn on all four colliders and set enAction. FinAnimationOuverture and
 * FinAnimationFermeture must then be called once the motion ends to clear enAction and turn off
 * one pair of colliders.
 */
using UnityEngine;

public class PontTournant : MonoBehaviour
{
    public BoxCollider bc1;
    public BoxCollider bc2;

    public BoxCollider bc3;
    public BoxCollider bc4;

    public AudioSource audioComponent;

    public bool ouvert;
    public bool enAction;

    // Start is called before the first frame update
    void Start()
    {
        // Only bc1 and bc2 are switched off here; bc3 and bc4 keep their inspector state.
        bc1.enabled = false;
        bc2.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ActivationDuPont()
    {
        if (enAction == false)   //pour evite le spam et perturber lanimation
        {
            if (ouvert == false)
            {
                Ouverture();
                audioComponent.Play();
                ouvert = true;
            }
            else
            {
                Fermeture();
                audioComponent.Play();
                ouvert = false;
            }
        }
    }

    public void FinAnimationOuverture()
    {
        Debug.Log("fin ouverture");
        enAction = false;
        // When opening finishes, bc1 and bc2 stay on; when closing finishes, bc3 and bc4 stay on.
        bc3.enabled = false;
        bc4.enabled = false;
    }

    public void FinAnimationFermeture()
    {
        Debug.Log("fin fermeture");
        enAction = false;
        bc1.enabled = false;
        bc2.enabled = false;
    }

    public void Ouverture()
    {
        GetComponent<Animator>().Play("Ouverture");
        enAction = true;
        bc1.enabled = true;
        bc2.enabled = true;
        bc3.enabled = true;
        bc4.enabled = true;
    }

    public void Fermeture()
    {
        GetComponent<Animator>().Play("Fermeture");
        enAction = true;
        bc1.enabled = true;
        bc2.enabled = true;
        bc3.enabled = true;
        bc4.enabled = true;
    }
}
