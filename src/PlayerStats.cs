/*
 * Tracks player health and shows it as a row of flame icons. Start loads maximum health from
 * PlayerData, fills health to it and creates one flame per healthFlammeUI slot under the canvas
 * health panel. TakeDamage, RegenHealth and AddMaxHealthPoint change health and redraw the icons.
 * At zero health, death handling goes through GameManager, which either uses an active soul portal
 * to respawn the player or freezes them.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerStats : MonoBehaviour
{
    public int healthPoint;
    public int maxHealthPoint;

    public PlayerData _playerData;
    public GameObject flammeUIprefab;
    private GameObject flammePanel;
    /// <summary>
    /// The array length set in the inspector decides how many flames exist; Start overwrites each
    /// element with a new instance.
    /// </summary>
    public GameObject[] healthFlammeUI;
    public GameManager _gameManager;

    public bool playerDead;

    public bool playerDansTunel;

    AudioSource audioComponent;
    public AudioClip hurtSound;
    public AudioClip drinkSound;

    private FPScontroller _fpsController;

    // Start is called before the first frame update
    void Start()
    {
        _playerData = GameObject.Find("LocalizationManager").GetComponent<PlayerData>();

        _fpsController = GetComponent<FPScontroller>();

        audioComponent = GetComponent<AudioSource>();
        _gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        // Health starts full at the saved maximum.
        maxHealthPoint = (_playerData.SL_maxHealthPoint);
        healthPoint = maxHealthPoint;

        //UI Flamme
        flammePanel = GameObject.FindGameObjectWithTag("Canvas").transform.Find("PanelHealth").gameObject;

        for (int i = 0; i < healthFlammeUI.Length; i++)
        {
            healthFlammeUI[i] = Instantiate(flammeUIprefab);
            healthFlammeUI[i].transform.SetParent(flammePanel.transform);
        }

        UpdateFlammeUI();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void UpdateFlammeUI()
    {
        // Everything is hidden first so that lost health also hides trailing flames. For example,
        // health 3 with 5 slots leaves flames 0 to 2 visible.
        for (int i = 0; i < healthFlammeUI.Length; i++)
        {
            healthFlammeUI[i].SetActive(false);
        }

        // Health above healthFlammeUI.Length shows every flame. At zero or below, every flame
        // stays hidden.
        for (int i = 0; i < healthPoint && i < healthFlammeUI.Length; i++)
        {
            healthFlammeUI[i].SetActive(true);
        }
    }

    public void TakeDamage()
    {
        audioComponent.PlayOneShot(hurtSound);
        healthPoint--;
        UpdateFlammeUI();

        // The check is <= 0, so every hit after health runs out calls PlayerDeath again while
        // health keeps falling below zero.
        if(healthPoint <= 0)
        {
            playerDead = true;
            PlayerDeath();
        }
    }

    void PlayerDeath()
    {
        // When mortActive is false, death only sets playerDead.
        if(LocalizationManager.instance.mortActive)
        {
            // The portal is used up here: the player is moved to the resurrection point and the
            // panel is shown with true.
            if (_gameManager.portailAmeActif)
            {
                _gameManager.portailAmeActif = false;
                this.gameObject.transform.position = _gameManager.resurectionPoint.transform.position;
                _gameManager.DisplayDeathPanel(true);
            }
            else
            {
                _gameManager.DisplayDeathPanel(false);
                // Without a portal the player is frozen for 10000 seconds through the
                // FPScontroller coroutine.
                _fpsController.StartCoroutine("ImmobilisationCO", 10000f);
            }
        } 
    }

    public void RegenHealth()
    {
        healthPoint = maxHealthPoint;
        playerDead = false;
        UpdateFlammeUI();
    }

    public void AddMaxHealthPoint()
    {
        // Also heals fully. A maximum above the slot count adds no extra flame.
        maxHealthPoint++;
        healthPoint = maxHealthPoint;
        UpdateFlammeUI();
    }

    public void PlaySoundPotionDrink()
    {
        audioComponent.PlayOneShot(drinkSound);
    }
}
