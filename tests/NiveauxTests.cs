/*
 * Plays through the boss events of several levels. Each builder (Niveau2, Niveau3, Niveau5,
 * Niveau6) wires a level manager, its portcullises, triggers and enemies onto a scene from
 * Niveau.Construire, then calls Demarrer. Tests move the player directly or with Entrer and the Z
 * key, let time pass with Moteur.Attendre, fire animation events with Moteur.Evenement, and check
 * enemy states, gate positions and UI. Most levels have a second test that sets portailAmeActif,
 * kills the player with Mourir and resurrects through the death panel, checking that the event
 * resets and can be replayed.
 */
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

public class NiveauxTests
{
    /// <summary>
    /// A portcullis is open at y 4 and closed at y 1. Fermee and Ouverte compare y exactly, so a
    /// gate still moving counts as neither.
    /// </summary>
    static readonly Vector3 haut = new Vector3(0, 4, 0), bas = new Vector3(0, 1, 0);

    static GameObject Inactif(string nom)
    {
        GameObject g = Niveau.Objet(nom, Vector3.zero);
        g.SetActive(false);
        return g;
    }

    /// <summary>
    /// One new AudioClip per slot, so every sounds array holds distinct non-null clips.
    /// </summary>
    static AudioClip[] Sons(int nombre)
    {
        AudioClip[] sons = new AudioClip[nombre];
        for (int i = 0; i < nombre; i++) sons[i] = new AudioClip();
        return sons;
    }

    /// <summary>An enemy body as its prefab holds it: agent, animator, sound and capsule.</summary>
    static T Ennemi<T>(GameObject g, string tag = "Enemy") where T : Component
    {
        // AddComponent<T> comes last, so the script's Awake, which Unity runs inside AddComponent,
        // already finds the tag and the other components.
        g.tag = tag;
        g.AddComponent<NavMeshAgent>();
        g.AddComponent<Animator>();
        g.AddComponent<AudioSource>();
        g.AddComponent<CapsuleCollider>();
        return g.AddComponent<T>();
    }

    /// <summary>A blade: a trigger child reaching 1.5 ahead, that reports the player to its enemy.</summary>
    static BoxCollider Lame(GameObject ennemi)
    {
        GameObject g = Niveau.Objet("Lame", Vector3.zero, ennemi.transform);
        // Local z 1.5 puts the box ahead of the enemy along its forward axis.
        g.transform.localPosition = new Vector3(0, 0, 1.5f);
        g.AddComponent<EnemyTriggerDamage>();
        return Niveau.Boite(g, new Vector3(1, 1, 1.5f), true);
    }

    /// <summary>A portcullis, up (open) or down at the start; each Interaction moves it to the other end.</summary>
    static InteractionDeplacer Herse(string nom, float x, bool fermee = false)
    {
        // Closed gates start at bas and travel to haut, and open ones do the reverse. The x offset
        // keeps gates apart; for example, Herse("HerseSortie", 20, true) starts at (20,1,0) and
        // targets (20,4,0).
        GameObject g = Niveau.Objet(nom, (fermee ? bas : haut) + Vector3.right * x);
        g.AddComponent<AudioSource>();
        InteractionDeplacer h = g.AddComponent<InteractionDeplacer>();
        h.pointDeDepart = g.transform.position;
        h.pointDarriver = (fermee ? haut : bas) + Vector3.right * x;
        h.vitesseDeDeplacement = 20f;
        return h;
    }

    static bool Fermee(InteractionDeplacer h) { return h.transform.position.y == bas.y; }
    static bool Ouverte(InteractionDeplacer h) { return h.transform.position.y == haut.y; }

    /// <summary>
    /// Asserts compare against the manager's current text for a key, not against a literal string.
    /// </summary>
    static string Texte(string cle) { return LocalizationManager.instance.GetLocalizedValue(cle); }

    /// <summary>
    /// Calls TakeDamage until playerDead, so the number of hits depends on the player's health.
    /// </summary>
    static void Mourir(Niveau n)
    {
        while (!n.playerStats.playerDead) n.playerStats.TakeDamage();
    }

    /// <summary>The death panel's resurrection button, clicked.</summary>
    internal static void Ressusciter(Niveau n)
    {
        // Child 1 of the panel's first child; J35_la_mort_du_joueur_rendort_les_golems clicks the
        // same path inline.
        n.gameManager.panelDeath.transform.GetChild(0).GetChild(1).GetComponent<Button>().onClick.Invoke();
    }

    /// <summary>The player stands 1.5 before the trigger and walks into it.</summary>
    internal static void Entrer(Niveau n, Transform declencheur)
    {
        // Vector3.back is negative z, so the walk into the trigger goes towards +z.
        n.joueur.transform.position = declencheur.position + Vector3.back * 1.5f;
        Moteur.Appuyer(KeyCode.Z);
        Moteur.Attendre(0.3f);
        Moteur.Relacher(KeyCode.Z);
    }

    /// <summary>A trigger box across the way, with its script.</summary>
    internal static T Declencheur<T>(Vector3 position) where T : Component
    {
        // Named after the type, for example DeclencheurBossLevel2, with a 4 by 4 by 1 box.
        GameObject g = Niveau.Objet(typeof(T).Name, position);
        Niveau.Boite(g, new Vector3(4, 4, 1), true);
        return g.AddComponent<T>();
    }

    static Level2Manager Niveau2(out Niveau n)
    {
        n = Niveau.Construire();
        Level2Manager l2 = n.gameManagerObjet.AddComponent<Level2Manager>();
        // CameraClipping exists only by name, so asserts can check through GameObject.Find, which
        // skips inactive objects, that the cutscene hides it and the fight restores it.
        Niveau.Objet("CameraClipping", Vector3.zero);
        // The cutscene canvas and camera start inactive, and the boss gate starts open at x 0. The
        // trigger sits at z 2, between the player and the spawner at z 8.
        l2.dialogueCanvas = Inactif("DialogueCine");
        l2.dialogueCanvasText = Niveau.Texte<TMP_Text>(l2.dialogueCanvas, "Texte");
        l2.cameraCineEldric = Inactif("CameraCineEldric");
        l2.playerCanvas = n.canvas.GetComponent<Canvas>();
        l2.bossHerse = Herse("Herse", 0);
        DeclencheurBossLevel2 d = Declencheur<DeclencheurBossLevel2>(new Vector3(0, 1, 2));
        d._level2Manager = l2;
        l2.triggerBoss = d.gameObject;
        // Both keys have localized text, which Texte reads back in the asserts.
        l2.dialKeyBossEvent1 = "Dialogue_entree";
        l2.dialKeyBossEvent2 = "Note_texte";

        // The scene's captain comes from the spawner, so tests read it through l2._capitaineAI
        // rather than from this object. With health 2, two MakeDamage events kill it.
        GameObject eldric = Moteur.Prefab("Eldric");
        CapitaineAI c = Ennemi<CapitaineAI>(eldric);
        c.sounds = Sons(1);
        c.health = 2;
        c.chaseSpeed = 4f;
        c.attackRate = 0.5f;
        c.dialDeathKey = "Note_texte";
        // Two blades on the same body, one for each of the captain's damage triggers.
        c.damageTrigger1 = Lame(eldric);
        c.damageTrigger2 = Lame(eldric);
        l2.eldricSpawner = Niveau.Objet("SpawnEldric", new Vector3(0, 1, 8)).AddComponent<EnemySpawner>();
        l2.eldricSpawner.enemyPrefab = eldric;
        l2.eldricSpawner.isStatic = true;
        n.Demarrer();
        return l2;
    }

