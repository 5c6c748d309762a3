/*
 * Builds the cleared-level buttons once at start: for each cleared level it instantiates that
 * level's button prefab under this object. It then hides child 5 or child 6 of the new button when
 * the matching PlayerData flag is false. PlayerData comes from the object named
 * LocalizationManager.
 */
using UnityEngine;

public class DisplayClearedLevel : MonoBehaviour
{
    public GameObject[] clearedLevelButton;
    public PlayerData _playerData;
    // Start is called before the first frame update
    void Start()
    {
        _playerData = GameObject.Find("LocalizationManager").GetComponent<PlayerData>();
        InstanciateButtonClearedLevel();
    }

    // Update is called once per frame
    void Update()
    {
    
    }
    private void InstanciateButtonClearedLevel()
    {
        // Indices 1 through 8 are visited, so index 0 is never read, and each array used below
        // needs at least 9 entries.
        for (int i = 1; i < 9; i++)
        {
            if (_playerData.clearedLevels[i])
            {
                GameObject tmp_clearedLevelButton = Instantiate(clearedLevelButton[i]);
                tmp_clearedLevelButton.transform.SetParent(gameObject.transform, false);
                if (!_playerData.SL_flammeVitaleTrouver[i])
                {
                    tmp_clearedLevelButton.transform.GetChild(5).gameObject.SetActive(false);
                }
                if (!_playerData.SL_niveauBisTerminer[i])
                {
                    tmp_clearedLevelButton.transform.GetChild(6).gameObject.SetActive(false);
                }
            }
        }
    }
}
