/*
 * Shows and hides the map panel with the M key. It tracks which of four map pieces the player has
 * found and reveals their areas when the panel opens. Children 0 to 3 of the panel cover the
 * pieces and child 4 holds the bonus items. The bonus items appear only when PlayerData marks the
 * mission at indexMissionTerminer as finished.
 */
using UnityEngine;
using UnityEngine.UI;

public class Carte : MonoBehaviour
{
    GameObject cartePanel;
    public GameObject itemsCarteBonus;

    public PlayerData _playerData;

    /// <summary>
    /// Index into PlayerData.SL_niveauBisTerminer. It must be within that array's bounds or Start
    /// throws.
    /// </summary>
    public int indexMissionTerminer;

    public bool isActif;
    public bool morceau1Trouver;
    public bool morceau2Trouver;
    public bool morceau3Trouver;
    public bool morceau4Trouver;

    void Start()
    {
        _playerData = GameObject.Find("LocalizationManager").GetComponent<PlayerData>();

        cartePanel = GameObject.FindGameObjectWithTag("Canvas").transform.Find("CartePanel").gameObject;
        // The panel's children are addressed by order, so reordering them in the hierarchy changes
        // which objects are shown or hidden.
        itemsCarteBonus = cartePanel.transform.GetChild(4).gameObject;

        Debug.Log("Mission terminer = " + _playerData.SL_niveauBisTerminer[indexMissionTerminer]);

        // The bonus items are only ever switched on here, so they reflect the save state read at
        // Start.
        if (_playerData.SL_niveauBisTerminer[indexMissionTerminer])
        {
            itemsCarteBonus.SetActive(true);
        }

        // The map panel starts hidden.
        cartePanel.SetActive(false);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.M))
        {
            if (!isActif)
            {
                isActif = true;
                cartePanel.SetActive(true);

                // Covers are refreshed only when the panel opens, so a piece found while the map
                // is open shows at the next opening.
                showMorceauxTrouver();
            }
            else
            {
                isActif = false;
                cartePanel.SetActive(false);
            }
        }
    }

    /// <summary>
    /// IDs 0 to 3 map to the four pieces. Any other value is ignored. A repeat ID just sets the
    /// same flag again.
    /// </summary>
    public void AddCarte(int carteID)
    {
        if (carteID == 0)
        {
            morceau1Trouver = true;
        }
        else if (carteID == 1)
        {
            morceau2Trouver = true;
        }
        else if (carteID == 2)
        {
            morceau3Trouver = true;
        }
        else if (carteID == 3)
        {
            morceau4Trouver = true;
        }
    }

    /// <summary>
    /// This only hides covers and never shows one again. A piece that has been revealed stays
    /// revealed.
    /// </summary>
    void showMorceauxTrouver()
    {
        if(morceau1Trouver)
        {
            cartePanel.transform.GetChild(0).gameObject.SetActive(false);
        }

        if (morceau2Trouver)
        {
            cartePanel.transform.GetChild(1).gameObject.SetActive(false);
        }

        if (morceau3Trouver)
        {
            cartePanel.transform.GetChild(2).gameObject.SetActive(false);
        }

        if (morceau4Trouver)
        {
            cartePanel.transform.GetChild(3).gameObject.SetActive(false);
        }
    }
}
