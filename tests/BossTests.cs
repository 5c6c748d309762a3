/*
 * Scenario tests for the Level7 to Level10 managers and their bosses. Each test builds a level
 * with Niveau.Construire and wires the manager and enemy fields by hand, since no scene does it
 * here. Then it starts the level with Demarrer and drives time with Moteur.Frame and
 * Moteur.Attendre. The animation events that animators would fire are sent by name through
 * Moteur.Evenement, in the order the state machines expect, between the waits. Text checks rely on
 * the two constants being what the tests expect for the keys Dialogue_entree and Note_texte, and
 * on "Squelette" for Enemy_squelette.
 */
using System.IO;
using UnityEngine;
using UnityEngine.AI;
using TMPro;
using Xunit;

public class BossTests
{
    const string Entree = "Le donjon s'ouvre devant vous. Avancez avec prudence.";
    const string Note = "Ne vous fiez pas aux murs : certains cachent un passage.";

    /// <summary>
    /// Tags the object Enemy and adds a capsule, audio source, NavMeshAgent and Animator before the
    /// script, so they are already there when the script wakes. An attackRate of 100 holds attacks
    /// back; the first test drops it to 0 when it wants a slash and then restores it.
    /// </summary>
    static T Ennemi<T>(GameObject g) where T : EnemyClasse
    {
        g.tag = "Enemy";
        g.AddComponent<CapsuleCollider>();
        g.AddComponent<AudioSource>();
        g.AddComponent<NavMeshAgent>();
        g.AddComponent<Animator>();
        T e = g.AddComponent<T>();
        e.attackRate = 100f;
        return e;
    }

    /// <summary>
    /// Yselda with teleports held back by teleportTimeRate 100, two sound clips, both effect
    /// prefabs and an inactive slashEmpty child that the slash event switches on.
    /// </summary>
    static YseldaAI Yselda(Vector3 position)
    {
        YseldaAI y = Ennemi<YseldaAI>(Niveau.Objet("Yselda", position));
        y.teleportTimeRate = 100f;
        y.sounds = new[] { new AudioClip(), new AudioClip() };
        y.PSteleportPrefab = Moteur.Prefab("PSteleport");
        y.iceAreaPrefab = Moteur.Prefab("IceArea");
        y.slashEmpty = Eteint("SlashEmpty", y.transform);
        return y;
    }

    /// <summary>
    /// A mover that goes from its position to 3 units above it at speed 30. The 3-unit trip
    /// therefore takes 0.1 s, well inside the 0.3 s waits the tests use before checking ouvert.
    /// </summary>
    static InteractionDeplacer Herse(string nom, Vector3 position)
    {
        GameObject g = Niveau.Objet(nom, position);
        g.AddComponent<AudioSource>();
        InteractionDeplacer h = g.AddComponent<InteractionDeplacer>();
        h.pointDeDepart = position;
        h.pointDarriver = position + Vector3.up * 3;
        h.vitesseDeDeplacement = 30f;
        return h;
    }

    /// <summary>
    /// Created at the parent's position (the origin when there is none), under that parent, then
    /// switched off. It stands for objects that the scripts turn on later and whose activeSelf the
    /// tests check.
    /// </summary>
    static GameObject Eteint(string nom, Transform parent = null)
    {
        GameObject g = Niveau.Objet(nom, parent == null ? Vector3.zero : parent.position, parent);
        g.SetActive(false);
        return g;
    }

    /// <summary>The player faces the enemy from 2 units and slashes (PlayerArms' animation event).</summary>
    static void Coup(Niveau n, Component cible)
    {
        // The frame runs between the move and the event, so one update sees the player in place
        // before MakeDamage is sent.
        n.joueur.transform.position = cible.transform.position + new Vector3(0, -0.8f, -2);
        Moteur.Frame();
        Moteur.Evenement(n.playerArms.gameObject, "MakeDamage");
    }

    /// <summary>
    /// GameObject.Find only returns active scene objects, so this throws a NullReferenceException
    /// if the panel has been switched off.
    /// </summary>
    static string Dialogue() { return GameObject.Find("DialoguePanel").GetComponent<TMP_Text>().text; }