    [Fact]
    public void J31_le_capitaine_provoque_se_bat_et_tombe()
    {
        Level2Manager l2 = Niveau2(out Niveau n);
        CapitaineAI eldric = l2._capitaineAI;
        // Before the trigger is entered, the captain waits in PROVOCATION.
        Assert.Equal(CapitaineAI.FSMcaptState.PROVOCATION, eldric.captState);

        // Entering starts the cutscene: the trigger goes away, the player canvas is off, the
        // cinematic camera is on, CameraClipping is hidden, the player is frozen and the first
        // line shows.
        Entrer(n, l2.triggerBoss.transform);
        Assert.False(l2.triggerBoss.activeSelf);
        Assert.False(l2.playerCanvas.enabled);
        Assert.True(l2.cameraCineEldric.activeSelf);
        Assert.False(GameObject.Find("CameraClipping"));
        Assert.True(n.fpsController.immobiliser);
        Assert.Equal(Texte("Dialogue_entree"), l2.dialogueCanvasText.text);
        // After 10 seconds the second line is up and the gate has dropped, but the captain still
        // waits. After 10 more seconds the fight starts in CHASE and the normal view is back.
        Moteur.Attendre(10f);
        Assert.Equal(Texte("Note_texte"), l2.dialogueCanvasText.text);
        Assert.True(Fermee(l2.bossHerse));
        Assert.Equal(CapitaineAI.FSMcaptState.PROVOCATION, eldric.captState);
        Moteur.Attendre(10f);
        Assert.Equal(CapitaineAI.FSMcaptState.CHASE, eldric.captState);
        Assert.True(l2.playerCanvas.enabled);
        Assert.False(l2.dialogueCanvas.activeSelf);
        Assert.True(GameObject.Find("CameraClipping"));

        // Two seconds of chasing bring the captain to one of its two attacks. The events then run
        // one blade hit, which leaves the player at 2 health.
        Moteur.Attendre(2f);
        Assert.Contains(eldric.captState, new[] { CapitaineAI.FSMcaptState.ATTACK, CapitaineAI.FSMcaptState.ATTACKDOUBLE });
        Moteur.Evenement(eldric.gameObject, "ActiveDamageTrigger");
        Moteur.Frame();
        Moteur.Evenement(eldric.gameObject, "ApplyDamage");
        Moteur.Evenement(eldric.gameObject, "FinDattack");
        Assert.Equal(2, n.playerStats.healthPoint);

        // Two MakeDamage events from the player's arms take the captain's 2 health to DEATH. Its
        // dialDeathKey text then shows, and the gate is up within a second.
        Moteur.Frame();
        Moteur.Evenement(n.playerArms.gameObject, "MakeDamage");
        Moteur.Evenement(n.playerArms.gameObject, "MakeDamage");
        Assert.Equal(CapitaineAI.FSMcaptState.DEATH, eldric.captState);
        Assert.Equal(Texte("Note_texte"), GameObject.Find("DialoguePanel").GetComponent<TMP_Text>().text);
        Moteur.Attendre(1f);
        Assert.True(Ouverte(l2.bossHerse));
        Assert.False(l2.eventEnCours);
    }

    [Fact]
    public void J31_la_mort_du_joueur_renvoie_un_nouveau_capitaine()
    {
        Level2Manager l2 = Niveau2(out Niveau n);
        CapitaineAI premier = l2._capitaineAI;
        Entrer(n, l2.triggerBoss.transform);
        // 20.5 seconds covers both 10-second cutscene steps, so the fight is running when the
        // player dies.
        Moteur.Attendre(20.5f);

        // A second after the death, the first captain is destroyed (a destroyed Unity object
        // converts to false), the gate is up and the trigger is still hidden.
        n.gameManager.portailAmeActif = true;
        Mourir(n);
        Moteur.Attendre(1f);
        Assert.False(premier);
        Assert.True(Ouverte(l2.bossHerse));
        Assert.False(l2.triggerBoss.activeSelf);

        // Two frames after resurrection, a new captain is in place in PROVOCATION and the trigger
        // is back.
        Ressusciter(n);
        Moteur.Frame();
        Moteur.Frame();
        CapitaineAI second = l2._capitaineAI;
        Assert.True(second);
        Assert.NotSame(premier, second);
        Assert.True(l2.triggerBoss.activeSelf);
        Assert.Equal(CapitaineAI.FSMcaptState.PROVOCATION, second.captState);

        // On the second entry the asserts expect no cutscene: within 0.5 seconds the gate is down
        // and the captain is already chasing.
        Entrer(n, l2.triggerBoss.transform);
        Moteur.Attendre(0.5f);
        Assert.False(l2.triggerBoss.activeSelf);
        Assert.True(Fermee(l2.bossHerse));
        Assert.Equal(CapitaineAI.FSMcaptState.CHASE, second.captState);
        Assert.True(l2.eventEnCours);
    }

