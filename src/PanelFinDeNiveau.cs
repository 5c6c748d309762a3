using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// End-of-level panel. FinDeNiveau and the bis scripts pass it nextLevel and indexClearedLevel;
/// its save buttons record the level and the weapon state, save and load nextLevel.
/// </summary>
public class PanelFinDeNiveau : MonoBehaviour
{
    public string nextLevel;
    public int indexClearedLevel;

    // boutonSaveLevel
    public void SaveLevel()
    {
        PlayerData _playerData = GameObject.Find("LocalizationManager").GetComponent<PlayerData>();
        _playerData.clearedLevels[indexClearedLevel] = true;
        SauvegarderEtCharger();
    }

    // boutonSaveLevelBis
    public void SaveLevelBis()
    {
        PlayerData _playerData = GameObject.Find("LocalizationManager").GetComponent<PlayerData>();
        _playerData.SL_niveauBisTerminer[indexClearedLevel] = true;
        SauvegarderEtCharger();
    }

    void SauvegarderEtCharger()
    {
        GameObject.FindGameObjectWithTag("Player").GetComponentInChildren<PlayerArms>().EnvoiDesDonneeAsave();
        GameObject.FindGameObjectWithTag("Player").GetComponent<SaveAndLoadSystem>().Save();
        SceneManager.LoadScene(nextLevel);
    }
}
