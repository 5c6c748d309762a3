/*
 * An interactable rope that drops its chandelier and then destroys itself, so it works only once.
 */
using UnityEngine;

public class CordesLustres : InteractionClasse
{
    public GameObject lustre;

    public override void Interaction()
    {
        base.Interaction();
        Detacher();
    }

    void Detacher()
    {
        lustre.GetComponent<Lustres>().ChutteDuLustre();
        Destroy(this.gameObject);
    }
}