    [Fact]
    public void J36_le_boss_du_niveau_7_libere_ses_golems_reprend_apres_la_mort_et_tombe()
    {
        Niveau n = Niveau.Construire();
        // The two keys choose the texts asserted below: Entree when the fight starts and Note when
        // Yselda dies.
        Level7Manager m = Niveau.Objet("Level7Manager", Vector3.zero).AddComponent<Level7Manager>();
        m.keyDebut = "Dialogue_entree";
        m.keyFin = "Note_texte";
        m.herseBoss1 = Herse("HerseBoss1", new Vector3(-5, 0, 20));
        m.herseBoss2 = Herse("HerseBoss2", new Vector3(5, 0, 20));
        DeclencheurBossLevel7 d = NiveauxTests.Declencheur<DeclencheurBossLevel7>(new Vector3(0, 1, 15));
        d._level7Manager = m;
        m.triggerBoss = d.gameObject;
        // The place Yselda is asserted to return to after the player dies.
        m.wpResetEvent = Niveau.Objet("WpResetEvent", new Vector3(0, 1, 40));
        // The golem spawner starts off, and entering the trigger is checked to switch it on.
        m.bossGolemSpawnerListe.Add(Eteint("SpawnerGolemBoss"));
        HommeGolemAI golem = Ennemi<HommeGolemAI>(Niveau.Objet("HommeGolemD", new Vector3(20, 1, 30)));
        m.hommeGolemSpotD.Add(golem.gameObject);

        YseldaAI y = m._yseldaAI = Yselda(new Vector3(0, 1, 30));
        y._level7Manager = m;
        // Two hits make the fight. The first, landed during her slash, sends her into TPGOLEM; the
        // second deactivates her.
        y.health = 2;
        y.curentCountGolem = 1;
        // All four boss waypoints share one object, so wherever randomTPwaypoint sends her she
        // lands on (0, 1, 32), which is asserted after the teleport events.
        y.wpBoss1 = y.wpBoss2 = y.wpBoss3 = y.wpBoss4 = Niveau.Objet("WpBoss", new Vector3(0, 1, 32));
        y.wpGolem0 = Niveau.Objet("WpGolem0", new Vector3(10, 1, 30));
        y._herse1Wp0 = Herse("Herse1Wp0", new Vector3(15, 0, 25));
        y._herse2Wp0 = Herse("Herse2Wp0", new Vector3(15, 0, 35));
        n.Demarrer();

        NiveauxTests.Entrer(n, d.transform);
        Assert.False(m.triggerBoss.activeSelf);
        Assert.True(m.bossGolemSpawnerListe[0].activeSelf);
        Assert.Equal(Entree, Dialogue());
        // The first entry waits just over 5 s before the gates are checked open. After the
        // player's death and re-entry, 0.3 s is enough.
        Moteur.Attendre(5.1f);
        Assert.True(m.herseBoss1.ouvert && m.herseBoss2.ouvert);
        Assert.Equal(YseldaAI.FSMYseldaState.TP, y.yseldaState);
        // The three teleport events are sent in animation order. The following frame lets the
        // state machine leave TP for IDLE.
        foreach (string e in new[] { "randomTPwaypoint", "InstanciateEffect", "FinDeTeleportation" }) Moteur.Evenement(y.gameObject, e);
        Moteur.Frame();
        Assert.Equal(YseldaAI.FSMYseldaState.IDLE, y.yseldaState);
        Assert.Equal(new Vector3(0, 1, 32), y.transform.position);

        // With attackRate at 0 and the player 2 units in front, the next frame starts a slash.
        y.attackRate = 0f;
        n.joueur.transform.position = y.transform.position + new Vector3(0, -0.8f, -2);
        Moteur.Frame();
        Assert.Equal(YseldaAI.FSMYseldaState.SLASH, y.yseldaState);
        Moteur.Evenement(y.gameObject, "ActiveSlashEmpty");
        Assert.True(y.slashEmpty.activeSelf);
        // The player's hit while slashEmpty is on switches it off and moves Yselda to TPGOLEM. The
        // high attackRate is put back before the next frame, so no new slash starts.
        Moteur.Evenement(n.playerArms.gameObject, "MakeDamage");
        Assert.False(y.slashEmpty.activeSelf);
        y.attackRate = 100f;
        Assert.Equal(YseldaAI.FSMYseldaState.TPGOLEM, y.yseldaState);
        // After MoveNextWayPoint and 0.3 s she stands on wpGolem0, both golem movers are open, and
        // the golem chases at a speed between 1.5 and 2.5.
        Moteur.Evenement(y.gameObject, "MoveNextWayPoint");
        Moteur.Attendre(0.3f);
        Assert.Equal(y.wpGolem0.transform.position, y.transform.position);
        Assert.True(y._herse1Wp0.ouvert && y._herse2Wp0.ouvert);
        Assert.Equal(HommeGolemAI.FSMHommeGolemState.CHASE, golem.hommeGolemState);
        Assert.InRange(golem.chaseSpeed, 1.5f, 2.5f);
        Moteur.Attendre(3f);
        Assert.Equal(YseldaAI.FSMYseldaState.TP, y.yseldaState);

        // portailAmeActif is set before the player dies. Three TakeDamage calls kill the player:
        // the other tests see health 2 after one hit.
        n.gameManager.portailAmeActif = true;
        for (int i = 0; i < 3; i++) n.playerStats.TakeDamage();
        Moteur.Attendre(1.5f);
        // The death resets the fight: Yselda goes back to INTRO at wpResetEvent, the golem goes to
        // IDLE, the trigger is re-armed and the gate is closed.
        Assert.Equal(YseldaAI.FSMYseldaState.INTRO, y.yseldaState);
        Assert.Equal(m.wpResetEvent.transform.position, y.transform.position);
        Assert.Equal(HommeGolemAI.FSMHommeGolemState.IDLE, golem.hommeGolemState);
        Assert.True(m.triggerBoss.activeSelf);
        Assert.False(m.herseBoss1.ouvert);

        // On the second entry the fight resumes at once: within 0.3 s Yselda is IDLE, the golem
        // chases and the gate is open again.
        NiveauxTests.Ressusciter(n);
        NiveauxTests.Entrer(n, d.transform);
        Moteur.Attendre(0.3f);
        Assert.Equal(YseldaAI.FSMYseldaState.IDLE, y.yseldaState);
        Assert.Equal(HommeGolemAI.FSMHommeGolemState.CHASE, golem.hommeGolemState);
        Assert.True(m.herseBoss1.ouvert);

        // The second hit brings her health from 1 to 0. She is deactivated at once and shows Note.
        // After 0.3 s she is destroyed, and the overloaded == then reports her equal to null.
        Coup(n, y);
        Assert.False(y.gameObject.activeSelf);
        Assert.Equal(Note, Dialogue());
        Moteur.Attendre(0.3f);
        Assert.True(y == null);
        Assert.False(m.herseBoss1.ouvert || m.herseBoss2.ouvert);
    }

