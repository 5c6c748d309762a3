/*
 * A tunnel trigger. It marks the player as inside while they are in the volume and, unless
 * neSacroupiPas is set, crouches them on entry and uncrouches them on exit.
 */
using UnityEngine;

public class CrouchSystem : MonoBehaviour
{
    /// <summary>
    /// When true, the trigger only tracks the in-tunnel flag and never changes the player's stance.
    /// </summary>
    public bool neSacroupiPas;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player"))
        {
            if(!neSacroupiPas)
            {
                other.GetComponent<FPScontroller>().Crouch();
                other.GetComponent<PlayerStats>().playerDansTunel = true;
            }
            else
            {
                other.GetComponent<PlayerStats>().playerDansTunel = true;
            }
        }
    }

    /// <summary>
    /// Exit mirrors entry: only volumes that crouched the player uncrouch them.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (!neSacroupiPas)
        {
            if (other.CompareTag("Player"))
            {
                other.GetComponent<FPScontroller>().UnCrouch();
                other.GetComponent<PlayerStats>().playerDansTunel = false;
            }
        }
        else
        {
            if (other.CompareTag("Player"))
            {
                other.GetComponent<PlayerStats>().playerDansTunel = false;
            }
        }
    }
}
