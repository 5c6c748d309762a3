/*
 * Base class for enemy AIs. It holds the tuning values, navigation and animation components and
 * spawner link they share, along with empty virtual hooks for being hit and for touching the
 * player.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class EnemyClasse : MonoBehaviour
{
    public enum FSMState
    {
        EVENTLEVEL1,
        IDLE,
        PATROL,
        CHASE,
        ENGARDE,
        ATTACK,
        DEATH,
    }

    public FSMState state;

    public string enemyName;
    public string keyName; // pour les dialogue pour l'ennemie

    public int health;

    public NavMeshAgent agent;
    public Animator anim;

    public float patrolSpeed;
    public float chaseSpeed;
    public float attackRate;
    public float fieldOfViewAngle;

    public List<GameObject> wayPointsPatrol = new List<GameObject>();

    /// <summary>
    /// Set by subclasses when their attack reports contact with the player.
    /// </summary>
    public bool playerToucher;

    public EnemySpawner spawner;


    public virtual void TakeDamage()
    { }
    
    public virtual void PlayerDamage()
    { }

}