    static Level3Manager Niveau3(out Niveau n, out GameObject declencheur)
    {
        n = Niveau.Construire();
        Level3Manager l3 = n.gameManagerObjet.AddComponent<Level3Manager>();
        l3.bossHerse = Herse("Herse", 0);
        // Same trigger shape as Declencheur, built by hand so the object itself is returned
        // through declencheur.
        declencheur = l3.triggerBoss = Niveau.Objet("DeclencheurBoss", new Vector3(0, 1, 2));
        Niveau.Boite(declencheur, new Vector3(4, 4, 1), true);
        declencheur.AddComponent<DeclencheurBossLevel3>()._level3Manager = l3;

        GameObject creeb = Moteur.Prefab("Creeb");
        CreebsAI c = Ennemi<CreebsAI>(creeb);
        // Six sounds; with health 1, a single TakeDamage in Tuer kills a creeb.
        c.sounds = Sons(6);
        c.health = 1;
        c.chaseSpeed = 3f;
        c.attackRate = 1f;
        c.damageTrigger = Lame(creeb);
        EnemySpawner[] s = new EnemySpawner[5];
        for (int i = 0; i < 5; i++)
        {
            // Spawners sit at x -4, -2, 0, 2, 4 (i * 2 - 4) and z 12. The spawnDelay of 60 is
            // longer than any wait in these tests, and each spawner's only waypoint is itself.
            s[i] = Niveau.Objet("SpawnCreeb" + i, new Vector3(i * 2 - 4, 1, 12)).AddComponent<EnemySpawner>();
            s[i].enemyPrefab = creeb;
            s[i].isLevel3 = s[i].isCreeb = true;
            s[i].spawnDelay = 60f;
            s[i].wayPointsSpawnerArray = new[] { s[i].gameObject };
        }
        l3.enemySpawner1 = s[0];
        l3.enemySpawner2 = s[1];
        l3.enemySpawner3 = s[2];
        l3.enemySpawner4 = s[3];
        l3.enemySpawner5 = s[4];
        n.Demarrer();
        return l3;
    }

    /// <summary>
    /// The two frames after the hit let the death be processed before the next assert or kill.
    /// </summary>
    static void Tuer(GameObject creeb)
    {
        creeb.GetComponent<EnemyClasse>().TakeDamage();
        Moteur.Frame();
        Moteur.Frame();
    }

    [Fact]
    public void J32_les_cinq_creebs_morts_rouvrent_la_herse()
    {
        Level3Manager l3 = Niveau3(out Niveau n, out GameObject declencheur);
        // Demarrer has already filled enemyList with one patrolling creeb per spawner.
        Assert.Equal(5, l3.enemyList.Count);
        Assert.Equal(CreebsAI.FSMCreebState.PATROL, l3.enemyList[0].GetComponent<CreebsAI>().creebState);

        // From the start, 0.4 seconds of Z reaches the trigger at z 2. A second later the trigger
        // is gone, the gate is shut and all five creebs have detected the player.
        Moteur.Appuyer(KeyCode.Z);
        Moteur.Attendre(0.4f);
        Moteur.Relacher(KeyCode.Z);
        Moteur.Attendre(1f);
        Assert.False(declencheur.activeSelf);
        Assert.True(Fermee(l3.bossHerse));
        foreach (GameObject c in l3.enemyList)
            Assert.True(c.GetComponent<CreebsAI>().playerDetected);

        // Copied before the kills, so the loop indexes a fixed set whatever happens to enemyList.
        GameObject[] creebs = l3.enemyList.ToArray();
        for (int i = 0; i < 4; i++) Tuer(creebs[i]);
        // Four kills leave finalCreebToKill at 1 and the gate shut; the fifth kill opens the gate
        // and ends eventEnCours.
        Assert.Equal(1, l3.finalCreebToKill);
        Moteur.Attendre(1f);
        Assert.True(Fermee(l3.bossHerse));
        Tuer(creebs[4]);
        Moteur.Attendre(1f);
        Assert.True(Ouverte(l3.bossHerse));
        Assert.False(l3.eventEnCours);
    }

    [Fact]
    public void J32_la_mort_du_joueur_relance_l_epreuve_entiere()
    {
        Level3Manager l3 = Niveau3(out Niveau n, out GameObject declencheur);
        // Placing the player inside the trigger starts the trial just as walking in does.
        n.joueur.transform.position = declencheur.transform.position;
        Moteur.Attendre(1f);
        GameObject[] premiers = l3.enemyList.ToArray();
        Tuer(premiers[0]);
        Tuer(premiers[1]);

        // After death and resurrection the trial is reset: the trigger is back, the gate open,
        // five new creebs are listed, and the surviving third creeb of the first wave is
        // destroyed.
        n.gameManager.portailAmeActif = true;
        Mourir(n);
        Moteur.Frame();
        Ressusciter(n);
        Moteur.Attendre(1f);
        Assert.True(declencheur.activeSelf);
        Assert.True(Ouverte(l3.bossHerse));
        Assert.Equal(5, l3.enemyList.Count);
        Assert.DoesNotContain(premiers[2], l3.enemyList);
        Assert.False(premiers[2]);

        n.joueur.transform.position = declencheur.transform.position;
        Moteur.Attendre(1f);
        // The second wave behaves like the first: four kills keep the gate shut and the fifth
        // opens it.
        GameObject[] seconds = l3.enemyList.ToArray();
        for (int i = 0; i < 4; i++) Tuer(seconds[i]);
        Moteur.Attendre(1f);
        Assert.True(Fermee(l3.bossHerse));
        Tuer(seconds[4]);
        Moteur.Attendre(1f);
        Assert.True(Ouverte(l3.bossHerse));
    }

