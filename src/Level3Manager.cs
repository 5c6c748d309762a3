/*
 * Runs a final-wave event against five creeps held in enemyList. StartEvent moves the gate, hides
 * the trigger, puts every creep in CHASE and caches the player's stats. Each frame, Update checks
 * slots 0 to 4 and counts each dead creep once. When the counter reaches zero, FinEvent moves the
 * gate again. If the player dies, the event stops; after revival ResetEvent destroys the creeps,
 * refills the list through five spawners and moves the gate.
 */
using System.Collections.Generic;
using UnityEngine;

public class Level3Manager : MonoBehaviour
{
    public GameObject triggerBoss;
    public EnemySpawner enemySpawner1;
    public EnemySpawner enemySpawner2;
    public EnemySpawner enemySpawner3;
    public EnemySpawner enemySpawner4;
    public EnemySpawner enemySpawner5;

    /// <summary>
    /// Update reads indices 0–4 directly, so the list needs at least five entries while the event
    /// runs. A slot set to null marks a creep that has already been counted.
    /// </summary>
    public List<GameObject> enemyList = new List<GameObject>();

    public PlayerStats _playerStats;

    public bool eventEnCours;

    public InteractionDeplacer bossHerse;

    /// <summary>
    /// Starts at 5, one per checked slot, and ResetEvent recomputes it.
    /// </summary>
    public int finalCreebToKill = 5;

    public bool waitResurection;

    #region Update
    private void Start()
    {

    }

    void Update()
    {
        if (eventEnCours)
        {
            // Death only stops the event here. The reset waits for revival in the block below.
            if (_playerStats.playerDead)
            {
                waitResurection = true;
                eventEnCours = false;
            }

            // Example: the creep in slot 2 dies, the slot is nulled and the counter goes 5→4. On
            // later frames that slot is skipped, so the creep cannot be counted twice.
            if (enemyList[0] != null)
            {
                if (enemyList[0].GetComponent<CreebsAI>().isAlive == false)
                {
                    enemyList[0] = null;
                    finalCreebToKill--;
                    CheckIfAllFinalCreebDead();
                }
            }

            if (enemyList[1] != null)
            {
                if (enemyList[1].GetComponent<CreebsAI>().isAlive == false)
                {
                    enemyList[1] = null;
                    finalCreebToKill--;
                    CheckIfAllFinalCreebDead();
                }
            }

            if (enemyList[2] != null)
            {
                if (enemyList[2].GetComponent<CreebsAI>().isAlive == false)
                {
                    enemyList[2] = null;
                    finalCreebToKill--;
                    CheckIfAllFinalCreebDead();
                }
            }

            if (enemyList[3] != null)
            {
                if (enemyList[3].GetComponent<CreebsAI>().isAlive == false)
                {
                    enemyList[3] = null;
                    finalCreebToKill--;
                    CheckIfAllFinalCreebDead();
                }
            }

            if (enemyList[4] != null)
            {
                if (enemyList[4].GetComponent<CreebsAI>().isAlive == false)
                {
                    enemyList[4] = null;
                    finalCreebToKill--;
                    CheckIfAllFinalCreebDead();
                }
            }
        }

        if (waitResurection && !_playerStats.playerDead)
        {
            ResetEvent();
            waitResurection = false;
        }
    }
    #endregion

    /// <summary>
    /// The event ends only when the counter is exactly 0. Both return statements do nothing beyond
    /// leaving the method.
    /// </summary>
    public void CheckIfAllFinalCreebDead()
    {
        if (finalCreebToKill == 0)
        {
            eventEnCours = false;
            FinEvent();
            return; 
        }
        else
        {
            return;
        }

    }

    public void StartEvent()
    {
        Debug.Log("start event");

        bossHerse.Interaction();
        triggerBoss.SetActive(false);

        // Every entry must carry a CreebsAI component, since it is fetched and used with no check.
        foreach (GameObject go in enemyList)
        {
            CreebsAI creeb = go.GetComponent<CreebsAI>();

            creeb.playerDetected = true;
            creeb.creebState = CreebsAI.FSMCreebState.CHASE; 
        }

        eventEnCours = true;

        // Assigned after eventEnCours is set, but Update first reads it on a later frame, so it is
        // in place by then.
        _playerStats = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStats>();
    }

    public void ResetEvent()
    {
        triggerBoss.SetActive(true);

        Debug.Log("reset event");
        foreach(GameObject go in enemyList)
        {
            Destroy(go);
        }

        enemyList.Clear();
        
        enemySpawner1.EnemySpawn();
        enemySpawner2.EnemySpawn();
        enemySpawner3.EnemySpawn();
        enemySpawner4.EnemySpawn();
        enemySpawner5.EnemySpawn();
        // The list was just cleared, so the counter equals whatever entries were added during the
        // five EnemySpawn calls.
        finalCreebToKill = enemyList.Count;

        bossHerse.Interaction();
    }

    public void FinEvent()
    {
        // Moves the same gate a second time after the one in StartEvent.
        bossHerse.Interaction();
    }
}