    [Fact]
    public void J36_le_gaz_du_niveau_7_bis_blesse_jusqu_a_la_quatrieme_vanne()
    {
        Niveau n = Niveau.Construire();
        Level7BisManager m = n.gameManagerObjet.AddComponent<Level7BisManager>();
        // With a 30 s timer, the counter after 10.1 s shows 30 − 10.1 = 19.9 as "19".
        m.missionTimer = 30f;
        m.panelMission = Eteint("PanelMission", n.canvas.transform);
        TMP_Text compteur = Niveau.Texte<TMP_Text>(m.panelMission, "Compteur");
        m.textMission = Niveau.Texte<TMP_Text>(m.panelMission, "TexteMission");
        m.imageSuccesMission = Niveau.Objet("ImageSucces", Vector3.zero, m.panelMission.transform);
        m.imageEchecMission = Niveau.Objet("ImageEchec", Vector3.zero, m.panelMission.transform);
        m.gazParticules = Niveau.Objet("GazParticules", Vector3.zero);
        m.keyMissionObjectif = "Note_texte";
        m.keyMissionSucces = "Dialogue_entree";
        GameObject declencheur = Niveau.Objet("TriggerStartEvent", new Vector3(0, 1, 0));
        // A 4 by 4 by 4 trigger box at the level's start; the start script is checked to run as
        // soon as the level starts.
        Niveau.Boite(declencheur, new Vector3(4, 4, 4), true);
        declencheur.AddComponent<TriggerStartEventLevel7Bis>();
        InteractionValveGaz[] vannes = new InteractionValveGaz[4];
        for (int i = 0; i < 4; i++)
        {
            // Four valves 10 units apart on z = 20. Each plays through one audio source used for
            // both fields, and has an aeration child that the tests check goes off.
            InteractionValveGaz v = vannes[i] = Niveau.Interactif<InteractionValveGaz>("Vanne" + i, new Vector3(10 * i, 1, 20), "", "");
            v.audioComp = v.audioGaz = v.gameObject.AddComponent<AudioSource>();
            v.gazAeration = Niveau.Objet("Aeration", v.transform.position, v.transform);
            v.rotationZ = true;
            v._level7BisManager = m;
        }
        n.Demarrer();

        Assert.True(m.panelMission.activeSelf && RenderSettings.fog);
        Assert.Equal(Note, m.textMission.text);
        // GetComponent skips destroyed components, so false here means the start script has
        // removed itself.
        Assert.False(declencheur.GetComponent<TriggerStartEventLevel7Bis>());
        Moteur.Attendre(10.1f);
        // Ten seconds in the gas leave the player at 2 health, and the fog is thick.
        Assert.Equal(2, n.playerStats.healthPoint);
        Assert.Equal("19", compteur.text);
        Assert.True(RenderSettings.fogDensity > 0f);

        // Turning all four valves and waiting 3.1 s completes the mission. The valves have turned,
        // the last aeration is off, the success image shows, and gas and fog are gone. The mission
        // text switches to the success key and the counter is blanked.
        foreach (InteractionValveGaz v in vannes) v.Interaction();
        Moteur.Attendre(3.1f);
        Assert.NotEqual(Quaternion.identity, vannes[0].transform.rotation);
        Assert.False(vannes[3].gazAeration.activeSelf);
        Assert.True(m.missionReussi && m.imageSuccesMission.activeSelf);
        Assert.False(m.gazParticules.activeSelf || RenderSettings.fog);
        Assert.Equal(Entree, m.textMission.text);
        Assert.Equal("", compteur.text);
        // Ten more seconds cost no health once the gas is off.
        Moteur.Attendre(10f);
        Assert.Equal(2, n.playerStats.healthPoint);
    }

