/*
 * Stores the player's saved progress, inventory and graphics settings as public fields on a
 * component; PlayerArms and PlayerStats reach it on the LocalizationManager object.
 */
using UnityEngine;

[System.Serializable]
public class PlayerData : MonoBehaviour
{
    //stats
    public int SL_maxHealthPoint;

    //levels
    public bool[] clearedLevels;

    //inventaire
    public bool SL_armePosseder;
    public int SL_indexArmePosseder;

    public bool[] SL_flammeVitaleTrouver;

    public bool[] SL_niveauBisTerminer;

    public bool[] SL_bestiaireUnlock;

    //option
    //graphique
    public bool SL_graphycSettingSaved;
    public int SL_qualityLevel;
    public int SL_resolutionIndex;
}
