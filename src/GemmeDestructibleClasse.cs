/*
 * Base component with an empty virtual TakeDamage for subclasses to override.
 */
using UnityEngine;

public class GemmeDestructibleClasse : MonoBehaviour
{

    public virtual void TakeDamage()
    {


    }
}