    [Fact]
    public void J37_l_intro_du_niveau_8_ouvre_le_sol_et_les_spectres_sont_liberes_a_leur_tombeau()
    {
        Niveau n = Niveau.Construire();
        GameObject zone = Niveau.Objet("IntroLevel8", new Vector3(0, 1, 3));
        // A 4 by 4 by 1 trigger in front of the player; the intro switches this box off when it
        // starts, which ends the walking loop below.
        BoxCollider bc = Niveau.Boite(zone, new Vector3(4, 4, 1), true);
        Level8IntroManager intro = zone.AddComponent<Level8IntroManager>();
        intro.dialKey1 = "Dialogue_entree";
        intro._yseldaAI = Yselda(new Vector3(0, 1, 10));
        intro.solADetruire = Niveau.Objet("Sol", new Vector3(0, -1, 3));
        intro.solADisolve = Eteint("SolDissolve");
        // The dissolving floor gets a solid box whose collider is checked on, then off one second
        // later.
        Niveau.Boite(intro.solADisolve, new Vector3(4, 0.2f, 4), false);

        Level8BisManager bis = n.gameManagerObjet.AddComponent<Level8BisManager>();
        bis.panelMission = Eteint("PanelMission", n.canvas.transform);
        TMP_Text compteur = Niveau.Texte<TMP_Text>(bis.panelMission, "Compteur");
        bis.textMission = Niveau.Texte<TMP_Text>(bis.panelMission, "TexteMission");
        bis.imageSuccesMission = Niveau.Objet("ImageSucces", Vector3.zero, bis.panelMission.transform);
        bis.imageEchecMission = Niveau.Objet("ImageEchec", Vector3.zero, bis.panelMission.transform);
        bis.keyMissionSucces = "Note_texte";
        string[] couleurs = { "Rouge", "Vert", "Jaune", "Bleu" };
        TriggerSpectreCouleur[] tombeaux = new TriggerSpectreCouleur[4];
        SpectreAI[] spectres = new SpectreAI[4];
        for (int i = 0; i < 4; i++)
        {
            GameObject t = Niveau.Objet("Tombeau" + couleurs[i], new Vector3(30 + 10 * i, 1, 30));
            Niveau.Boite(t, new Vector3(2, 2, 2), true);
            TriggerSpectreCouleur tc = tombeaux[i] = t.AddComponent<TriggerSpectreCouleur>();
            // The color flag is set by reflection on the field named after the color. Spectre i
            // therefore matches tomb i, and the two only differ in position.
            typeof(TriggerSpectreCouleur).GetField("tombeau" + couleurs[i]).SetValue(tc, true);
            tc.isLevel8Bis = true;
            tc._level8BisManager = bis;
            tc.lanterneCouleur = Niveau.Objet("LanterneCouleur", t.transform.position, t.transform);
            tc.lanterneNormal = Eteint("LanterneNormale", t.transform);
            tc.FX_soulColor = Eteint("FX_soulColor", t.transform);

            // Each spectre stands 20 units from its tomb (z 50 against z 30), so nothing overlaps
            // until the test moves it.
            SpectreAI s = spectres[i] = Ennemi<SpectreAI>(Niveau.Objet("Spectre" + couleurs[i], new Vector3(30 + 10 * i, 1, 50)));
            typeof(SpectreAI).GetField("spectre" + couleurs[i]).SetValue(s, true);
            s.gameObject.AddComponent<ParticleSystem>();
            s.damageTrigger = Niveau.Boite(Niveau.Objet("DamageTrigger", s.transform.position, s.transform), Vector3.one, true);
            s.wayPointsPatrol.Add(Niveau.Objet("WpSpectre", s.transform.position));
        }
        n.Demarrer();

        // Z is held from here on. Frames of 0.1 s run until the intro's box goes off, meaning the
        // player has walked into it.
        Moteur.Appuyer(KeyCode.Z);
        while (bc.enabled) Moteur.Frame(0.1f);
        // While the intro runs, the player does not move for a whole second although Z is still
        // held.
        Vector3 arret = n.joueur.transform.position;
        Moteur.Attendre(1f);
        Assert.Equal(arret, n.joueur.transform.position);
        Assert.Equal(Entree, Dialogue());
        // After 9.1 s more Yselda is in INVOK and the player is free. One more second with Z held
        // carries the player forward from where they stopped.
        Moteur.Attendre(9.1f);
        Assert.Equal(YseldaAI.FSMYseldaState.INVOK, intro._yseldaAI.yseldaState);
        Assert.False(n.fpsController.immobiliser);
        Moteur.Attendre(1f);
        Moteur.Relacher(KeyCode.Z);
        Assert.True(n.joueur.transform.position.z > arret.z);
        // The solid floor is gone and the dissolving floor is shown. Its collider is still on,
        // then goes off a second later; 3 s after that Yselda is destroyed.
        Assert.False(intro.solADetruire.activeSelf);
        Assert.True(intro.solADisolve.activeSelf);
        Assert.True(intro.solADisolve.GetComponent<BoxCollider>().enabled);
        Moteur.Attendre(1f);
        Assert.False(intro.solADisolve.GetComponent<BoxCollider>().enabled);
        Moteur.Attendre(3f);
        Assert.True(intro._yseldaAI == null);

        // The red spectre placed in the green tomb survives, the green lantern stays lit and the
        // counter stays at "0".
        spectres[0].transform.position = tombeaux[1].transform.position;
        Moteur.Frame();
        Assert.True(spectres[0]);
        Assert.True(tombeaux[1].lanterneCouleur.activeSelf);
        Assert.Equal("0", compteur.text);
        for (int i = 0; i < 4; i++)
        {
            // Each spectre dropped in the tomb of its own color is destroyed within one frame. The
            // tomb swaps its colored lantern for the normal one and shows the soul effect.
            spectres[i].transform.position = tombeaux[i].transform.position;
            Moteur.Frame();
            Assert.True(spectres[i] == null);
            Assert.False(tombeaux[i].lanterneCouleur.activeSelf);
            Assert.True(tombeaux[i].lanterneNormal.activeSelf && tombeaux[i].FX_soulColor.activeSelf);
        }
        // One more frame lets the manager count all four spectres and close the mission with
        // success, the Note text and a blank counter.
        Moteur.Frame();
        Assert.Equal(4, bis.SpetreSauver);
        Assert.True(bis.missionTerminer && bis.imageSuccesMission.activeSelf);
        Assert.Equal(Note, bis.textMission.text);
        Assert.Equal("", compteur.text);
    }

