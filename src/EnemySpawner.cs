/*
 * Spawns a copy of an enemy prefab at this object's position and sets it up from the spawner's
 * flags. Start looks up the level managers that the set flags need and then spawns once. Each
 * spawn clears spawnInProgress and zeroes the timer, so the next spawn comes only after
 * spawnInProgress is set true again and spawnDelay seconds pass in Update. Every flag check is
 * separate, so one enemy can get several registrations and changes.
 */
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
    public GameObject[] wayPointsSpawnerArray;
    public GameObject enemyPrefab;
    public float spawnDelay;
    private float currentSpawnTimer;
    public bool spawnInProgress;
    public bool isStatic;
    public bool isLevel2Bis;
    public bool isLevel3;
    public bool isLevel3Bis;
    public bool isLevel10;
    public FinDeNiveau2Bis _finDeNiveau2Bis;
    public Level3Manager _level3Manager;
    public FinDeNiveau3Bis _finDeNiveau3Bis;
    public Level7Manager _level7Manager;
    public Level10Manager _level10Manager;
    public bool isCreeb;
    public bool isGolemA;
    public bool isGolemB;
    public bool isGolemC;
    public bool isGolemD;
    public bool isGolemE;
    public bool isGolemF;
    public bool isEliteTrainning;
    public bool isEliteGarde;
    public bool isElite9Bis;
    public bool isMageFaille;
    public bool isWarLevel10;
    public bool isMageLevel10;
    public bool isEliteLevel10;






    void Start()
    {
        // Managers are looked up only for the flags set at this point, and EnemySpawn reads the
        // same flags to reach them.
        if (isLevel2Bis)
        {
            _finDeNiveau2Bis = GameObject.Find("FinDeNiveau2Bis").GetComponent<FinDeNiveau2Bis>();

        }
        if (isLevel3)
        {
            _level3Manager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<Level3Manager>();
        }
        if (isLevel3Bis)
        {
            _finDeNiveau3Bis = GameObject.Find("FinDeNiveau").GetComponent<FinDeNiveau3Bis>();
        }
        if (isGolemA || isGolemB || isGolemC || isGolemD || isGolemE || isGolemF)
        {
            _level7Manager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<Level7Manager>();
        }
        if (isLevel10)
        {
            _level10Manager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<Level10Manager>();

        }
        currentSpawnTimer = spawnDelay;
        EnemySpawn();
    }

    // Update is called once per frame
    void Update()
    {
        // Example: with spawnDelay 5, a spawn comes about five seconds after spawnInProgress turns
        // true, because EnemySpawn had reset the timer to 0.
        if (spawnInProgress)
        {
            currentSpawnTimer += Time.deltaTime;
            if (currentSpawnTimer >= spawnDelay)
            {
                EnemySpawn();
            }
        }

    }

    public void EnemySpawn()
    {
        spawnInProgress = false;
        currentSpawnTimer = 0;

        GameObject currentEnemy = Instantiate(enemyPrefab, this.transform.position, this.transform.rotation);

        EnemyClasse enemyCompo = currentEnemy.GetComponent<EnemyClasse>();
        // The prefab must carry an EnemyClasse component; its spawner field is pointed at this
        // spawner.
        enemyCompo.spawner = this;


        // Static enemies start in IDLE. The others get this spawner's waypoints and start in
        // PATROL.
        if (isStatic)
        {
            if (isCreeb)
            {
                currentEnemy.GetComponent<CreebsAI>().enFouille = true;
            }
            enemyCompo.state = EnemyClasse.FSMState.IDLE;
        }
        else
        {
            // Waypoints are appended to whatever the enemy's list already holds; with three
            // waypoints here the list grows by three, in array order.
            for (int i = 0; i < wayPointsSpawnerArray.Length; i++)
            {
                enemyCompo.wayPointsPatrol.Add(wayPointsSpawnerArray[i]);
            }
            if (isCreeb)
            {
                currentEnemy.GetComponent<CreebsAI>().enPatrouille = true;
            }
            enemyCompo.state = EnemyClasse.FSMState.PATROL;
        }
        if (isLevel2Bis)
        {
            _finDeNiveau2Bis.enemyList.Add(currentEnemy.GetComponent<EnemyAI>());

        }
        if (isLevel3)
        {
            _level3Manager.enemyList.Add(currentEnemy);
        }
        if (isLevel3Bis)
        {
            _finDeNiveau3Bis.enemyList.Add(currentEnemy.GetComponent<EnemyAI>());
        }

        if (isGolemA)
        {
            _level7Manager.hommeGolemSpotA.Add(currentEnemy);
        }
        if (isGolemB)
        {
            _level7Manager.hommeGolemSpotB.Add(currentEnemy);
        }
        if (isGolemC)
        {
            _level7Manager.hommeGolemSpotC.Add(currentEnemy);
        }
        if (isGolemD)
        {
            _level7Manager.hommeGolemSpotD.Add(currentEnemy);
        }
        if (isGolemE)
        {
            _level7Manager.hommeGolemSpotE.Add(currentEnemy);
        }
        if (isGolemF)
        {
            _level7Manager.hommeGolemSpotF.Add(currentEnemy);
        }
        // These flags fetch type-specific components, so the prefab must carry EliteAI, EnemyAI or
        // EnemyFemalMage as each set flag needs.
        if (isEliteTrainning)
        {
            currentEnemy.GetComponent<EliteAI>().eliteState = EliteAI.FSMEliteState.TRAINING;
        }

        if (isEliteGarde)
        {
            currentEnemy.GetComponent<EliteAI>().eliteState = EliteAI.FSMEliteState.STATICPOSITION;
        }

        if (isElite9Bis)
        {
            currentEnemy.GetComponent<EliteAI>().isElite9bis = true;
        }
        if (isWarLevel10)
        {
            currentEnemy.GetComponent<EnemyAI>().isLevel10 = true;
        }
        if (isMageLevel10)
        {
            currentEnemy.GetComponent<EnemyFemalMage>().isLevel10 = true;
        }
        if (isEliteLevel10)
        {
            currentEnemy.GetComponent<EliteAI>().isLevel10 = true;
        }
        if (isMageFaille)
        {
            currentEnemy.GetComponent<EnemyFemalMage>().mageState = EnemyFemalMage.FSMMageState.SHIELDINVOK;
            currentEnemy.GetComponent<EnemyFemalMage>().isMageFaille = true;
        }
    }
}