    [Fact]
    public void J33_le_minotaure_brise_la_geole_puis_s_enfuit()
    {
        Niveau n = Niveau.Construire();
        // Event trigger at z 2. The armour is at (6,1,4), the cell door at (-6,1,9), the minotaur
        // behind it at (-6,1,10) and Gregor's cell at (-6,1,6).
        GameObject declencheur = Niveau.Objet("EventMinotaure", new Vector3(0, 1, 2));
        Niveau.Boite(declencheur, new Vector3(4, 4, 1), true);
        Lev4EventMinotaure ev = declencheur.AddComponent<Lev4EventMinotaure>();

        GameObject a = Niveau.Objet("Armure", new Vector3(6, 1, 4));
        EnemyArmureVideAI armure = ev._armureAI = Ennemi<EnemyArmureVideAI>(a);
        armure.sounds = Sons(1);
        armure.patrolSpeed = 3f;
        armure.wayPointsPatrol.Add(Niveau.Objet("WpArmure", new Vector3(6, 1, 8)));
        // The creeb the armour holds is a child object with a Rigidbody.
        armure.creeb = Niveau.Objet("CreebPorte", a.transform.position, a.transform);
        armure.creeb.AddComponent<Rigidbody>();
        armure.PSeteincelles = Niveau.Objet("Etincelles", Vector3.zero, a.transform);
        armure.magicLight = Inactif("LumiereMagique");
        armure.damageTrigger = Lame(a);
        ev.wpStopMinotaure = Niveau.Objet("WpStop", new Vector3(4, 1, 6));
        ev.directionMinotaure = Niveau.Objet("DirectionMinotaure", new Vector3(-6, 1, 4));

        // Tests read porte.ouvert and the state of the Animator on the door's own object.
        InteractionPorteOuverture porte = Niveau.Objet("PorteCellule", new Vector3(-6, 1, 9)).AddComponent<InteractionPorteOuverture>();
        ev._porteAOuvrir = porte;
        porte.gameObject.AddComponent<Animator>();
        porte.gameObject.AddComponent<AudioSource>();
        porte.porteAanimer = porte.gameObject;

        GameObject m = ev.minotaure = Niveau.Objet("Minotaure", new Vector3(-6, 1, 10));
        // Tagged NPC rather than Enemy.
        MinotaureAI minotaure = Ennemi<MinotaureAI>(m, "NPC");
        minotaure._porteGeole = porte;
        // pointSortieFinal at (-20,1,4) is where the last assert expects the minotaur to end up.
        minotaure.pointSortie = Niveau.Objet("PointSortie", new Vector3(-6, 0, 4));
        minotaure.pointSortieFinal = Niveau.Objet("PointSortieFinal", new Vector3(-20, 1, 4));
        minotaure.corpsGregor = Niveau.Objet("CorpsGregor", new Vector3(-8, 1, 4));

        GameObject g = Niveau.Objet("GeoleGregor", new Vector3(-6, 1, 6));
        Niveau.Boite(g, new Vector3(2, 4, 1), true);
        g.AddComponent<AudioSource>();
        PorteBarreauxGeole geole = g.AddComponent<PorteBarreauxGeole>();
        geole._minotaure = minotaure;
        geole.gregor = Niveau.Objet("Gregor", Vector3.zero);
        geole.gregorKO = Inactif("GregorKO");
        geole.porteBarreaux = Niveau.Objet("Barreaux", Vector3.zero);
        geole.porteBarreauxCasser = Inactif("BarreauxCasses");
        n.Demarrer();

        // EndIdleState leads to ACTIONGRILLE1 or ACTIONGRILLE2, either one accepted, and
        // EndActionGrille returns to IDLEGRILLE.
        Moteur.Evenement(m, "EndIdleState");
        Assert.Contains(minotaure.state, new[] { MinotaureAI.FSMState.ACTIONGRILLE1, MinotaureAI.FSMState.ACTIONGRILLE2 });
        Moteur.Evenement(m, "EndActionGrille");
        Assert.Equal(MinotaureAI.FSMState.IDLEGRILLE, minotaure.state);
        // Touching Gregor's cell and leaving it before the event starts does not change the
        // minotaur's state.
        n.joueur.transform.position = g.transform.position;
        Moteur.Frame();
        n.joueur.transform.position = new Vector3(0, 1, 0);
        Moteur.Frame();
        Assert.Equal(MinotaureAI.FSMState.IDLEGRILLE, minotaure.state);

        // Walking into the event trigger sends the armour towards the minotaur and lights its
        // magic light. The door opens between 4.4 and 5.2 seconds later, playing Ouverture, and
        // the minotaur goes to SORTIE.
        Moteur.Appuyer(KeyCode.Z);
        Moteur.Attendre(0.4f);
        Moteur.Relacher(KeyCode.Z);
        Assert.True(armure.moveToMinotaure);
        Assert.True(armure.magicLight.activeSelf);
        Moteur.Attendre(4.4f);
        Assert.False(porte.ouvert);
        Moteur.Attendre(0.8f);
        Assert.True(porte.ouvert);
        Assert.Equal("Ouverture", porte.GetComponent<Animator>().etat);
        Assert.Equal(MinotaureAI.FSMState.SORTIE, minotaure.state);

        // Three seconds later the cell is broken: Gregor is swapped for his KO object and the bars
        // for the broken bars. The minotaur is in IDLE2, and the armour has stopped at wpStop's x
        // with directionMinotaure as its target.
        Moteur.Attendre(3f);
        Assert.True(geole.eventActive);
        Assert.True(geole.gregorKO.activeSelf);
        Assert.False(geole.gregor.activeSelf);
        Assert.True(geole.porteBarreauxCasser.activeSelf);
        Assert.False(geole.porteBarreaux.activeSelf);
        Assert.Equal(MinotaureAI.FSMState.IDLE2, minotaure.state);
        Assert.False(armure.moveToMinotaure);
        // Precision 0 makes xUnit round both x values to whole numbers before comparing.
        Assert.Equal(ev.wpStopMinotaure.transform.position.x, a.transform.position.x, 0);
        Assert.Same(ev.directionMinotaure, armure.playerTarget);

        // Back at the cell, the minotaur leaves for good: it enters SORTIEFINAL and, 3 seconds
        // later, stands at pointSortieFinal; Unity's Vector3 == allows a tiny tolerance.
        n.joueur.transform.position = g.transform.position;
        Moteur.Attendre(3f);
        Assert.Equal(MinotaureAI.FSMState.SORTIEFINAL, minotaure.state);
        Assert.True(m.transform.position == minotaure.pointSortieFinal.transform.position);
    }

    [Fact]
    public void J33_le_minotaure_tire_le_levier_du_monte_charge()
    {
        // Built without a level: only the minotaur, its two waypoints, the lever and the lift.
        Moteur.Reinitialiser();
        Minotaure2 m = Ennemi<Minotaure2>(Niveau.Objet("Minotaure", new Vector3(0, 0, 0)), "NPC");
        m.chaseSpeed = 6f;
        m.wayPointRegard = Niveau.Objet("WpRegard", new Vector3(0, 0, 6));
        m.wayPointLevier = Niveau.Objet("WpLevier", new Vector3(4, 0, 6));
        m.levier = Niveau.Objet("Levier", new Vector3(5, 0, 8));
        m.levier.AddComponent<Animator>();
        m.monteCharge = Niveau.Objet("MonteCharge", new Vector3(8, 0, 8));
        m.monteCharge.AddComponent<Animator>();
        m.monteChargeAudio = m.monteCharge.AddComponent<AudioSource>();
        m.monteChargeSound = new AudioClip();
        Moteur.Frame();
        // It starts in DEPART and reaches REGARD within 1.5 seconds.
        Assert.Equal(Minotaure2.FSMState.DEPART, m.state);
        Moteur.Attendre(1.5f);
        Assert.Equal(Minotaure2.FSMState.REGARD, m.state);

        // After FinRegard it goes to WpLevier at (4,0,6) and faces the lever at (5,0,8), which is
        // direction (1,0,2) normalized.
        Moteur.Evenement(m.gameObject, "FinRegard");
        Moteur.Attendre(1.5f);
        Assert.Equal(Minotaure2.FSMState.LEVIERACTIVATION, m.state);
        Assert.True(m.transform.forward == new Vector3(1, 0, 2).normalized);
        // The LevierRotation and MonteCharge events set the lever and lift animator states and
        // play monteChargeSound.
        Moteur.Evenement(m.gameObject, "LevierRotation");
        Moteur.Evenement(m.gameObject, "MonteCharge");
        Assert.Equal("LevierRotationFermeture", m.levier.GetComponent<Animator>().etat);
        Assert.Equal("DescenteFinale", m.monteCharge.GetComponent<Animator>().etat);
        Assert.Contains(m.monteChargeSound, AudioSource.sonsJoues);
    }

