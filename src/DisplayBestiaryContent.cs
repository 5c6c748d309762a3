/*
 * Shows which bestiary entries are unlocked. At start it reads the unlock flags from the
 * PlayerData on the LocalizationManager object, and for each set flag it hides the empty slot and
 * shows the character slot at that index. OpenSelectedEntry plays a click and opens one entry
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;
public class DisplayBestiaryContent : MonoBehaviour
{

    public AudioSource audioComponent;
    public GameObject[] bestiaryCharPanel;
    public GameObject[] bestiaryEmptySlots;
    public GameObject[] bestiaryCharSlots;
    public PlayerData _playerData;
    public AudioClip MouseClic;

    // Use this for initialization
    void Start()
    {

        _playerData = GameObject.Find("LocalizationManager").GetComponent<PlayerData>();
        // The same index i addresses both slot arrays, so each must be at least as long as the
        // unlock array.
        for (int i = 0; i < _playerData.SL_bestiaireUnlock.Length; i++)
        {
            if (_playerData.SL_bestiaireUnlock[i])
            {
                bestiaryEmptySlots[i].SetActive(false);
                bestiaryCharSlots[i].SetActive(true);
            }
        }


    }

    // Update is called once per frame
    void Update()
    {



    }

    public void OpenSelectedEntry(int entry)
    {
        audioComponent.PlayOneShot(MouseClic);
        bestiaryCharPanel[entry].SetActive(true);

    }

}
