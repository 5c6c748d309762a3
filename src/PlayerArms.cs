/*
 * Runs the first-person arms. Left and right clicks play the power and weapon animations unless
 * the player is immobilised. Tab shows or hides a torch, whose burn time drains only while it is
 * both lit and in hand. Other objects call the public methods to give the player a torch, crowbar,
 * weapon or power. The held weapon is read from PlayerData in Start and written back by
 * EnvoiDesDonneeAsave, and Start relies on the references Awake resolves beforehand.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerArms : MonoBehaviour
{
    /// <summary>
    /// Shared component found on the LocalizationManager object; holds the saved weapon state that
    /// Start reads and EnvoiDesDonneeAsave writes.
    /// </summary>
    private PlayerData _playerData;

    /// <summary>
    /// Its immobiliser flag blocks both mouse attacks, and its ImmobilisationCO coroutine freezes
    /// the player during torch, brasero and crowbar actions.
    /// </summary>
    private FPScontroller _fpsController;

    AudioSource audioComponent;
    /// <summary>
    /// Only element 0 is used, as the swing sound, so the array needs at least one clip.
    /// </summary>
    public AudioClip[] audioClip;

    private GameObject playerArmsModel;
    public Raycasting _playerRaycast;
    private PlayerStats _playerStats;

    /// <summary>
    /// Indexed by indexArmePosseder, where index 0 means no weapon; SpawnArme hides element 1
    /// before showing the chosen one.
    /// </summary>
    public GameObject[] weaponMainDroite;

    Animator armsAnimator;

    /// <summary>
    /// Accessory slot icon; it shows spriteMainVide when empty and torcheSprite while a torch is
    /// owned.
    /// </summary>
    private Image slotMainGaucheImage;
    /// <summary>
    /// Burn overlay whose fillAmount is torcheTimeCurrent / torcheTimeMax.
    /// </summary>
    private Image slotMainGaucheImageCooldown;

    public int indexArmePosseder;
    public bool armePosseder;
    /// <summary>
    /// Set by SpawnArme from the chosen weapon and switched on and off by ActiveBC and DesactiveBC.
    /// </summary>
    public BoxCollider armeBC;
    public bool pouvoirPosseder;
    public GameObject pouvoirObject;

    [Header("Accessoires")]
    public int nombresAccessoiresMax;
    public int newAccessoireID;
    public int curentAccessoireID;
    public Sprite spriteMainVide;
    public Sprite cooldownTrensparent;

    [Header("Torches")]
    public AudioClip flammeTorcheAllumage;
    public bool torchePosseder;
    public bool torcheSelectionner;
    public bool torcheAllumer;
    public GameObject torcheLight;
    public GameObject torcheObject;
    public GameObject torcheFlammes;
    public Sprite torcheSprite;
    public Sprite torcheSpriteCooldown;
    /// <summary>
    /// Seconds of burn left; each PrendreTorche adds 30.
    /// </summary>
    public float torcheTimeCurrent;
    /// <summary>
    /// Used only as the divisor for the overlay fill and never as a cap. For example, five pickups
    /// give 150 seconds and a ratio of 1.25.
    /// </summary>
    private float torcheTimeMax = 120f;
    public float torcheTimer;
    public bool torcheVide;

    [Header("Pied de biche")]
    public bool piedDeBichePosseder;
    public GameObject piedDeBicheObject;
    public GameObject piedDeBicheIcone;
    /// <summary>
    /// True from UtiliserPiedDeBiche until ActionPiedDeBicheTerminer.
    /// </summary>
    public bool actionPiedDeBicheEnCours;

    public GameObject ArmeMagiqueIcone;

    private void Awake()
    {
        // GameObject.Find returns null when no object has that name, so the GetComponent call
        // after it would throw; the LocalizationManager, AccessoireSlotSprite and
        // AccessoireSlotSpriteCooldown objects must exist in the scene.
        audioComponent = GetComponent<AudioSource>();
        _playerData = GameObject.Find("LocalizationManager").GetComponent<PlayerData>();
        // GetComponentInParent searches this object first and then its ancestors.
        _fpsController = GetComponentInParent<FPScontroller>();
        _playerStats = GetComponentInParent<PlayerStats>();
        slotMainGaucheImage = GameObject.Find("AccessoireSlotSprite").GetComponent<Image>();
        slotMainGaucheImageCooldown = GameObject.Find("AccessoireSlotSpriteCooldown").GetComponent<Image>();

        armsAnimator = GetComponent<Animator>();
    }

    // Start is called before the first frame update
    void Start()
    {
        // Torch state is reset on every Start because it is not part of PlayerData, unlike the
        // weapon.
        torchePosseder = false;
        torcheAllumer = false;
        torcheTimeCurrent = 0;

        piedDeBicheIcone = GameObject.FindGameObjectWithTag("Canvas").transform.Find("SlotPiedDeBiche").gameObject;

        // The saved weapon must be restored before SpawnArme, which reads indexArmePosseder.
        armePosseder = _playerData.SL_armePosseder;
        indexArmePosseder = _playerData.SL_indexArmePosseder;

        piedDeBicheObject.SetActive(false);
        torcheFlammes.SetActive(false);
        torcheObject.SetActive(false);
        torcheLight.SetActive(false);

        slotMainGaucheImage.sprite = spriteMainVide;
        slotMainGaucheImageCooldown.sprite = torcheSpriteCooldown;
        // With torcheTimeCurrent reset to 0 this gives 0 / 120 = 0, so the overlay starts empty.
        slotMainGaucheImageCooldown.fillAmount = torcheTimeCurrent / torcheTimeMax;

        SpawnArme();
    }

    // Update is called once per frame
    void Update()
    {
        
        if (Input.GetMouseButtonDown(0) && pouvoirPosseder && !_fpsController.immobiliser)
        {
            armsAnimator.Play("LaunchPouvoir");
        }

        if (Input.GetMouseButtonDown(1) && armePosseder && !_fpsController.immobiliser)
        {
            armsAnimator.Play("ArmSlash2");
        }

        //gestion des accessoires
        if (Input.GetKeyDown(KeyCode.Tab) && torchePosseder)
        {
            if (!torcheSelectionner)
            {
                ShowTorche();
            }
            else
            {
                HideTorche();
            }
        }

        // The drain runs only while the torch is lit and selected, so hiding it pauses the burn.
        // For example, 30 seconds of burn shown for 15 seconds leaves 15 and a fill of 15 / 120 =
        // 0.125.
        if (torcheAllumer && torcheSelectionner)
        {
            torcheTimeCurrent -= Time.deltaTime;
            slotMainGaucheImageCooldown.fillAmount = torcheTimeCurrent / torcheTimeMax;
            // The torch is used up here. Ownership is cleared, so Tab stops working until the next
            // PrendreTorche. A small negative remainder is kept, so -0.01 plus the next 30 gives
            // 29.99.
            if (torcheTimeCurrent <= 0)
            {
                torchePosseder = false;
                torcheSelectionner = false;
                slotMainGaucheImage.sprite = spriteMainVide;
                torcheFlammes.SetActive(false);
                torcheObject.SetActive(false);
                torcheLight.SetActive(false);
                torcheAllumer = false;
            }
        }
    }

    public void UsePowerBall()
    {
        // Hides the held orb and asks Raycasting to launch the projectile; DisplayPowerBall shows
        // the orb again.
        pouvoirObject.SetActive(false);
        _playerRaycast.InstanciatePowerBall();
    }

    public void DisplayPowerBall()
    {
        pouvoirObject.SetActive(true);
    }

    public void ShowTorche()
    {
        torcheSelectionner = true;
        torcheObject.SetActive(true);

        // An unlit torch shows only its model; a lit one also gets its flames, light and refreshed
        // overlay back.
        if (torcheAllumer == true)
        {
            slotMainGaucheImageCooldown.fillAmount = torcheTimeCurrent / torcheTimeMax;
            torcheFlammes.SetActive(true);
            torcheLight.SetActive(true);
        }
    }

    /// <summary>
    /// torcheAllumer is left as it is, so a hidden torch stays lit and does not need relighting.
    /// </summary>
    public void HideTorche()
    {
        torcheSelectionner = false;
        torcheFlammes.SetActive(false);
        torcheLight.SetActive(false);
        torcheObject.SetActive(false);
    }

    public void ActiveBC()
    {
        armeBC.enabled = true;
    }

    public void DesactiveBC()
    {
        armeBC.enabled = false;
    }

    public void MakeDamage()
    {
        // Uses the latest ray result from Raycasting: an enemy in front within 3 units, inside the
        // ray's 10-unit reach. The target must carry EnemyClasse.
        if(_playerRaycast.enemyEnFace == true && _playerRaycast.enemyDistance <= 3)
        {
            _playerRaycast.enemyTarget.GetComponent<EnemyClasse>().TakeDamage();
        }
    }

    public void PrendreTorche()
    {
        // Both branches add 30 seconds, so pickups stack; only the first pickup also switches the
        // slot icon to the torch.
        if (torchePosseder == false)
        {
            slotMainGaucheImage.sprite = torcheSprite;
            torchePosseder = true;
            torcheVide = false;
            torcheTimeCurrent += 30;
        }
        else
        {
            torchePosseder = true;
            torcheVide = false;
            torcheTimeCurrent += 30;
        }
    }

    public void AllumerTorche()
    {
        // Only a selected, unlit torch can be lit. The player is frozen for 1.5 seconds while the
        // animation plays, and the flame appears only when ActiveTorcheFlamme runs.
        if (torcheSelectionner == true && torcheAllumer == false)
        {
            _fpsController.StartCoroutine("ImmobilisationCO", 1.5f);
            armsAnimator.Play("AllumerTorche");
        }
    }

    public void ActiveTorcheFlamme()
    {
        audioComponent.PlayOneShot(flammeTorcheAllumage, 0.5f);
        torcheFlammes.SetActive(true);
        torcheLight.SetActive(true);
        // Setting torcheAllumer is what starts the drain in Update.
        torcheAllumer = true;
        slotMainGaucheImageCooldown.sprite = torcheSpriteCooldown;
    }

    public void AllumerBrasero()
    {
        // Same freeze and animation as AllumerTorche, but with no torch checks.
        _fpsController.StartCoroutine("ImmobilisationCO", 1.5f);
        armsAnimator.Play("AllumerTorche");
    }

    public void SpawnArme()
    {
        // For example, index 2 hides element 1, shows element 2 and takes its BoxCollider. Any
        // nonzero index must be within the array.
        if (indexArmePosseder != 0)
        {
            weaponMainDroite[1].SetActive(false);
            weaponMainDroite[indexArmePosseder].SetActive(true);
            armeBC = weaponMainDroite[indexArmePosseder].GetComponent<BoxCollider>();
            armePosseder = true;
        }
        else
        {
            armePosseder = false;
        }
    }

    public void SpawnAccessoires()
    {
        // Restores only the crowbar icon; the crowbar model stays hidden until it is used.
        if(piedDeBichePosseder == true)
        {
            piedDeBicheIcone.SetActive(true);
        }
    } 

    public void SpawnPouvoir()
    {
        pouvoirPosseder = true;
        pouvoirObject.SetActive(true);
    }

    public void PrendrePiedDeBiche()
    {
        piedDeBichePosseder = true;
        piedDeBicheIcone.SetActive(true);
    }

    
    /// <summary>
    /// Runs without checking piedDeBichePosseder. It flags the action, freezes the player for 1.5
    /// seconds, shows the crowbar and plays its animation; ActionPiedDeBicheTerminer undoes the
    /// flag and hides the crowbar.
    /// </summary>
    public void UtiliserPiedDeBiche()
    {
        actionPiedDeBicheEnCours = true;

        _fpsController.StartCoroutine("ImmobilisationCO", 1.5f);
        piedDeBicheObject.SetActive(true);
        armsAnimator.Play("PiedDeBiche");
    }

    public void ActionPiedDeBicheTerminer()
    {
        actionPiedDeBicheEnCours = false;
        piedDeBicheObject.SetActive(false);
        
    }
     

    /// <summary>
    /// Counterpart of Start: copies the weapon state back into PlayerData.
    /// </summary>
    public void EnvoiDesDonneeAsave()
    {
        _playerData.SL_armePosseder = armePosseder;
        _playerData.SL_indexArmePosseder = indexArmePosseder;
    }

    public void PlaySoundSwingWeapon()
    {
        audioComponent.PlayOneShot(audioClip[0]);
    }
}
