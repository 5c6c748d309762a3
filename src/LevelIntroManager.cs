using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// On the Player-tagged object of the level selection scene; the level buttons load their level
/// through it.
/// </summary>
public class LevelIntroManager : MonoBehaviour
{
    /// <summary>
    /// levelNumber is the build index of the level's scene.
    /// </summary>
    public void OnclicLevelSelection(int levelNumber)
    {
        SceneManager.LoadScene(levelNumber);
    }
}
