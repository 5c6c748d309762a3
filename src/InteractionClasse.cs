/*
 * Base for interactables: display strings, their localization keys and an overridable Interaction.
 */
using UnityEngine;

public class InteractionClasse : MonoBehaviour
{
    public string objectName;
    public string textToucheDinteraction;
    public string keyName;
    public string keyInteraction;

    public virtual void Interaction(){

    }
}