    [Fact]
    public void J38_apres_la_cinematique_brogan_se_reveille_et_sa_mort_ouvre_la_sortie()
    {
        // The save gives the player weapon index 1 before the level is built and is undone when
        // the block ends.
        using (new Sauvegarde(d => { d.SL_armePosseder = true; d.SL_indexArmePosseder = 1; }))
        {
            Niveau n = Niveau.Construire();
            Level9Manager m = Niveau.Objet("Level9Manager", Vector3.zero).AddComponent<Level9Manager>();
            m.herseSortie = Herse("HerseSortie", new Vector3(0, 0, 40));
            m.elitePrefab = Moteur.Prefab("EliteAdd");
            m.eliteSpawnPoint = Niveau.Objet("EliteSpawnPoint", new Vector3(-10, 1, 10));

            BroganAI b = m._broganAI = Ennemi<BroganAI>(Niveau.Objet("Brogan", new Vector3(0, 1, 6)));
            // Brogan starts disabled. Two seconds after the cutscene ends he is asserted to be in
            // one of the attack states.
            b.enabled = false;
            b._level9Manager = m;
            b.patrolSpeed = 3f;
            b.animSpeed = 1f;
            b.sounds = new[] { new AudioClip(), new AudioClip(), new AudioClip(), new AudioClip() };
            b.dialogueText = GameObject.Find("DialoguePanel").GetComponent<TMP_Text>();
            b.keyTalkImpact = "Enemy_squelette";
            b.keyTalkDeath = "Note_texte";
            b.cristalWaypoint = Niveau.Objet("CristalWaypoint", new Vector3(3, 1, 2));
            b.cristalObject = Niveau.Objet("Cristal", new Vector3(5, 1, 2));
            b.broganSpawnPoint = Niveau.Objet("BroganSpawnPoint", b.transform.position);
            // Only the right fist, whose event the test fires, gets the larger 4 by 2 by 4 box;
            // the other two are 1 unit wide. All three start disabled, and the events switch them
            // on and off.
            b.damageTriggerDroit = Niveau.Boite(Niveau.Objet("PoingDroit", b.transform.position, b.transform), new Vector3(4, 2, 4), true);
            b.damageTriggerGauche = Niveau.Boite(Niveau.Objet("PoingGauche", b.transform.position, b.transform), Vector3.one, true);
            b.damageTriggerPied = Niveau.Boite(Niveau.Objet("Pied", b.transform.position, b.transform), Vector3.one, true);
            foreach (BoxCollider t in new[] { b.damageTriggerDroit, b.damageTriggerGauche, b.damageTriggerPied })
            {
                t.enabled = false;
                t.gameObject.AddComponent<EnemyTriggerDamage>();
            }
            b.magicEyes = Eteint("MagicEyes", b.transform);
            b.lightningPS = Eteint("LightningPS", b.transform);
            b.visiereBaisser = Niveau.Objet("VisiereBaissee", b.transform.position, b.transform);
            b.visiereLever = Eteint("VisiereLevee", b.transform);
            // The gem starts as an inactive child of Brogan with 1 health and a spark child. The
            // ActiveGemme event reveals it.
            GameObject gemme = Eteint("Gemme", b.transform);
            gemme.tag = "DestructiveObject";
            Niveau.Boite(gemme, new Vector3(0.5f, 0.5f, 0.5f), false);
            gemme.AddComponent<AudioSource>();
            b._gemme = gemme.AddComponent<DamageGemmeBrogan>();
            b._gemme._broganScript = b;
            b._gemme.objectHealth = 1;
            b._gemme.spark = Eteint("Spark", gemme.transform);

            PantheraAI p = Ennemi<PantheraAI>(Niveau.Objet("Panthera", new Vector3(3, 1, 10)));
            p._level9Manager = m;
            p.pantheraStartPoint = Niveau.Objet("PantheraStart", p.transform.position);
            p.pantheraStopPoint = Niveau.Objet("PantheraStop", new Vector3(3, 1, 12));
            p.broganEyes = b.magicEyes;
            p.dialogueText = b.dialogueText;
            // Seven lines, of which only the first and last have keys. The first is shown when the
            // cutscene starts, and the last (Squelette) when Panthera walks back.
            p.keyTalk = new[] { "Dialogue_entree", "", "", "", "", "", "Enemy_squelette" };
            n.Demarrer();

            Assert.True(n.fpsController.immobiliser);
            Assert.Equal(Entree, Dialogue());
            Moteur.Attendre(1f);
            // One second into the cutscene Panthera talks. The eyes, children of the active
            // Brogan, show as soon as BroganEyeOn is sent.
            Assert.Equal(PantheraAI.FSMState.TALK, p.state);
            Moteur.Evenement(p.gameObject, "BroganEyeOn");
            Assert.True(b.magicEyes.activeInHierarchy);
            // After 59.1 s more, Panthera walks back, the last line shows and Brogan stands on his
            // spawn point. Two seconds later Panthera is gone, the text is cleared and the player
            // can move.
            Moteur.Attendre(59.1f);
            Assert.Equal(PantheraAI.FSMState.WALKBACK, p.state);
            Assert.Equal("Squelette", Dialogue());
            Assert.Equal(b.broganSpawnPoint.transform.position, b.transform.position);
            Moteur.Attendre(2f);
            Assert.False(p.gameObject.activeSelf);
            Assert.Equal("", Dialogue());
            Assert.False(n.fpsController.immobiliser);

            Moteur.Attendre(2f);
            Assert.True(b.broganState >= BroganAI.FSMBroganState.ATTACKPOINGDROIT && b.broganState <= BroganAI.FSMBroganState.ATTACKPIED);
            // The right fist is on for one frame while the player is within its box, which costs
            // one health.
            Moteur.Evenement(b.gameObject, "ActiveDamageTriggerDroit");
            Moteur.Frame();
            Moteur.Evenement(b.gameObject, "DesactiveDamageTrigger");
            Assert.Equal(2, n.playerStats.healthPoint);
            // Each attack ends with FinDattack. Up to ten are sent until Brogan heads for the gem,
            // by which time one elite has been cloned at its spawn point.
            for (int i = 0; i < 10 && b.broganState != BroganAI.FSMBroganState.ALLERGEMME; i++) Moteur.Evenement(b.gameObject, "FinDattack");
            Assert.Equal(BroganAI.FSMBroganState.ALLERGEMME, b.broganState);
            // A cloned object is named after its prefab with "(Clone)" appended.
            Assert.Equal(m.eliteSpawnPoint.transform.position, GameObject.Find("EliteAdd(Clone)").transform.position);

            Moteur.Attendre(4f);
            Assert.Equal(BroganAI.FSMBroganState.SORTIRGEMME, b.broganState);
            Moteur.Evenement(b.gameObject, "ReleveVisiere");
            Moteur.Evenement(b.gameObject, "ActiveGemme");
            Assert.False(b.magicEyes.activeSelf);
            // The player stands 1 unit in front of the revealed gem. A swing before
            // ActivateLightningPS leaves the gem at 1 health; the same swing after it breaks the
            // gem.
            n.joueur.transform.position = gemme.transform.position - new Vector3(0, 0.8f, 1);
            Moteur.Evenement(n.playerArms.gameObject, "ActiveBC");
            Moteur.Frame();
            Assert.Equal(1, b._gemme.objectHealth);
            Moteur.Evenement(b.gameObject, "ActivateLightningPS");
            Moteur.Evenement(n.playerArms.gameObject, "ActiveBC");
            // Within 1.5 s of the breaking swing, Brogan dies: death text, Death animation, exit
            // open and his capsule switched off.
            Moteur.Attendre(1.5f);
            Assert.Equal(0, b._gemme.objectHealth);
            Assert.Equal(Note, Dialogue());
            Assert.Equal("Death", b.anim.etat);
            Assert.True(m.herseSortie.ouvert);
            Assert.False(b.GetComponent<CapsuleCollider>().enabled);
            // The spark is kept in a local because the gem is checked destroyed after the last
            // wait, while the spark is checked still alive.
            GameObject spark = b._gemme.spark;
            Moteur.Attendre(1f);
            Assert.True(gemme == null && spark);
        }
    }

