/*
 * One-shot saw trap trigger: on the player's entry it runs both traps' Interaction and turns both
 * saws and their colliders on for 6 seconds, then off. It also disables its own box so it fires
 * only once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TriggerDeclancheurPiegeScieTournante : MonoBehaviour
{
    public InteractionClasse piege1;
    public InteractionClasse piege2;
    public ScieDamageSecond _scie1;
    public ScieDamageSecond _scie2;
    public BoxCollider bcScie1;
    public BoxCollider bcScie2;
    // Start is called before the first frame update
    void Start()
    {
        _scie1.enabled = false;
        _scie2.enabled = false;
        // A disabled saw component stops spinning, but Unity still sends trigger messages to
        // disabled scripts, so keeping the colliders off is what stops the saws from hitting.
        bcScie1.enabled = false;
        bcScie2.enabled = false;

    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            piege1.Interaction();
            piege2.Interaction();
            _scie1.enabled = true;
            _scie2.enabled = true;
            bcScie1.enabled = true;
            bcScie2.enabled = true;
            StartCoroutine("StopAudio");
            GetComponent<BoxCollider>().enabled = false;
        }
    }
    IEnumerator StopAudio()
    {
        yield return new WaitForSeconds(6);
        _scie1.enabled = false;
        _scie2.enabled = false;
        bcScie1.enabled = false;
        bcScie2.enabled = false;
    }
}