    /// <summary>
    /// Both Octarions share this setup, with attackRate 100 and a single patrol point just ahead of
    /// the player at (0,1,2).
    /// </summary>
    static OctarionAI Octarion(string nom, Vector3 position, Level5Manager l5)
    {
        GameObject g = Niveau.Objet(nom, position);
        OctarionAI o = Ennemi<OctarionAI>(g);
        o.sounds = Sons(1);
        o.health = 2;
        o.chaseSpeed = 5f;
        o.attackRate = 100f;
        o.damageTriggerDroit = Lame(g);
        o.damageTriggerGauche = Lame(g);
        // This reads l5.wpBossPhase2, so the caller must set it first, as Niveau5 does.
        o.wayPointPhase2 = l5.wpBossPhase2;
        o.wayPointsPatrol.Add(Niveau.Objet("WpDevantJoueur", new Vector3(0, 1, 2)));
        o._level5Manager = l5;
        return o;
    }

    static Level5Manager Niveau5(out Niveau n)
    {
        n = Niveau.Construire();
        Level5Manager l5 = n.gameManagerObjet.AddComponent<Level5Manager>();
        Niveau.Objet("CameraClipping", Vector3.zero);
        l5.cameraBoss = Inactif("CameraBoss");
        l5.dialogueCanvas = Inactif("DialogueCine");
        l5.dialogueCanvasText = Niveau.Texte<TMP_Text>(l5.dialogueCanvas, "Texte");
        // dialogueText is the level's DialoguePanel, distinct from the cutscene text.
        l5.dialogueText = n.canvas.transform.Find("DialoguePanel").GetComponent<TMP_Text>();
        l5.playerCanvas = n.canvas.GetComponent<Canvas>();
        l5.keyIntro1 = "Dialogue_entree";
        l5.keyIntro2 = "Note_texte";
        // The small and large gates start open at x -10 and 10. The exit gate at x 20 starts
        // closed at y 1 and opens at y 4.
        l5._petiteHerse = Herse("PetiteHerse", -10);
        l5._herseLarge = Herse("HerseLarge", 10);
        l5._herseSortie = Herse("HerseSortie", 20, true);
        // Phase triggers are 1 by 1 by 1 boxes at z 1.5 and 3; both carry DeclencheurBossLevel5,
        // tied to the same manager.
        l5.triggerDebutPhase1 = Niveau.Boite(Niveau.Objet("DebutPhase1", new Vector3(0, 1, 1.5f)), Vector3.one, true);
        l5.triggerDebutPhase2 = Niveau.Boite(Niveau.Objet("DebutPhase2", new Vector3(0, 1, 3)), Vector3.one, true);
        foreach (BoxCollider d in new[] { l5.triggerDebutPhase1, l5.triggerDebutPhase2 })
            d.gameObject.AddComponent<DeclencheurBossLevel5>()._level5Manager = l5;
        l5.barriereBoss = Niveau.Objet("BarriereBoss", Vector3.zero);
        l5.brasero1 = Niveau.Objet("Brasero1", Vector3.zero);
        l5.brasero2 = Niveau.Objet("Brasero2", Vector3.zero);
        l5.brasero3 = Niveau.Objet("Brasero3", Vector3.zero);
        l5.brasero4 = Niveau.Objet("Brasero4", Vector3.zero);
        // Set before the Octarion calls that read it; the second Octarion starts here and is
        // inactive.
        l5.wpBossPhase2 = Niveau.Objet("WpBossPhase2", new Vector3(0, 1, 12));
        l5._octarion = Octarion("Octarion", new Vector3(0, 1, 15), l5);
        l5._octarion2 = Octarion("Octarion2", l5.wpBossPhase2.transform.position, l5);
        l5._octarion2.gameObject.SetActive(false);

        // Three inactive armours with start positions at x -8 and z -3, 0, 3 (i * 3 - 3). Each has
        // health 60, a pieces prefab and a link back to the manager.
        EnemyArmureVideAI2[] armures = new EnemyArmureVideAI2[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject g = Niveau.Objet("ArmureVide" + i, Vector3.zero);
            EnemyArmureVideAI2 a = armures[i] = Ennemi<EnemyArmureVideAI2>(g);
            a.startPosition = new Vector3(-8, 1, i * 3 - 3);
            a.sounds = Sons(4);
            a.health = 60;
            a.chaseSpeed = 4f;
            a.attackRate = 100f;
            a.PSeteincelles = Niveau.Objet("Etincelles", Vector3.zero, g.transform);
            a.magicLight = Niveau.Objet("LumiereMagique", Vector3.zero, g.transform);
            a.damageTrigger = Lame(g);
            a.armureMorceauxPrefab = Moteur.Prefab("ArmureMorceaux");
            a._level5Manager = l5;
            g.SetActive(false);
        }
        l5._armureVide1 = armures[0];
        l5._armureVide2 = armures[1];
        l5._armureVide3 = armures[2];

        // Trap box centred at (-3.5,1,0), 3 wide and 10 deep, lying between the armours' start
        // line at x -8 and the player.
        GameObject piege = Niveau.Objet("PiegeArmures", new Vector3(-3.5f, 1, 0));
        Niveau.Boite(piege, new Vector3(3, 2, 10), true);
        piege.AddComponent<PiegeDamageTrigger>();
        n.Demarrer();
        return l5;
    }

