/*
 * A UI button handler that passes its configured level number to the LevelIntroManager on the
 * Player-tagged object.
 */
using UnityEngine;

public class BouttonSelectionLevel : MonoBehaviour
{
    LevelIntroManager _levelIntroManager;

    public int levelNumber;

    void Start()
    {
        // Start must have run before the button is clicked, or this reference is still null.
        _levelIntroManager = GameObject.FindGameObjectWithTag("Player").GetComponent<LevelIntroManager>();
    }

    public void LevelSelectionNimber()
    {
        _levelIntroManager.OnclicLevelSelection(levelNumber);
    }
}