    [Fact]
    public void J39_les_epreuves_du_niveau_10_et_la_mort_de_panthera_sauvent_et_chargent_la_scene_21()
    {
        using (new Sauvegarde())
        {
            // A fixed seed makes the random choices of the level the same on every run.
            Random.InitState(3);
            Niveau n = Niveau.Construire();
            // Only named, never assigned: the later checks on m.cameraClipping expect this object
            // to be found by its name.
            Niveau.Objet("CameraClipping", Vector3.zero);
            Level10Manager m = n.gameManagerObjet.AddComponent<Level10Manager>();
            m.porteEntreeSalle1 = Herse("PorteEntreeSalle1", new Vector3(0, 0, 8));
            m.porteSortieSalle1 = Herse("PorteSortieSalle1", new Vector3(0, 0, 30));
            m.porteBoss = Herse("PorteBoss", new Vector3(0, 0, 40));
            m.dialogueText = GameObject.Find("DialoguePanel").GetComponent<TMP_Text>();
            m.dialKeySalle1 = "Dialogue_entree";
            m.dialKeySalleBoss = "Note_texte";
            m.dialKeyPhase2 = "Enemy_squelette";
            m.dialKeyDeath3 = "Dialogue_entree";
            m.playerCanvas = n.canvas.GetComponent<Canvas>();
            m.dialogueCanvas = Niveau.Objet("DialogueCanvas", Vector3.zero);
            m.dialogueCanvasText = Niveau.Texte<TMP_Text>(m.dialogueCanvas, "Texte");
            m.cameraCin = Niveau.Objet("CameraCin", new Vector3(0, 3, 60));
            // The fields are set by reflection by name: the first four objects start active, and
            // the next four start switched off.
            foreach (string nom in new[] { "magicShield", "particuleAttractor", "PSsyphon", "faille" })
                typeof(Level10Manager).GetField(nom).SetValue(m, Niveau.Objet(nom, Vector3.zero));
            foreach (string nom in new[] { "FX_shieldDown", "ps_deathParticules", "ps_explosionsParticules", "imageFade" })
                typeof(Level10Manager).GetField(nom).SetValue(m, Eteint(nom));
            m._yseldaAI1 = Yselda(new Vector3(0, 1, 20));
            // The three warrior spawners are switched off until the first room starts; the four
            // mage spawners below stay on from the start.
            m.guerrier1 = Vague<EnemyAI>("Guerrier0", new Vector3(-5, 1, 20), s => s.isWarLevel10 = true);
            m.guerrier2 = Vague<EnemyAI>("Guerrier1", new Vector3(0, 1, 25), s => s.isWarLevel10 = true);
            m.guerrier3 = Vague<EnemyAI>("Guerrier2", new Vector3(5, 1, 20), s => s.isWarLevel10 = true);
            foreach (GameObject g in new[] { m.guerrier1, m.guerrier2, m.guerrier3 }) g.SetActive(false);
            for (int i = 0; i < 4; i++) Vague<EnemyFemalMage>("MageFaille" + i, new Vector3(10 * i - 15, 1, 50), s => s.isMageFaille = true);

            PantheraFailleAI p = m._pantheraFaille = Ennemi<PantheraFailleAI>(Niveau.Objet("PantheraFaille", new Vector3(0, 1, 55)));
            p._level10Manager = m;
            p.isAlive = true;
            p.health = 11;
            p.sounds = new[] { new AudioClip() };
            p.PSsyphon = m.PSsyphon;
            p.cameraCin = m.cameraCin;
            p.dialogueText = m.dialogueText;
            p.fireballOriginGauche = Niveau.Objet("OrigineGauche", new Vector3(-1, 2, 55));
            p.fireBallPrefab = Moteur.Prefab("FireballPanthera");
            // The Rigidbody lets the test read the velocity that the fireball event gives the
            // clone.
            p.fireBallPrefab.AddComponent<Rigidbody>();
            p.originMegaBall = Eteint("OrigineMegaBall", p.transform);
            p.megaBallPrefab = Moteur.Prefab("MegaBall");
            GameObject boule = Moteur.Prefab("Fireball");
            boule.AddComponent<Rigidbody>();
            // All four summoners share one fireball prefab; after the mega ball, the clone found
            // by name is checked to fly at 12 along +z.
            p.fireBallArray = new InvokFireball[4];
            for (int i = 0; i < 4; i++)
            {
                p.fireBallArray[i] = Niveau.Objet("InvokFireball", new Vector3(10 * i - 15, 3, 70)).AddComponent<InvokFireball>();
                p.fireBallArray[i].fireball = boule;
            }
            DeclencheurSalleLevel10 salle1 = NiveauxTests.Declencheur<DeclencheurSalleLevel10>(new Vector3(0, 1, 10));
            DeclencheurSalleLevel10 salleBoss = NiveauxTests.Declencheur<DeclencheurSalleLevel10>(new Vector3(0, 1, 42));
            salle1._level10Manager = salleBoss._level10Manager = m;
            // Only the first room's trigger sets salle; the boss room trigger keeps the field's
            // default.
            salle1.salle = 1;
            n.Demarrer();

            // Entering room 1 shows Entree. After 10.1 s the entrance is open while the exit is
            // still untagged; 4 s later Yselda is gone.
            NiveauxTests.Entrer(n, salle1.transform);
            Assert.Equal(Entree, Dialogue());
            Moteur.Attendre(10.1f);
            Assert.True(m.porteEntreeSalle1.ouvert);
            Assert.Equal("Untagged", m.porteSortieSalle1.tag);
            Moteur.Attendre(4f);
            Assert.False(m._yseldaAI1.gameObject.activeSelf);
            // Each warrior clone has 1 health, so one slash each empties countGuerrier. Both room
            // doors are then tagged Interactif.
            for (int i = 0; i < 3; i++) Coup(n, GameObject.Find("Guerrier" + i + "(Clone)").transform);
            Moteur.Attendre(0.2f);
            Assert.Equal(0, m.countGuerrier);
            Assert.Equal("Interactif", m.porteEntreeSalle1.tag);
            Assert.Equal("Interactif", m.porteSortieSalle1.tag);

            // The boss room cutscene freezes the player, hides the player canvas and clipping
            // camera, and shows the cinematic camera and the dialogue canvas. After 10.1 s play
            // resumes with Panthera throwing fireballs.
            NiveauxTests.Entrer(n, salleBoss.transform);
            Assert.True(n.fpsController.immobiliser);
            Assert.False(m.playerCanvas.enabled);
            Assert.True(m.cameraCin.activeSelf && m.dialogueCanvas.activeSelf);
            Assert.False(m.cameraClipping.activeSelf);
            Assert.Equal(Note, m.dialogueCanvasText.text);
            Moteur.Attendre(10.1f);
            Assert.True(m.playerCanvas.enabled && m.cameraClipping.activeSelf);
            Assert.False(m.PSsyphon.activeSelf);
            Assert.Equal(PantheraFailleAI.FSMState.FIREBALL, p.state);
            Moteur.Evenement(p.gameObject, "InstanciatePowerBallGauche");
            // The left fireball flies toward lower z, back toward the rooms the player came from.
            Assert.True(GameObject.Find("FireballPanthera(Clone)").GetComponent<Rigidbody>().velocity.z < 0f);

            // Killing all four mages drops the shield, starts phase 2 and shows the phase 2 line.
            for (int i = 0; i < 4; i++) Coup(n, GameObject.Find("MageFaille" + i + "(Clone)").transform);
            Moteur.Attendre(0.2f);
            Assert.False(m.magicShield.activeSelf || m.particuleAttractor.activeSelf);
            Assert.True(m.FX_shieldDown.activeSelf && p.phase2);
            Assert.Equal("Squelette", Dialogue());

            // The next hit on Panthera starts phase 3 with a mega ball, which is gone 1.1 s later.
            Coup(n, p);
            Assert.Equal(PantheraFailleAI.FSMState.MEGABALL, p.state);
            Assert.True(p.phase3);
            Assert.NotNull(GameObject.Find("MegaBall(Clone)"));
            Moteur.Attendre(1.1f);
            Assert.Null(GameObject.Find("MegaBall(Clone)"));
            Assert.Equal(Vector3.forward * 12f, GameObject.Find("Fireball(Clone)").GetComponent<Rigidbody>().velocity);

            while (p.health > 0) Coup(n, p);
            Assert.Equal(PantheraFailleAI.FSMState.DEATH, p.state);
            Assert.True(m.dialogueCanvas.activeSelf && m.PSsyphon.activeSelf);
            // After 23.1 s of death scene the last line shows, Panthera is destroyed, and the fade
            // and explosion effects are on.
            Moteur.Attendre(23.1f);
            Assert.Equal(Entree, m.dialogueCanvasText.text);
            Assert.True(p == null);
            Assert.True(m.imageFade.activeSelf && m.ps_explosionsParticules.activeSelf);
            // A fresh PlayerData is overwritten from the JSON at Sauvegarde.Chemin to read what
            // the level saved: bestiary entry 13 unlocked.
            PlayerData sauve = Moteur.Prefab("Sauve").AddComponent<PlayerData>();
            JsonUtility.FromJsonOverwrite(File.ReadAllText(Sauvegarde.Chemin), sauve);
            Assert.True(sauve.SL_bestiaireUnlock[13]);
            // No scene is loaded yet at this point; 2 s later scene "21" is.
            Assert.Null(Moteur.sceneChargee);
            Moteur.Attendre(2f);
            Assert.Equal("21", Moteur.sceneChargee);
        }
    }