    [Fact]
    public void J34_octarion_tombe_apres_les_trois_armures()
    {
        Level5Manager l5 = Niveau5(out Niveau n);
        // Entering phase 1 starts the intro: canvas off, boss camera on, the first line shown,
        // Intro1 playing on the Octarion and the player frozen.
        Entrer(n, l5.triggerDebutPhase1.transform);
        Moteur.Attendre(0.2f);
        Assert.False(l5.playerCanvas.enabled);
        Assert.True(l5.cameraBoss.activeSelf);
        Assert.Equal(Texte("Dialogue_entree"), l5.dialogueCanvasText.text);
        Assert.Equal("Intro1", l5._octarion.GetComponent<Animator>().etat);
        Assert.True(n.fpsController.immobiliser);
        // After 8 seconds the small gate is down and the armours are out and chasing, with none
        // destroyed yet. By 12 seconds the view is back and the Octarion patrols.
        Moteur.Attendre(8f);
        Assert.True(Fermee(l5._petiteHerse));
        Assert.True(l5._armureVide1.gameObject.activeSelf);
        Assert.Equal(EnemyArmureVideAI2.FSMState.CHASE, l5._armureVide3.state);
        Assert.Equal(0, l5.armureDetruite);
        Moteur.Attendre(4f);
        Assert.True(l5.playerCanvas.enabled);
        Assert.False(l5.cameraBoss.activeSelf);
        Assert.Equal(OctarionAI.FSMOctarionState.PATROL, l5._octarion.octarionState);
        // Six seconds later all three armours are destroyed without any player attack. Pieces have
        // spawned, the barrier is down, the small gate up, and the second Octarion is active and
        // targets the player's stats.
        Moteur.Attendre(6f);
        Assert.False(l5._octarion.gameObject.activeSelf);
        Assert.Equal(3, l5.armureDetruite);
        Assert.False(l5._armureVide2.gameObject.activeSelf);
        Assert.True(GameObject.Find("ArmureMorceaux(Clone)"));
        Assert.False(l5.barriereBoss.activeSelf);
        Assert.True(Ouverte(l5._petiteHerse));
        Assert.True(l5._octarion2.gameObject.activeSelf);
        Assert.Same(n.playerStats, l5._octarion2._playerTarget);

        // The phase 2 trigger turns the player light off, starts INTRO2 and shows the second line
        // in the level's dialogue panel. After 6 seconds brasero4 is out, the large gate is down
        // and the chase is on.
        Entrer(n, l5.triggerDebutPhase2.transform);
        Assert.False(n.joueur.transform.Find("PlayerPointLight").gameObject.activeSelf);
        Assert.Equal(OctarionAI.FSMOctarionState.INTRO2, l5._octarion2.octarionState);
        Assert.Equal(Texte("Note_texte"), l5.dialogueText.text);
        Moteur.Attendre(6f);
        Assert.False(l5.brasero4.activeSelf);
        Assert.True(Fermee(l5._herseLarge));
        Assert.Equal(OctarionAI.FSMOctarionState.CHASE, l5._octarion2.octarionState);

        Moteur.Attendre(3f);
        // Two hits on its 2 health kill the second Octarion: Death state, exit and large gates up,
        // player light back on and Phase2EnCours false.
        Moteur.Evenement(n.playerArms.gameObject, "MakeDamage");
        Moteur.Evenement(n.playerArms.gameObject, "MakeDamage");
        Moteur.Attendre(1f);
        Assert.Equal("Death", l5._octarion2.GetComponent<Animator>().etat);
        Assert.True(Ouverte(l5._herseSortie));
        Assert.True(Ouverte(l5._herseLarge));
        Assert.True(n.joueur.transform.Find("PlayerPointLight").gameObject.activeSelf);
        Assert.False(l5.Phase2EnCours);
    }

    [Fact]
    public void J34_la_mort_du_joueur_remet_chaque_phase_a_reprendre()
    {
        Level5Manager l5 = Niveau5(out Niveau n);
        Entrer(n, l5.triggerDebutPhase1.transform);
        Moteur.Attendre(8.5f);
        // Three trap hits destroy the first armour, so armureDetruite is 1 before the player dies.
        for (int i = 0; i < 3; i++) l5._armureVide1.TakePiegeDamage();
        Assert.Equal(1, l5.armureDetruite);
        n.gameManager.portailAmeActif = true;
        Mourir(n);
        // Four seconds after the death, armour 2 is hidden and the small gate is up. The phase 1
        // trigger collider stays off until resurrection turns it back on.
        Moteur.Attendre(4f);
        Assert.False(l5._armureVide2.gameObject.activeSelf);
        Assert.True(Ouverte(l5._petiteHerse));
        Assert.False(l5.triggerDebutPhase1.enabled);
        Ressusciter(n);
        Moteur.Frame();
        Assert.True(l5.triggerDebutPhase1.enabled);

        // Re-entry leaves the destroyed first armour hidden and brings the second back within 0.5
        // of its start. The count then goes on from 1 to 3 rather than starting over.
        Entrer(n, l5.triggerDebutPhase1.transform);
        Assert.False(l5.triggerDebutPhase1.enabled);
        Assert.False(l5._armureVide1.gameObject.activeSelf);
        Assert.True(l5._armureVide2.gameObject.activeSelf);
        Assert.InRange(Vector3.Distance(l5._armureVide2.startPosition, l5._armureVide2.transform.position), 0f, 0.5f);
        Moteur.Attendre(4f);
        Assert.Equal(3, l5.armureDetruite);
        Assert.True(l5._octarion2.gameObject.activeSelf);

        // A death in phase 2 reverts it: large gate up, brasero1 lit, player light on, and the
        // Octarion back at wpBossPhase2 in IDLE. Re-entry closes the gate and restarts the chase
        // within a second.
        Entrer(n, l5.triggerDebutPhase2.transform);
        Moteur.Attendre(8f);
        n.gameManager.portailAmeActif = true;
        Mourir(n);
        Moteur.Attendre(1f);
        Assert.True(Ouverte(l5._herseLarge));
        Assert.True(l5.brasero1.activeSelf);
        Assert.True(n.joueur.transform.Find("PlayerPointLight").gameObject.activeSelf);
        Assert.Equal(OctarionAI.FSMOctarionState.IDLE, l5._octarion2.octarionState);
        Assert.Equal(l5.wpBossPhase2.transform.position, l5._octarion2.transform.position);
        Ressusciter(n);
        Moteur.Frame();
        Assert.True(l5.triggerDebutPhase2.enabled);

        Entrer(n, l5.triggerDebutPhase2.transform);
        Moteur.Attendre(1f);
        Assert.True(Fermee(l5._herseLarge));
        Assert.False(l5.brasero1.activeSelf);
        Assert.Equal(OctarionAI.FSMOctarionState.CHASE, l5._octarion2.octarionState);
    }

