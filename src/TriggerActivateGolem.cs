/*
 * Starts a boss fight when the player enters this box: the golem gets the player as its target,
 * wakes, and begins chasing 3.333 seconds later. When that player is dead, the golem is put back
 * at its spawn point in IDLE and the box is re-enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TriggerActivateGolem : MonoBehaviour
{
    public EnemyStoneGolem _golemAactiver;
    public BoxCollider bc;
    public GameObject golemSpawnPoint;
    bool golemActiver;
    public GameManager _gameManager;
    // Start is called before the first frame update
    void Start()
    {
        bc = GetComponent<BoxCollider>();
    }

    // Update is called once per frame
    void Update()
    {
        // golemActiver is cleared below, so this reset runs once per death rather than every
        // frame.
        if(golemActiver && _golemAactiver._playerTarget.playerDead)
        {
            // The trigger is re-armed 2 seconds later, letting the fight start again after a
            // resurrection.
            _golemAactiver.gameObject.transform.position = golemSpawnPoint.transform.position;
            _golemAactiver.golemState = EnemyStoneGolem.FSMGolemState.IDLE;
            StartCoroutine("ReactiveBC");
            golemActiver = false;
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            _golemAactiver._playerTarget = other.GetComponent<PlayerStats>();
            // Turning the box off stops further entries from restarting the fight.
            bc.enabled = false;
            StartCoroutine("EventBoss");
            golemActiver = true;
        }
    }
    public IEnumerator EventBoss()
    {
        _golemAactiver.golemState = EnemyStoneGolem.FSMGolemState.EVEIL;
        yield return new WaitForSeconds(3.333f);
        _golemAactiver.golemState = EnemyStoneGolem.FSMGolemState.CHASE;
    }
    public IEnumerator ReactiveBC()
    {
        yield return new WaitForSeconds(2);
        bc.enabled = true;
    }
}
