/*
 * Drives a settings panel whose first three children are a quality dropdown, a resolution dropdown
 * and an apply button. Each time the panel is enabled, it rebuilds the resolution list, selects
 * the saved or default entries and hooks up the controls. Dropdown changes apply at once. Apply
 * writes the choices to PlayerData, saves them through the SaveAndLoadSystem on the Player-tagged
 * object and hides the panel.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Audio;

public class SettingsManager : MonoBehaviour
{
    private Dropdown qualityDropdown;
    private Dropdown resDropDown;
    private Button applyButton;

    private TMP_Text qualityLabelText;
    private TMP_Text resolutionLabelText;

    private Resolution[] resolutionsArray;
    public int currentResolutionIndex;

    public PlayerData _playerData;
    public SaveAndLoadSystem _saveAndLoad;


    private void Awake()
    {
        
    }
    /// <summary>
    /// Listeners are replaced on every enable, so each change makes one call however often the
    /// panel is reopened.
    /// </summary>
    private void OnEnable()
    {
        _playerData = GameObject.Find("LocalizationManager").GetComponent<PlayerData>();
        _saveAndLoad = GameObject.FindGameObjectWithTag("Player").GetComponent<SaveAndLoadSystem>();

        #region Instanciate Dropdown Text
        //qualité des graphics
        qualityDropdown = transform.GetChild(0).GetComponent<Dropdown>();
        //résolution de l'écran
        resDropDown = transform.GetChild(1).GetComponent<Dropdown>();
        //validation des changements
        applyButton = transform.GetChild(2).GetComponent<Button>();

        // Each label is the first child of its dropdown and must carry a TMP_Text.
        qualityLabelText = qualityDropdown.transform.GetChild(0).GetComponent<TMP_Text>();
        resolutionLabelText = resDropDown.transform.GetChild(0).GetComponent<TMP_Text>();
        #endregion

        // The listeners of an earlier opening are dropped first.
        qualityDropdown.onValueChanged.RemoveAllListeners();
        resDropDown.onValueChanged.RemoveAllListeners();
        applyButton.onClick.RemoveAllListeners();
        qualityDropdown.onValueChanged.AddListener((int a) => { OnQualityChange();});
        resDropDown.onValueChanged.AddListener((int a) => { OnResolutionChange(); });
        applyButton.onClick.AddListener(() => {  OnApplyButtonClick(); });


        #region Résolution stock

        resolutionsArray = Screen.resolutions;
        int currentQualityIndex = QualitySettings.GetQualityLevel();
        // Without a saved setting, the last entry of Screen.resolutions is picked; for example, 5
        // entries give index 4.
        if (!_playerData.SL_graphycSettingSaved)
        {
            currentResolutionIndex = resolutionsArray.Length - 1;
        }
        else { currentResolutionIndex = _playerData.SL_resolutionIndex; }
        Debug.Log(currentResolutionIndex);
        resDropDown.ClearOptions();

        List<string> options = new List<string>();
        // Option i matches resolutionsArray[i], so a dropdown value indexes the array directly;
        // for example, a width of 1920 and a height of 1080 give "1920 x 1080".
        for (int i = 0; i < resolutionsArray.Length; i++)
        {
            string option = resolutionsArray[i].width + " x " + resolutionsArray[i].height;

            options.Add(option);
        }
        resDropDown.AddOptions(options);
        // The listeners are already attached, so if this assignment changes the value, it calls
        // OnResolutionChange and applies that resolution straight away.
        resDropDown.value = currentResolutionIndex;
        resolutionLabelText.text = resDropDown.options[resDropDown.value].text;
        resDropDown.RefreshShownValue();
        #endregion

        #region Qualité stock

        // The dropdown shows the current quality level, not SL_qualityLevel; as above, a changed
        // value calls OnQualityChange.
        qualityDropdown.value = currentQualityIndex;
        qualityLabelText.text = qualityDropdown.options[qualityDropdown.value].text;
        qualityDropdown.RefreshShownValue();

        #endregion
    }

    public void OnQualityChange()
    {
        qualityLabelText.text = qualityDropdown.options[qualityDropdown.value].text;
        QualitySettings.SetQualityLevel(qualityDropdown.value, true);
    }

    public void OnResolutionChange()
    {
        Debug.Log(resDropDown.options[resDropDown.value]);
        resolutionLabelText.text = resDropDown.options[resDropDown.value].text;
        Resolution res = resolutionsArray[resDropDown.value];
        Screen.SetResolution(res.width, res.height, Screen.fullScreen);
    }
    public void OnApplyButtonClick()
    {
        // Only these three fields change, but Save writes the whole PlayerData; disabling the
        // panel means the next opening runs OnEnable again.
        _playerData.SL_qualityLevel = qualityDropdown.value;
        _playerData.SL_resolutionIndex = resDropDown.value;
        _playerData.SL_graphycSettingSaved = true;
        _saveAndLoad.Save();
        gameObject.SetActive(false);
    }
}