    /// <summary>
    /// Golem with health 10 and two hand blades that start disabled; in J35 it dies through its
    /// gem.
    /// </summary>
    static EnemyStoneGolem Golem(string nom, Vector3 position)
    {
        GameObject g = Niveau.Objet(nom, position);
        EnemyStoneGolem golem = Ennemi<EnemyStoneGolem>(g);
        golem.sounds = Sons(4);
        golem.deathSound = new AudioClip();
        golem.health = 10;
        golem.chaseSpeed = 4f;
        golem.patrolSpeed = 2f;
        golem.attackRate = 0.5f;
        golem.damageTriggerDroit = Lame(g);
        golem.damageTriggerGauche = Lame(g);
        golem.damageTriggerDroit.enabled = golem.damageTriggerGauche.enabled = false;
        golem.golemMorceauxPrefab = Moteur.Prefab("GolemMorceaux");
        golem.impactPS = Niveau.Objet("Impact", position, g.transform);
        return golem;
    }

    static Level6Manager Niveau6(out Niveau n)
    {
        n = Niveau.Construire();
        Level6Manager l6 = n.gameManagerObjet.AddComponent<Level6Manager>();
        l6._herse1 = Herse("Herse1", -10);
        l6._herse2 = Herse("Herse2", 10);
        l6.golemSpawnPoint = Niveau.Objet("GolemSpawn", new Vector3(0, 1, 12));
        EnemyStoneGolem golem = l6._stoneGolem = Golem("GolemPierre", l6.golemSpawnPoint.transform.position);

        // The gem is a non-trigger box child tagged DestructiveObject at local (0,0.8,0.6), with
        // objectHealth 2. The golem, the manager and the gem script all hold references to each
        // other.
        GameObject gemme = Niveau.Objet("Gemme", Vector3.zero, golem.transform, "DestructiveObject");
        gemme.transform.localPosition = new Vector3(0, 0.8f, 0.6f);
        Niveau.Boite(gemme, Vector3.one, false);
        gemme.AddComponent<AudioSource>();
        DamageGemmeGolem d = golem._gemme = l6._gemmeGolem = gemme.AddComponent<DamageGemmeGolem>();
        d.objectHealth = 2;
        d.spark = Niveau.Objet("Etincelles", Vector3.zero, gemme.transform);
        d.spark.SetActive(false);
        d._golemScript = golem;

        // Boss trigger at z 2. The asserts expect entering it to close the manager's two gates,
        // which start open at x -10 and 10.
        GameObject t = l6.triggerBoss = Niveau.Objet("TriggerBoss", new Vector3(0, 1, 2));
        Niveau.Boite(t, new Vector3(4, 4, 1), true);
        BossLevel6Trigger bt = t.AddComponent<BossLevel6Trigger>();
        bt._level6Manager = l6;
        bt._herse1 = l6._herse1;
        bt._herse2 = l6._herse2;
        n.Demarrer();
        return l6;
    }

    /// <summary>
    /// ActiveBC and DesactiveBC bracket one frame, during which the weapon can touch the gem.
    /// </summary>
    static void Frapper(Niveau n)
    {
        Moteur.Evenement(n.playerArms.gameObject, "ActiveBC");
        Moteur.Frame();
        Moteur.Evenement(n.playerArms.gameObject, "DesactiveBC");
    }

    [Fact]
    public void J35_le_golem_s_eveille_et_tombe_quand_sa_gemme_se_brise()
    {
        // The seeded save gives the player weapon index 1 for the swings below.
        using (new Sauvegarde(d => { d.SL_armePosseder = true; d.SL_indexArmePosseder = 1; }))
        {
            Level6Manager l6 = Niveau6(out Niveau n);
            EnemyStoneGolem golem = l6._stoneGolem;
            DamageGemmeGolem gemme = l6._gemmeGolem;
            // Walking into the trigger hides it and freezes the player. Within a second the golem
            // is in EVEIL with both gates down, and about 7.4 seconds in it fights in
            // ATTACKSIMPLE.
            Moteur.Appuyer(KeyCode.Z);
            Moteur.Attendre(0.4f);
            Moteur.Relacher(KeyCode.Z);
            Assert.False(l6.triggerBoss.activeSelf);
            Assert.True(n.fpsController.immobiliser);
            Moteur.Attendre(1f);
            Assert.Equal(EnemyStoneGolem.FSMGolemState.EVEIL, golem.golemState);
            Assert.Equal("Eveil", golem.GetComponent<Animator>().etat);
            Assert.True(Fermee(l6._herse1) && Fermee(l6._herse2));
            Moteur.Attendre(3.4f);
            Assert.True(l6.eventEnCours);
            Moteur.Attendre(3f);
            Assert.Equal(EnemyStoneGolem.FSMGolemState.ATTACKSIMPLE, golem.golemState);
            // One simple attack lands and leaves the player at 2 health.
            Moteur.Evenement(golem.gameObject, "ActiveDamageSimpleTrigger");
            Moteur.Frame();
            Moteur.Evenement(golem.gameObject, "ApplyDamage");
            Assert.Equal(2, n.playerStats.healthPoint);

            // A hit during the vulnerable window takes the gem from 2 to 1 and shows the spark;
            // after FinDattack, a hit changes nothing.
            Moteur.Evenement(golem.gameObject, "ActiveGemmeVulnerable");
            Frapper(n);
            Assert.Equal(1, gemme.objectHealth);
            Assert.True(gemme.spark.activeSelf);
            // Seeding Random before FinDattack fixes the choice that follows. The asserts expect
            // GUARDE, then ATTACKSIMPLE 0.2 seconds later.
            Random.InitState(1);
            Moteur.Evenement(golem.gameObject, "FinDattack");
            Frapper(n);
            Assert.Equal(1, gemme.objectHealth);
            Moteur.Attendre(0.4f);
            Assert.Equal(EnemyStoneGolem.FSMGolemState.GUARDE, golem.golemState);
            Moteur.Attendre(0.2f);
            Assert.Equal(EnemyStoneGolem.FSMGolemState.ATTACKSIMPLE, golem.golemState);

            // The second vulnerable hit brings the gem to 0. On the next frame the golem is gone,
            // pieces have spawned and the death sound has played. 1.1 seconds on, the gem script
            // is destroyed, its spark object still exists, both gates are up and the event is
            // over.
            Moteur.Evenement(golem.gameObject, "ActiveGemmeVulnerable");
            Frapper(n);
            Assert.Equal(0, gemme.objectHealth);
            Moteur.Frame();
            Assert.False(golem.gameObject.activeSelf);
            Assert.True(GameObject.Find("GolemMorceaux(Clone)"));
            Assert.Contains(golem.deathSound, AudioSource.sonsJoues);
            Moteur.Attendre(1.1f);
            Assert.False(gemme);
            Assert.True(gemme.spark);
            Assert.True(Ouverte(l6._herse1) && Ouverte(l6._herse2));
            Assert.False(l6.eventEnCours);
        }
    }

