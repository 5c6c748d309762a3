/*
 * Runs one level's session. Start spawns the player prefab and caches its components, the HUD
 * images and text found by name, and the PlayerData on LocalizationManager. It then resets the
 * panels, cursor and item slots, and destroys flammeDeVie when PlayerData already marks its level.
 * Update polls Escape to toggle the pause panel and keys 1 and 2 to use a potion or parchemin. It
 * also counts each cooldown down while setting the fill of its cooldown image. Other components
 * call the public pickup, death-panel and Resurrection methods, which rely on references that only
 * Start sets.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;

public class GameManager : MonoBehaviour
{
    public bool portailAmeActif = false;
    
    public Transform resurectionPoint;
    
    public GameObject pausePanel;
    public GameObject panelDeath;
    public bool panelPauseIsActive = false;

    private GameObject player;
    private PlayerStats _playerStats;
    private PlayerData _playerData;
    private FPScontroller _fpsController;

    public float startPlayerRotation;
    
    public Transform playerSpawnPoint;
    public GameObject playerPrefab;

    [Header("Potions")]
    public bool potionPosseder = false;
    private Image potionImageComponent;
    private Image potionImageCooldownComponent;
    public Sprite potionSprite;
    public Sprite potionVideSprite;
    
    public int potionCount = 0;
    private Text potionTextCountComponent;
    
    public float potionTimeMax;
    private float potionTimeCurent;
    public bool potionCooldownEnCour = false;
    
    [Header("Scroll")]
    public GameObject detectionTrigger;
    public bool parcheminPosseder = false;
    private Image parcheminImageComponent;
    private Image parcheminImageCooldownComponent;
    public Sprite parcheminSprite;
    public Sprite parcheminVideSprite; 
    private float parcheminTimeMax = 60f;
    private float parcheminTimeCurent;
    public bool parcheminCooldownEnCour = false;

    public GameObject flammeDeVie;

    // Start is called before the first frame update
    void Start()
    {
        // The player is spawned here, so every player reference below is read from this new
        // instance.
        player = Instantiate(playerPrefab, playerSpawnPoint.position, Quaternion.identity);
        // GameObject.Find returns null when no active object has the name, and the GetComponent
        // call on that null then throws.
        _playerData = GameObject.Find("LocalizationManager").GetComponent<PlayerData>();
        potionTextCountComponent = GameObject.Find("PotionTextCount").GetComponent<Text>();
        potionImageComponent = GameObject.Find("PotionSlotSprite").GetComponent<Image>();
        potionImageCooldownComponent = GameObject.Find("PotionSpriteCooldown").GetComponent<Image>();
        parcheminImageComponent = GameObject.Find("ParcheminSprite").GetComponent<Image>();
        parcheminImageCooldownComponent = GameObject.Find("ParcheminSpriteCooldown").GetComponent<Image>();
        _playerStats = player.GetComponent<PlayerStats>();
        _fpsController = player.GetComponent<FPScontroller>();
        // Transform.Find with a plain name searches only direct children. Any detectionTrigger set
        // in the Inspector is overwritten here.
        detectionTrigger = player.transform.Find("DetectionTrigger").gameObject;
        
        pausePanel.SetActive(false);
        panelDeath.SetActive(false);
        panelPauseIsActive = false;
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;

        potionTextCountComponent.text = string.Empty;
        potionImageComponent.sprite = potionVideSprite;
        
        potionImageCooldownComponent.fillAmount = 0f;
        
        parcheminImageComponent.sprite = parcheminVideSprite;
        
        parcheminImageCooldownComponent.fillAmount = 0f;

        _fpsController.rotationX = startPlayerRotation;

        // The level index must lie within SL_flammeVitaleTrouver, or the lookup throws.
        if (_playerData.SL_flammeVitaleTrouver[flammeDeVie.GetComponent<InteractionFlammeDeVie>().levelIndex] == true)
        {
            Destroy(flammeDeVie);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            if (!panelPauseIsActive)
            {
                OpenPausePanel();
                // Child 1 of the pause panel must carry a Button, which closes the panel when
                // clicked; the listener of an earlier opening is dropped first.
                pausePanel.transform.GetChild(1).gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
                pausePanel.transform.GetChild(1).gameObject.GetComponent<Button>().onClick.AddListener(() => { ClosePausePanel(); });
            }
            else
            {
                ClosePausePanel();
            }
                
        }

        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            if (!potionCooldownEnCour && potionCount > 0)
            {
                UtiliserPotion();
            }
        }

        if (potionCooldownEnCour == true)
        {
            potionTimeCurent -= Time.deltaTime;
            // Fill runs from 1 toward 0. With potionTimeMax 10, after 2.5 s the remaining 7.5
            // gives a fill of 0.75.
            potionImageCooldownComponent.fillAmount = potionTimeCurent / potionTimeMax;
            
            if (potionTimeCurent <= 0)
            {
                // The timer is not clamped and can end just below zero. The last fill set is then
                // slightly negative, which Image clamps to 0.
                potionCooldownEnCour = false;
            }
        }

        if (parcheminCooldownEnCour == true)
        {
            parcheminTimeCurent -= Time.deltaTime;
            parcheminImageCooldownComponent.fillAmount = parcheminTimeCurent / parcheminTimeMax;
            
            // With parcheminTimeMax 60, the trigger switches off once the timer reaches 58, so
            // detection lasts about two seconds of the 60-second cooldown.
            if (parcheminTimeCurent <= parcheminTimeMax - 2)
            {
                detectionTrigger.SetActive(false);
            }
            
            if (parcheminTimeCurent <= 0)
            {
                parcheminCooldownEnCour = false;
            }
        }

        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            // parcheminPosseder is never cleared in this class, so the parchemin can be used again
            // after each cooldown.
            if (!parcheminCooldownEnCour && parcheminPosseder)
            {
                UtiliserParchemin();
            }
        }
    }

    public void OpenPausePanel()
    {
        panelPauseIsActive = true;
        Cursor.visible = true;
        // Confined keeps a visible cursor inside the window while the panel is open.
        // ClosePausePanel restores the hidden, locked cursor.
        Cursor.lockState = CursorLockMode.Confined;
        pausePanel.SetActive(true);
    }
    
    public void ClosePausePanel()
    {
        pausePanel.SetActive(false);
        panelPauseIsActive = false;
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
    }

    /// <summary>
    /// rezActif picks which child of panelDeath is shown. Child 0 has a button wired to
    /// Resurrection; child 1 gets no listener here.
    /// </summary>
    public void DisplayDeathPanel(bool rezActif)
    {
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.Confined;

        if (rezActif == true)
        {
            panelDeath.SetActive(true);
            panelDeath.transform.GetChild(0).gameObject.SetActive(true);
            panelDeath.transform.GetChild(1).gameObject.SetActive(false);
            // Clearing first keeps repeated deaths from stacking several Resurrection calls on one
            // click.
            panelDeath.transform.GetChild(0).GetChild(1).gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
            panelDeath.transform.GetChild(0).GetChild(1).gameObject.GetComponent<Button>().onClick.AddListener(() => { Resurrection(); });
        }
        else
        {
            panelDeath.SetActive(true);
            panelDeath.transform.GetChild(0).gameObject.SetActive(false);
            panelDeath.transform.GetChild(1).gameObject.SetActive(true);
        }

    }

    public void Resurrection()
    {
        // Health comes back through PlayerStats. This method only hides the panel and relocks the
        // cursor, and does not move the player.
        _playerStats.RegenHealth();
        panelDeath.SetActive(false);
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
    }
    
    /// <summary>
    /// Only a pickup at zero swaps in the full sprite, and later pickups just raise the count; a
    /// running cooldown is left alone.
    /// </summary>
    public void PrendrePotion()
    {
        if (potionCount <= 0)
        {
            potionImageComponent.sprite = potionSprite;
            potionPosseder = true;
            
        }
        potionCount += 1;
        potionTextCountComponent.text = potionCount.ToString();
    }
    
    /// <summary>
    /// A pickup never starts or restarts the cooldown; it only sets the sprite.
    /// </summary>
    public void PrendreParchemin()
    {
        parcheminImageComponent.sprite = parcheminSprite;
        parcheminPosseder = true;
    }

    void UtiliserPotion()
    {
        // A potion refills health to maxHealthPoint rather than adding a fixed amount.
        _playerStats.healthPoint = _playerStats.maxHealthPoint;
       _playerStats.UpdateFlammeUI();
        _playerStats.PlaySoundPotionDrink();
        potionCount -= 1;
        potionTimeCurent = potionTimeMax;
        potionCooldownEnCour = true;
        potionTextCountComponent.text = potionCount.ToString();
        // At zero the slot returns to Start's empty look: blank count text and the empty sprite.
        if (potionCount <= 0)
        {
            potionTextCountComponent.text = string.Empty;
            potionImageComponent.sprite = potionVideSprite;
            potionPosseder = false;
        }
        
    }

    void UtiliserParchemin()
    {
        // The trigger stays on until Update reaches parcheminTimeMax - 2.
        detectionTrigger.SetActive(true);
        parcheminTimeCurent = parcheminTimeMax;
        parcheminCooldownEnCour = true;
    }
}
