/*
 * Tracks the deaths of ten enemies, shows the remaining count on the mission panel, and decides
 * what the end-of-level panel says when the player walks into this trigger. Update polls each
 * enemy's isAlive flag every frame and latches a matching boolean so each death is counted once.
 * Every counted death goes through CheckSiToutLesEnemySontMort, which either refreshes the counter
 * or, at zero, marks the mission done. OnTriggerEnter then reads missionTerminer to fill the
 * shared PanelFinDeNiveau with success or failure content, and OnTriggerExit hides it again.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class FinDeNiveau3Bis : MonoBehaviour
{
    
    /// <summary>
    /// Read by index 0 to 9 in Update, in the same order as the enemyNMort flags, so it must hold
    /// at least ten entries; with fewer, the first frame throws an out-of-range exception.
    /// </summary>
    public List<EnemyAI> enemyList = new List<EnemyAI>();
    
    /// <summary>
    /// Starts at 10 and drops by one per latched death; it is not derived from enemyList.Count, so
    /// the two must stay at ten together.
    /// </summary>
    private int countEnemy = 10;

    /// <summary>
    /// Latches: once a flag is set, that enemy is no longer polled, which keeps a dead enemy from
    /// being subtracted again every frame. Because they are public, a flag set true in the
    /// inspector skips that enemy, and the count can then never reach zero.
    /// </summary>
    public bool enemy1Mort, enemy2Mort, enemy3Mort, enemy4Mort, enemy5Mort, enemy6Mort, enemy7Mort, enemy8Mort,
        enemy9Mort, enemy10Mort;

    public GameObject panelMission;
    public TMP_Text textMissionComponent;
    public GameObject imageEchecMission, imageSuccesMission;
    public GameObject counterComponent;

    public string keyLocalizedSuccesMission;
    public string keyLocalizedEchecMission;
    public string keyMissionDescription;

    public bool missionTerminer;
    public string nextLevel;
    public GameObject panelFinDeNiveau;
    public int indexClearedLevelBis;
    public TMP_Text panelFinDeNiveauTextInfo;
    public string KeyMissionSuccesFin;
    public string KeyMissionFailedFin;

    public GameObject boutonSaveLevel;
    public GameObject boutonSaveLevelBis;

    // pour empecher d'aller sur le panel de fin de niveau sans avoir tous tué
    public GameObject panelBonus;

    private void Start()
    {
        panelMission.SetActive(true);
        counterComponent.GetComponent<TMP_Text>().text = countEnemy.ToString();
        boutonSaveLevel.SetActive(false);
        imageEchecMission.SetActive(false);
        imageSuccesMission.SetActive(false);
        textMissionComponent.text = LocalizationManager.instance.GetLocalizedValue(keyMissionDescription);
    }

    void Update()
    {
        //---- quand tout les ennemis sont morts, arreter le compteur et changer la mision en gagné 
        
        if (!enemy1Mort)
        {
            // Several enemies dying in the same frame are all handled in this one call, with each
            // branch decrementing and checking in turn.
            if (!enemyList[0].isAlive)
            {
                countEnemy--;
                enemy1Mort = true;
                CheckSiToutLesEnemySontMort();
            }
        }

        if (!enemy2Mort)
        {
            if (!enemyList[1].isAlive)
            {
                countEnemy--;
                enemy2Mort = true;
                CheckSiToutLesEnemySontMort();
            }
        }

        if (!enemy3Mort)
        {
            if (!enemyList[2].isAlive)
            {
                countEnemy--;
                enemy3Mort = true;
                CheckSiToutLesEnemySontMort();
            }
        }

        if (!enemy4Mort)
        {
            if (!enemyList[3].isAlive)
            {
                countEnemy--;
                enemy4Mort = true;
                CheckSiToutLesEnemySontMort();
            }
        }

        if (!enemy5Mort)
        {
            if (!enemyList[4].isAlive)
            {
                countEnemy--;
                enemy5Mort = true;
                CheckSiToutLesEnemySontMort();
            }
        }

        if (!enemy6Mort)
        {
            if (!enemyList[5].isAlive)
            {
                countEnemy--;
                enemy6Mort = true;
                CheckSiToutLesEnemySontMort();
            }
        }

        if (!enemy7Mort)
        {
            if (!enemyList[6].isAlive)
            {
                countEnemy--;
                enemy7Mort = true;
                CheckSiToutLesEnemySontMort();
            }
        }

        if (!enemy8Mort)
        {
            if (!enemyList[7].isAlive)
            {
                countEnemy--;
                enemy8Mort = true;
                CheckSiToutLesEnemySontMort();
            }
        }

        if (!enemy9Mort)
        {
            if (!enemyList[8].isAlive)
            {
                countEnemy--;
                enemy9Mort = true;
                CheckSiToutLesEnemySontMort();
            }
        }

        if (!enemy10Mort)
        {
            if (!enemyList[9].isAlive)
            {
                countEnemy--;
                enemy10Mort = true;
                CheckSiToutLesEnemySontMort();
            }
        }
    }


    void CheckSiToutLesEnemySontMort()
    {
        // Example: after seven deaths countEnemy is 3 and the counter reads 3; the tenth death
        // brings it to 0, which hides the counter and sets missionTerminer.
        if (countEnemy == 0)
        {
            missionTerminer = true;
            imageSuccesMission.SetActive(true);
            counterComponent.SetActive(false);

            textMissionComponent.text = LocalizationManager.instance.GetLocalizedValue(keyLocalizedSuccesMission);
        }
        else {counterComponent.GetComponent<TMP_Text>().text = countEnemy.ToString();}
    }

    
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // The panel is shown on every entry, and its text is rewritten from missionTerminer at
            // that moment, so leaving and re-entering after finishing the mission shows the
            // success text.
            panelFinDeNiveau.SetActive(true);
            
            
            //si la mission est terminée
            if (missionTerminer)
            {
                panelFinDeNiveauTextInfo.text = LocalizationManager.instance.GetLocalizedValue(KeyMissionSuccesFin);
                panelFinDeNiveau.GetComponent<PanelFinDeNiveau>().nextLevel = nextLevel;
                // indexClearedLevel is written only on success; on failure the panel keeps
                // whatever value it already had.
                panelFinDeNiveau.GetComponent<PanelFinDeNiveau>().indexClearedLevel = indexClearedLevelBis;
                panelBonus.SetActive(true);
            }
            
            //sinon mission failed
            else
            {
                panelFinDeNiveauTextInfo.text = LocalizationManager.instance.GetLocalizedValue(KeyMissionFailedFin);
                panelFinDeNiveau.GetComponent<PanelFinDeNiveau>().nextLevel = nextLevel;
                panelBonus.SetActive(false);
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // Only hides the panel; missionTerminer and the values written into PanelFinDeNiveau
            // stay as they are.
            panelFinDeNiveau.SetActive(false);
        }
    }
}