    [Fact]
    public void J35_la_mort_du_joueur_rendort_les_golems()
    {
        Level6Manager l6 = Niveau6(out Niveau n);
        // A second golem at x 10 with its own wake trigger, and a spawn point at its starting
        // spot.
        EnemyStoneGolem garde = Golem("GolemGarde", new Vector3(10, 1, 12));
        GameObject t = Niveau.Objet("TriggerGolemGarde", new Vector3(10, 1, 2));
        Niveau.Boite(t, new Vector3(4, 4, 1), true);
        TriggerActivateGolem reveil = t.AddComponent<TriggerActivateGolem>();
        reveil._golemAactiver = garde;
        reveil.golemSpawnPoint = Niveau.Objet("GardeSpawn", garde.transform.position);
        reveil._gameManager = n.gameManager;
        Moteur.Frame();

        // The guard wakes and its trigger collider turns off. 9 seconds after the player reaches
        // the boss trigger, both golems are attacking.
        n.joueur.transform.position = t.transform.position;
        Moteur.Frame();
        Assert.Equal(EnemyStoneGolem.FSMGolemState.EVEIL, garde.golemState);
        Assert.False(reveil.bc.enabled);
        n.joueur.transform.position = l6.triggerBoss.transform.position;
        Moteur.Attendre(9f);
        Assert.True(l6.eventEnCours);
        Assert.Equal(EnemyStoneGolem.FSMGolemState.ATTACKSIMPLE, garde.golemState);
        Assert.Equal(EnemyStoneGolem.FSMGolemState.ATTACKSIMPLE, l6._stoneGolem.golemState);

        // Death sends both golems back to their spawn points in IDLE and opens the gates. The boss
        // trigger returns 2.5 seconds later, together with the guard trigger's collider.
        n.gameManager.portailAmeActif = true;
        Mourir(n);
        Moteur.Attendre(1f);
        Assert.Equal(l6.golemSpawnPoint.transform.position, l6._stoneGolem.transform.position);
        Assert.Equal(EnemyStoneGolem.FSMGolemState.IDLE, l6._stoneGolem.golemState);
        Assert.Equal(reveil.golemSpawnPoint.transform.position, garde.transform.position);
        Assert.Equal(EnemyStoneGolem.FSMGolemState.IDLE, garde.golemState);
        Assert.True(Ouverte(l6._herse1) && Ouverte(l6._herse2));
        Assert.False(l6.triggerBoss.activeSelf);
        Moteur.Attendre(2.5f);
        Assert.True(l6.triggerBoss.activeSelf);
        Assert.True(reveil.bc.enabled);

        // After resurrection, entering the guard trigger wakes its golem again.
        n.gameManager.panelDeath.transform.GetChild(0).GetChild(1).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        n.joueur.transform.position = t.transform.position;
        Moteur.Frame();
        Assert.Equal(EnemyStoneGolem.FSMGolemState.EVEIL, garde.golemState);
    }

    [Fact]
    public void J35_la_salle_de_feu_s_allume_et_s_eteint()
    {
        Moteur.Reinitialiser();
        // Built without a level: a solid player box and a 10 by 4 by 10 trigger room at z 10.
        GameObject joueur = Niveau.Objet("Joueur", Vector3.zero, null, "Player");
        Niveau.Boite(joueur, Vector3.one, false);
        GameObject salle = Niveau.Objet("SalleFeu", new Vector3(0, 0, 10));
        Niveau.Boite(salle, new Vector3(10, 4, 10), true);
        TriggerPiegeLev6SalleFeu feu = salle.AddComponent<TriggerPiegeLev6SalleFeu>();
        GameObject boule = Moteur.Prefab("BouleDeFeu");
        boule.AddComponent<Rigidbody>();
        GameObject[] piliers = new GameObject[6], anneaux = new GameObject[4];
        for (int i = 0; i < 6; i++) piliers[i] = Inactif("PillierFeu" + i);
        // Four rings at x 0, 2, 4, 6, turned 0, 90, 180 and 270 degrees, each firing the
        // BouleDeFeu prefab. They all start inactive, like the six pillars.
        for (int i = 0; i < 4; i++)
        {
            anneaux[i] = Niveau.Objet("AnneauFeu" + i, new Vector3(i * 2, 1, 14));
            anneaux[i].transform.rotation = Quaternion.Euler(0, 90 * i, 0);
            anneaux[i].AddComponent<RingFireInvokRepeating>().fireBallPrefab = boule;
            anneaux[i].SetActive(false);
        }
        feu.pillierFeu1 = piliers[0]; feu.pillierFeu2 = piliers[1]; feu.pillierFeu3 = piliers[2];
        feu.pillierFeu4 = piliers[3]; feu.pillierFeu5 = piliers[4]; feu.pillierFeu6 = piliers[5];
        feu.ringFireBall1 = anneaux[0]; feu.ringFireBall2 = anneaux[1];
        feu.ringFireBall3 = anneaux[2]; feu.ringFireBall4 = anneaux[3];
        Moteur.Frame();

        // Standing in the room lights every pillar and ring. After 2 seconds the fireball clone
        // that is found flies along ring 0's forward.
        joueur.transform.position = salle.transform.position;
        Moteur.Frame();
        Assert.All(piliers, p => Assert.True(p.activeSelf));
        Assert.All(anneaux, a => Assert.True(a.activeSelf));
        Moteur.Attendre(2f);
        GameObject tir = GameObject.Find("BouleDeFeu(Clone)");
        Assert.True(tir);
        Assert.True(tir.GetComponent<Rigidbody>().velocity.normalized == anneaux[0].transform.forward);

        // Leaving the room turns every pillar and ring off again.
        joueur.transform.position = Vector3.zero;
        Moteur.Frame();
        Assert.All(piliers, p => Assert.False(p.activeSelf));
        Assert.All(anneaux, a => Assert.False(a.activeSelf));
    }
}