    /// <summary>A spawner of one level 10 enemy that dies at the first slash.</summary>
    static GameObject Vague<T>(string nom, Vector3 position, System.Action<EnemySpawner> drapeau) where T : EnemyClasse
    {
        GameObject prefab = Moteur.Prefab(nom);
        T e = Ennemi<T>(prefab);
        // One health makes a single slash kill each clone.
        e.health = 1;
        // Set by reflection because T varies. Both enemy types used here must declare public
        // fields with these names, or GetField gives null and SetValue throws.
        typeof(T).GetField("playerDetected").SetValue(e, true);
        typeof(T).GetField("sounds").SetValue(e, new[] { new AudioClip(), new AudioClip(), new AudioClip() });
        // Only EnemyAI gets a damage trigger, built as a child of the prefab.
        if (e is EnemyAI g) g.damageTrigger = Niveau.Boite(Niveau.Objet("DamageTrigger", Vector3.zero, prefab.transform), Vector3.one, true);
        GameObject spawner = Niveau.Objet("Spawner" + nom, position);
        EnemySpawner s = spawner.AddComponent<EnemySpawner>();
        s.enemyPrefab = prefab;
        s.isStatic = true;
        s.isLevel10 = true;
        // A 1000 s delay is far longer than any test waits, so the tests only ever find one clone
        // per spawner by name.
        s.spawnDelay = 1000f;
        // The callback sets the level 10 flag of the spawner, isWarLevel10 or isMageFaille.
        drapeau(s);
        return spawner;
    }
}
