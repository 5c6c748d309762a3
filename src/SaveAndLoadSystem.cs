/*
 * Saves and loads the shared PlayerData as JSON in save.json under the streaming assets folder,
 * loading it once in Awake.
 */
using UnityEngine;
using System.IO;

public class SaveAndLoadSystem : MonoBehaviour
{
    public PlayerData _playerData;

    private string filePath;

    private void Awake()
    {
        filePath = Path.Combine(Application.streamingAssetsPath, "save.json");
        _playerData = GameObject.Find("LocalizationManager").GetComponent<PlayerData>();
        Load();
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Save()
    {
        string json = JsonUtility.ToJson(_playerData);
        File.WriteAllText(filePath, json);
    }

    public void Load()
    {
        string json = File.ReadAllText(filePath);
        // Fields are written into the existing PlayerData instance, so components already holding
        // it see the loaded values.
        JsonUtility.FromJsonOverwrite(json, _playerData);
    }
}
