using UnityEngine;

/// <summary>
/// Switches to the last entry of Screen.resolutions at startup.
/// </summary>
public class StartResolutionScreen : MonoBehaviour
{
    private Resolution[] resolutionsArray;
    // Start is called before the first frame update
    void Start()
    {
        resolutionsArray = Screen.resolutions;
        SetResolution();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetResolution()
    {
        // Fails with an empty resolutions list, since the index would be -1.
        int maxResolutionIndex = resolutionsArray.Length - 1;
        Resolution res = resolutionsArray[maxResolutionIndex];
        Screen.SetResolution(res.width, res.height, Screen.fullScreen);
        Debug.Log(res.width + " X " + res.height);
    }
}
