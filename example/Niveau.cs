/*
 * Puts together, from code, a small level with the project's scripts, in a set order. Construire
 * resets the engine and makes the localisation object, a HUD Canvas whose children are later found
 * by name, the GameManager with its points, panels and sprites, a life flame, and a player
 * template handed to GameManager. Objet, Texte, Boite and Interactif are the building blocks for
 * all of it, and they stay public so callers can add their own content between Construire and
 * Demarrer. Demarrer then steps one frame and caches the Player-tagged object and its components,
 * so it has to come after every object the first frame should start.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Builds the objects a level scene holds, with the project's own scripts: the LocalizationManager
/// object, the HUD Canvas, the GameManager and the player prefab that GameManager spawns.
/// </summary>
public class Niveau
{
    /// <summary>
    /// Filled by Construire; the player fields below stay null until Demarrer runs.
    /// </summary>
    public GameObject localisation;
    public PlayerData playerData;
    public GameObject canvas;
    public GameObject gameManagerObjet;
    public GameManager gameManager;
    public GameObject joueurPrefab;
    public GameObject flammeDeVie;

    /// <summary>
    /// Read from the Player-tagged object found after the first frame.
    /// </summary>
    public GameObject joueur;
    public PlayerStats playerStats;
    public FPScontroller fpsController;
    public Raycasting raycasting;
    public PlayerArms playerArms;

    /// <summary>
    /// The position is in world space, since it is written after SetParent(parent, false). For
    /// example, a child given (0, 0.8, 0) under a root at the origin ends up 0.8 above that root.
    /// </summary>
    public static GameObject Objet(string nom, Vector3 position, Transform parent = null, string tag = "Untagged")
    {
        GameObject g = new GameObject(nom);
        g.tag = tag;
        if (parent != null) g.transform.SetParent(parent, false);
        g.transform.position = position;
        return g;
    }

    /// <summary>
    /// Adds an empty child at the origin that carries component T. The parent need not be a canvas,
    /// as the NotePanel children show, and T can be any component, such as TMP_Text or Image.
    /// </summary>
    public static T Texte<T>(GameObject canvas, string nom) where T : Component
    {
        return Objet(nom, Vector3.zero, canvas.transform).AddComponent<T>();
    }

    /// <summary>
    /// A trigger box lets bodies pass and reports entries to OnTriggerEnter, as the Declencheur
    /// scripts use; a solid box blocks.
    /// </summary>
    public static BoxCollider Boite(GameObject g, Vector3 taille, bool trigger)
    {
        BoxCollider bc = g.AddComponent<BoxCollider>();
        bc.size = taille;
        bc.isTrigger = trigger;
        return bc;
    }

    /// <summary>An interactable as a level holds it: tagged Interactif, with a box to aim at.</summary>
    public static T Interactif<T>(string nom, Vector3 position, string keyName, string keyInteraction) where T : InteractionClasse
    {
        GameObject g = Objet(nom, position, null, "Interactif");
        Boite(g, Vector3.one, false);
        T t = g.AddComponent<T>();
        // Set right after AddComponent, ahead of the component's Start.
        // InteractionPrendrePiedDeBiche.Start, for one, turns these keys into shown texts through
        // LocalizationManager.
        t.keyName = keyName;
        t.keyInteraction = keyInteraction;
        return t;
    }

    /// <summary>The scene, then its first frame: GameManager.Start spawns the player.</summary>
    public static Niveau Construire()
    {
        // Must run before the first Objet call, so the reset cannot reach objects of this level.
        Moteur.Reinitialiser();
        Niveau n = new Niveau();

        // Named exactly LocalizationManager because PanelFinDeNiveau finds PlayerData through
        // GameObject.Find with that name. The LocalizationManager component reads
        // StreamingAssets/localisation.txt, and File.ReadAllLines throws if that file is absent.
        n.localisation = Objet("LocalizationManager", Vector3.zero);
        n.playerData = n.localisation.AddComponent<PlayerData>();
        n.localisation.AddComponent<LocalizationManager>();
        n.localisation.AddComponent<SaveAndLoadSystem>();

        // Program looks children up by name with transform.Find. TextObjectName,
        // TextToucheInteraction, DialoguePanel and PotionTextCount must therefore keep these names
        // and stay direct children of the canvas.
        n.canvas = Objet("Canvas", Vector3.zero, null, "Canvas");
        n.canvas.AddComponent<Canvas>();
        Objet("PanelHealth", Vector3.zero, n.canvas.transform);
        Texte<TMP_Text>(n.canvas, "TextObjectName");
        Texte<TMP_Text>(n.canvas, "TextToucheInteraction");
        Texte<TMP_Text>(n.canvas, "DialoguePanel");
        GameObject note = Objet("NotePanel", Vector3.zero, n.canvas.transform);
        Texte<TMP_Text>(note, "Titre");
        Texte<TMP_Text>(note, "Texte");
        // Hidden only after its Titre and Texte children exist, so they start hidden along with
        // it.
        note.SetActive(false);
        Objet("ReticuleDiscretion", Vector3.zero, n.canvas.transform);
        Objet("DiscretionEffect", Vector3.zero, n.canvas.transform);
        Objet("SlotPiedDeBiche", Vector3.zero, n.canvas.transform).SetActive(false);
        GameObject carte = Objet("CartePanel", Vector3.zero, n.canvas.transform);
        foreach (string morceau in new[] { "Morceau1", "Morceau2", "Morceau3", "Morceau4", "ItemsBonus" })
            Objet(morceau, Vector3.zero, carte.transform);
        // Children keep creation order, so index 4 is ItemsBonus; reordering the array would hide
        // another piece.
        carte.transform.GetChild(4).gameObject.SetActive(false);
        // Legacy UI Text rather than TMP_Text, matching the GetComponent<Text> in
        // Program.Afficher.
        Texte<Text>(n.canvas, "PotionTextCount");
        foreach (string image in new[] { "PotionSlotSprite", "PotionSpriteCooldown", "ParcheminSprite", "ParcheminSpriteCooldown", "AccessoireSlotSprite", "AccessoireSlotSpriteCooldown" })
            Texte<Image>(n.canvas, image);

        n.gameManagerObjet = Objet("GameManager", Vector3.zero, null, "GameManager");
        n.gameManagerObjet.AddComponent<Carte>();
        GameManager gm = n.gameManager = n.gameManagerObjet.AddComponent<GameManager>();
        // Both points are root objects, so these are world positions: the spawn is at (0, 1, 0)
        // and the resurrection point 20 units back at (0, 1, -20).
        gm.playerSpawnPoint = Objet("PlayerSpawnPoint", new Vector3(0, 1, 0)).transform;
        gm.resurectionPoint = Objet("ResurectionPoint", new Vector3(0, 1, -20)).transform;
        // Empty Sprite objects, so none of these four fields is null.
        gm.potionSprite = new Sprite();
        gm.potionVideSprite = new Sprite();
        gm.parcheminSprite = new Sprite();
        gm.parcheminVideSprite = new Sprite();
        gm.potionTimeMax = 10f;
        // The panels are canvas children holding the text and button children of a pause screen
        // and a death screen. Program reads pausePanel.activeSelf after each Escape.
        gm.pausePanel = Objet("PausePanel", Vector3.zero, n.canvas.transform);
        Objet("TextePause", Vector3.zero, gm.pausePanel.transform);
        Objet("BoutonReprendre", Vector3.zero, gm.pausePanel.transform).AddComponent<Button>();
        gm.panelDeath = Objet("PanelDeath", Vector3.zero, n.canvas.transform);
        GameObject resurrection = Objet("PanelResurrection", Vector3.zero, gm.panelDeath.transform);
        Objet("TexteResurrection", Vector3.zero, resurrection.transform);
        Objet("BoutonResurrection", Vector3.zero, resurrection.transform).AddComponent<Button>();
        Objet("PanelMort", Vector3.zero, gm.panelDeath.transform);

        // Tagged and boxed as Interactif would do, but built by hand: it gets FX_flammeDestroy
        // instead of keyName and keyInteraction, which stay unset.
        n.flammeDeVie = Objet("FlammeDeVie", new Vector3(5, 1, 5), null, "Interactif");
        Boite(n.flammeDeVie, Vector3.one, false);
        InteractionFlammeDeVie flamme = n.flammeDeVie.AddComponent<InteractionFlammeDeVie>();
        flamme.FX_flammeDestroy = Moteur.Prefab("FX_flammeDestroy");
        flamme.FX_flammeDestroy.SetActive(false);
        gm.flammeDeVie = n.flammeDeVie;

        // The same template object goes to GameManager.playerPrefab and to joueurPrefab, so
        // callers can inspect what the game spawns from.
        gm.playerPrefab = n.joueurPrefab = JoueurPrefab();
        return n;
    }

    /// <summary>Steps the first frame, where every Start runs and GameManager spawns the player.</summary>
    public Niveau Demarrer()
    {
        // The lookups below need this frame to have passed. If no object is tagged Player, joueur
        // is null and the next line throws a NullReferenceException.
        Moteur.Frame();
        joueur = GameObject.FindGameObjectWithTag("Player");
        playerStats = joueur.GetComponent<PlayerStats>();
        fpsController = joueur.GetComponent<FPScontroller>();
        // Searched in children because Raycasting is on the Camera child and PlayerArms sits one
        // level deeper, under the camera.
        raycasting = joueur.GetComponentInChildren<Raycasting>();
        playerArms = joueur.GetComponentInChildren<PlayerArms>();
        // Returning this lets a caller write Niveau.Construire().Demarrer().
        return this;
    }

    /// <summary>
    /// Builds the player template: a Player-tagged root with movement, physics, sound and save
    /// components, a MainCamera child at head height, arms under the camera, a detection box and a
    /// light.
    /// </summary>
    static GameObject JoueurPrefab()
    {
        GameObject p = Moteur.Prefab("Player");
        p.tag = "Player";
        p.AddComponent<CharacterController>();
        p.AddComponent<Rigidbody>();
        p.AddComponent<AudioSource>();
        p.AddComponent<SaveAndLoadSystem>();

        // Tagged MainCamera, with a child named PlayerArms added below;
        // InteractionPrendrePiedDeBiche finds the arms by exactly this tag and that name.
        GameObject camera = Objet("Camera", new Vector3(0, 0.8f, 0), p.transform, "MainCamera");
        Raycasting ray = camera.AddComponent<Raycasting>();
        ray.powerBallSpeed = 10f;
        ray.powerBallPrefab = Moteur.Prefab("PowerBall");
        // The power ball prefab gets a 0.3 box, a Rigidbody and PowerBallDamage, whose impact
        // effect is a further prefab.
        Boite(ray.powerBallPrefab, new Vector3(0.3f, 0.3f, 0.3f), false);
        ray.powerBallPrefab.AddComponent<Rigidbody>();
        ray.powerBallPrefab.AddComponent<PowerBallDamage>().fireBallImpact = Moteur.Prefab("FireBallImpact");

        FPScontroller fps = p.AddComponent<FPScontroller>();
        fps.moveSpeed = 3.5f;
        fps.gravity = 1f;
        fps.FPScamera = camera;

        PlayerStats stats = p.AddComponent<PlayerStats>();
        stats.flammeUIprefab = Moteur.Prefab("FlammeUI");
        // An array of 10 entries, all null.
        stats.healthFlammeUI = new GameObject[10];
        stats.hurtSound = new AudioClip();
        stats.drinkSound = new AudioClip();

        // Placed at the camera's world position, so it has no offset from the camera.
        GameObject bras = Objet("PlayerArms", camera.transform.position, camera.transform);
        bras.AddComponent<AudioSource>();
        bras.AddComponent<Animator>();
        PlayerArms arms = bras.AddComponent<PlayerArms>();
        arms._playerRaycast = ray;
        arms.audioClip = new[] { new AudioClip() };
        arms.weaponMainDroite = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // Each weapon sits one unit along world forward from the arms, with its trigger box
            // switched off.
            GameObject arme = arms.weaponMainDroite[i] = Objet("Arme" + i, bras.transform.position + Vector3.forward, bras.transform);
            Boite(arme, Vector3.one, true).enabled = false;
            arme.AddComponent<TriggerPlayerSword>();
            // Only index 1 starts active; weapons 0 and 2 are hidden.
            arme.SetActive(i == 1);
        }
        arms.torcheObject = Objet("Torche", bras.transform.position, bras.transform);
        arms.torcheFlammes = Objet("TorcheFlammes", bras.transform.position, bras.transform);
        arms.torcheLight = Objet("TorcheLight", bras.transform.position, bras.transform);
        arms.piedDeBicheObject = Objet("PiedDeBiche", bras.transform.position, bras.transform);
        arms.pouvoirObject = Objet("Pouvoir", bras.transform.position, bras.transform);
        arms.pouvoirObject.SetActive(false);
        arms.spriteMainVide = new Sprite();
        arms.torcheSprite = new Sprite();
        arms.torcheSpriteCooldown = new Sprite();

        GameObject detection = Objet("DetectionTrigger", Vector3.zero, p.transform);
        // An 8 by 4 by 8 trigger box, reaching 4 units out on each side and 2 up and down, which
        // starts inactive.
        Boite(detection, new Vector3(8, 4, 8), true);
        detection.AddComponent<ScrollDetection>();
        detection.SetActive(false);

        // A light 2 units above the root.
        Objet("PlayerPointLight", new Vector3(0, 2, 0), p.transform).AddComponent<Light>();
        return p;
    }
}
