/*
 * Runs a stone golem fight. The public coroutine EventBoss targets the player, wakes the golem,
 * sets it to chase, and only then starts watching outcomes. In Update, when the golem's gem runs
 * out of health, both gates move and the event ends. If the player dies, the golem returns to its
 * spawn point in IDLE, both gates move, and the boss trigger comes back 3 s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Level6Manager : MonoBehaviour
{
    public EnemyStoneGolem _stoneGolem;
    public PlayerStats _playerStats;
    public InteractionDeplacer _herse1;
    public InteractionDeplacer _herse2;
    public GameObject triggerBoss;
    public DamageGemmeGolem _gemmeGolem;
    public bool eventEnCours;

    public GameObject golemSpawnPoint;
    #region Start & Update
    void Start()
    {

    }

    void Update()
    {
        if (eventEnCours)
        {
            // The fight is won by the gem's health, not the golem's.
            if (_gemmeGolem.objectHealth <= 0)
            {
                _herse1.Interaction();
                _herse2.Interaction();

                eventEnCours = false;
            }

            if (_playerStats.playerDead)
            {
                Debug.Log("player death");
                _stoneGolem.gameObject.transform.position = golemSpawnPoint.transform.position;
                ResetEvent();
                eventEnCours = false;
            }
        }               
    }
    #endregion

    void ResetEvent()
    {
        Debug.Log("reset event");
        _stoneGolem.golemState = EnemyStoneGolem.FSMGolemState.IDLE;
        // The trigger comes back after a 3 s delay, so it is not active the moment the reset
        // happens.
        StartCoroutine(ResetBossTrigger());

        _herse1.Interaction();
        _herse2.Interaction();
    }

    IEnumerator ResetBossTrigger()
    {
        yield return new WaitForSeconds(3f);
        Debug.Log("reset boss trigger");
        triggerBoss.SetActive(true);
    }

    public IEnumerator EventBoss()
    {
        _playerStats = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStats>();
        _stoneGolem._playerTarget = _playerStats;

        yield return new WaitForSeconds(1f);
        _stoneGolem.golemState = EnemyStoneGolem.FSMGolemState.EVEIL;
        yield return new WaitForSeconds(3.333f);
        _stoneGolem.golemState = EnemyStoneGolem.FSMGolemState.CHASE;

        // Set only after about 4.3 s of waking, so Update ignores both outcomes during the intro.
        eventEnCours = true;
    }
}
