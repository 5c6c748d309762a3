/*
 * xUnit tests that check enemy behaviour end to end. Each test builds a Niveau and places enemies
 * or spawners in it before calling Demarrer. It then advances Moteur frame by frame or fires
 * animation events by name, and asserts FSM states, health values and player health. Ennemi
 * assembles every enemy from the same components and fills fields by reflection. Jusqua polls a
 * condition, Etat reads whichever state enum the concrete enemy type declares, and Frapper and
 * Assaut script the player's slash and one enemy attack. Tests that use the sword wrap their body
 * in an Arme(...) block so the owned weapon index holds for the whole test.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using TMPro;
using Xunit;

public class EnnemisTests
{
    /// <summary>
    /// Gives a disposable Sauvegarde whose delegate marks a weapon as owned with the given index.
    /// Callers open it in a using block, so it spans the whole test body.
    /// </summary>
    static Sauvegarde Arme(int index)
    {
        return new Sauvegarde(d => { d.SL_armePosseder = true; d.SL_indexArmePosseder = index; });
    }

    /// <summary>
    /// SetParent with worldPositionStays false means the localPosition set next is an offset from
    /// the parent. For example, "Arme" at (0, 1, 1.5) sits one unit up and 1.5 ahead of the enemy.
    /// </summary>
    static GameObject Enfant(string nom, Vector3 local, Transform parent)
    {
        GameObject g = new GameObject(nom);
        g.transform.SetParent(parent, false);
        g.transform.localPosition = local;
        return g;
    }

    /// <summary>
    /// GetField only finds public fields, and a missing field is skipped silently. This lets Ennemi
    /// apply one list of fields to every enemy type, whether or not that type declares a given
    /// field.
    /// </summary>
    static void Champ(object o, string nom, object valeur)
    {
        FieldInfo f = o.GetType().GetField(nom);
        if (f != null) f.SetValue(o, valeur);
    }

    /// <summary>The enemy as its prefab holds it, or placed in the scene when a position is given.</summary>
    static EnemyClasse Ennemi(Type type, Vector3? position = null, float angle = 0f)
    {
        // With no position, the object comes from Moteur.Prefab and serves as a spawner template.
        // Otherwise a plain object is built. Both paths receive the same components below.
        GameObject p = position == null ? Moteur.Prefab(type.Name) : new GameObject(type.Name);
        p.tag = "Enemy";
        p.AddComponent<CapsuleCollider>().center = new Vector3(0, 1, 0);
        p.AddComponent<NavMeshAgent>();
        p.AddComponent<Animator>();
        p.AddComponent<AudioSource>();
        p.AddComponent<ParticleSystem>();
        // The melee hitbox is a 1×1×3 box trigger centred 1.5 ahead. It starts disabled, and
        // Assaut fires "ActiveDamageTrigger" before each strike.
        GameObject arme = Enfant("Arme", new Vector3(0, 1, 1.5f), p.transform);
        arme.AddComponent<EnemyTriggerDamage>();
        BoxCollider trigger = Niveau.Boite(arme, new Vector3(1, 1, 3), true);
        trigger.enabled = false;
        // The fireball template carries a box, a Rigidbody and a PowerBallMageDamage that points
        // at an impact prefab. It is handed to the enemy below as fireBallPrefab, so mage types
        // have a projectile.
        GameObject boule = Moteur.Prefab("FireBall");
        Niveau.Boite(boule, new Vector3(0.3f, 0.3f, 0.3f), false);
        boule.AddComponent<Rigidbody>();
        boule.AddComponent<PowerBallMageDamage>().fireBallImpact = Moteur.Prefab("FireBallImpact");

        // The cast throws if the type does not derive from EnemyClasse. The fields are set only
        // after the collider, agent, animator, audio and particle components exist.
        EnemyClasse ia = (EnemyClasse)p.AddComponent(type);
        ia.keyName = "Enemy_squelette";
        // Starting health of 2 is why the patrol theory expects 1 after the first assault and a
        // death after the second.
        ia.health = 2;
        ia.patrolSpeed = 2f;
        ia.chaseSpeed = 4f;
        ia.attackRate = 1f;
        ia.fieldOfViewAngle = 90f;
        Champ(ia, "viewDistance", 8f);
        // Six clips are supplied because the tests look up sounds[3], so at least four entries
        // must exist.
        Champ(ia, "sounds", new[] { new AudioClip(), new AudioClip(), new AudioClip(), new AudioClip(), new AudioClip(), new AudioClip() });
        // The same collider is used for both the plain and the right-hand damage trigger.
        Champ(ia, "damageTrigger", trigger);
        Champ(ia, "damageTriggerDroit", trigger);
        Champ(ia, "fireballOrigin", Enfant("Main", new Vector3(0, 1.5f, 0.6f), p.transform));
        Champ(ia, "fireBallPrefab", boule);
        Champ(ia, "ringFire", Enfant("RingFire", Vector3.zero, p.transform));
        Champ(ia, "SpectreFXdeathPrefab", Moteur.Prefab("SpectreFXdeath"));
        Champ(ia, "PSeteincelles", Enfant("Etincelles", Vector3.zero, p.transform));
        Champ(ia, "magicLight", Enfant("MagicLight", Vector3.zero, p.transform));
        // A prefab has no position, so it stays at the origin.
        p.transform.position = position ?? Vector3.zero;
        p.transform.rotation = Quaternion.Euler(0, angle, 0);
        return ia;
    }

    /// <summary>
    /// The template is built without a position, so it comes from Moteur.Prefab. isCreeb is true
    /// only when the type is CreebsAI.
    /// </summary>
    static EnemySpawner Spawner(Type type, Vector3 position, float angle = 0f)
    {
        GameObject g = Niveau.Objet("Spawner" + type.Name, position);
        g.transform.rotation = Quaternion.Euler(0, angle, 0);
        EnemySpawner s = g.AddComponent<EnemySpawner>();
        s.enemyPrefab = Ennemi(type).gameObject;
        s.isCreeb = type == typeof(CreebsAI);
        return s;
    }

    /// <summary>The state the enemy's own FSM runs, whatever its enum.</summary>
    static string Etat(EnemyClasse e)
    {
        // Only public fields declared on the concrete type itself are scanned, so an inherited
        // field is skipped. The first enum field found is returned, for example eliteState on
        // EliteAI. The base state field is the fallback when no such field exists. If a type
        // declares several enum fields, GetFields does not guarantee which comes first.
        foreach (FieldInfo f in e.GetType().GetFields())
            if (f.FieldType.IsEnum && f.DeclaringType == e.GetType()) return f.GetValue(e).ToString();
        return e.state.ToString();
    }

    static void Jusqua(Func<bool> condition, float secondes = 20f)
    {
        // Each pass calls Moteur.Frame(0.05f) and adds 0.05 to t. The default 20 s therefore
        // allows at most 400 steps, and the loop stops early once the condition holds. The closing
        // assertion re-evaluates the condition, so a timeout shows up as a failed test.
        for (float t = 0; t < secondes && !condition(); t += 0.05f) Moteur.Frame(0.05f);
        Assert.True(condition());
    }

    static float Distance(EnemyClasse e, Niveau n)
    {
        return Vector3.Distance(e.transform.position, n.joueur.transform.position);
    }

    /// <summary>The player walks up to the enemy in view, then slashes: right click and the MakeDamage event.</summary>
    static void Frapper(Niveau n)
    {
        // Holding Z until the raycaster reports an enemy in front within 3 units stops the walk at
        // striking range. Releasing it afterwards makes the click below happen while standing
        // still.
        Moteur.Appuyer(KeyCode.Z);
        Jusqua(() => n.raycasting.enemyEnFace && n.raycasting.enemyDistance <= 3f);
        Moteur.Relacher(KeyCode.Z);
        Moteur.Cliquer(1);
        Moteur.Frame();
        Assert.Equal("ArmSlash2", n.joueur.GetComponentInChildren<Animator>().etat);
        // The hit itself is delivered by firing "MakeDamage" on the arms object by hand, after the
        // right click has put the arm animator into "ArmSlash2".
        Moteur.Evenement(n.playerArms.gameObject, "MakeDamage");
    }

    /// <summary>
    /// One attack of the enemy through its animation events, with the player's slash during the swing;
    /// a killing slash cuts the swing short.
    /// </summary>
    static void Assaut(Niveau n, EnemyClasse e)
    {
        // The StartsWith check also accepts ATTACK variants such as ATTACKCOMBO. The trigger and
        // fireball events are both fired, so one helper serves melee enemies and mages alike.
        Jusqua(() => Etat(e).StartsWith("ATTACK"));
        // The GameObject is captured first because the slash may destroy the enemy.
        GameObject g = e.gameObject;
        Moteur.Evenement(g, "ActiveDamageTrigger");
        Moteur.Evenement(g, "LaunchFireball");
        Moteur.Attendre(1f, 0.05f);
        Frapper(n);
        Moteur.Frame();
        // Unity's overloaded equality makes a destroyed enemy compare equal to null. A killed
        // enemy or one in DEATH skips the rest of the swing, so no damage is applied to the
        // player.
        if (e == null || Etat(e) == "DEATH") return;
        // A surviving enemy completes the swing: damage is applied, the attack ends, and the chase
        // resumes.
        Moteur.Evenement(g, "ApplyDamage");
        Moteur.Evenement(g, "FinDattack");
        Moteur.Evenement(g, "LancerLaChasse");
    }

    /// <summary>
    /// Each row gives the enemy type, the greatest distance allowed when its attack starts (10 for
    /// the mages, 2.1 for the creeb) and whether a new enemy spawns after the death.
    /// </summary>
    [Theory]
    [InlineData(typeof(EnemyAI), 2.5f, true)]
    [InlineData(typeof(CreebsAI), 2.1f, true)]
    [InlineData(typeof(SpectreAI), 2.5f, true)]
    [InlineData(typeof(EliteAI), 2.5f, true)]
    [InlineData(typeof(EnemyFemalMage), 10f, true)]
    [InlineData(typeof(EnemyMageAI), 10f, false)]
    public void J30_l_ennemi_patrouille_voit_le_joueur_le_chasse_le_blesse_et_meurt(Type type, float portee, bool reapparait)
    {
        using (Arme(2))
        {
            Niveau n = Niveau.Construire().Demarrer();
            // The spawner sits at z 14 with waypoints at 18 and 6. The 3 s spawnDelay is handed to
            // the spawner here.
            EnemySpawner spawner = Spawner(type, new Vector3(0, 0, 14));
            spawner.wayPointsSpawnerArray = new[] { Niveau.Objet("WP1", new Vector3(0, 0, 18)), Niveau.Objet("WP2", new Vector3(0, 0, 6)) };
            spawner.spawnDelay = 3f;
            Moteur.Frame();
            // Unity appends "(Clone)" to instantiated objects, so the spawned enemy is found by
            // that name.
            EnemyClasse e = GameObject.Find(type.Name + "(Clone)").GetComponent<EnemyClasse>();

            Jusqua(() => Vector3.Distance(e.transform.position, spawner.wayPointsSpawnerArray[0].transform.position) < 0.5f);
            Assert.Equal("PATROL", Etat(e));
            Jusqua(() => Etat(e) != "PATROL");
            // The enemy must leave PATROL at a distance between 5 and 8. The upper bound matches
            // the viewDistance of 8 set in Ennemi.
            Assert.InRange(Distance(e, n), 5f, 8f);
            Jusqua(() => Etat(e).StartsWith("ATTACK"));
            Assert.True(Distance(e, n) < portee);

            // After one assault the player is at 2 health and the enemy at 1. The second assault
            // either destroys the enemy or leaves its collider disabled.
            Assaut(n, e);
            Assert.Equal(2, n.playerStats.healthPoint);
            Assert.Equal(1, e.health);
            Assaut(n, e);
            Assert.True(e == null || !e.GetComponent<CapsuleCollider>().enabled);

            if (reapparait)
            {
                // After 10.5 s a clone must again exist. It must be a different object from the
                // dead one, and it must carry both spawner waypoints.
                Moteur.Attendre(10.5f);
                EnemyClasse suivant = GameObject.Find(type.Name + "(Clone)").GetComponent<EnemyClasse>();
                Assert.True(suivant != e);
                Assert.Equal(2, suivant.wayPointsPatrol.Count);
            }
        }
    }

    [Fact]
    public void J30_seule_l_arme_2_blesse_le_spectre()
    {
        using (Arme(1))
        {
            Niveau n = Niveau.Construire();
            // The spectre sits 2.2 ahead, turned 180° to face back toward the origin. Its waypoint
            // list holds only itself, and the test runs with weapon 1 owned.
            SpectreAI s = (SpectreAI)Ennemi(typeof(SpectreAI), new Vector3(0, 0, 2.2f), 180);
            s.wayPointsPatrol.Add(s.gameObject);
            s.dialKey = "Interaction_manque_objet";
            n.Demarrer();
            Moteur.Frame();

            Frapper(n);
            // A slash with weapon 1 leaves health at 2. Instead the dialogue panel shows the text
            // for the dialKey set above.
            Assert.Equal(2, s.health);
            Assert.Equal("Il vous manque un objet.", GameObject.Find("DialoguePanel").GetComponent<TMP_Text>().text);
        }
    }

    [Fact]
    public void J30_l_elite_a_l_entrainement_appelle_ses_renforts_et_pare_en_garde()
    {
        using (Arme(2))
        {
            Niveau n = Niveau.Construire();
            // Both elites start in TRAINING, at z 7 and z 16. They must detect the player after a
            // single frame, and the farther one must switch to CHASE and advance below z 15.
            EliteAI a = (EliteAI)Ennemi(typeof(EliteAI), new Vector3(0, 0, 7), 180);
            EliteAI b = (EliteAI)Ennemi(typeof(EliteAI), new Vector3(0, 0, 16));
            a.eliteState = b.eliteState = EliteAI.FSMEliteState.TRAINING;
            a.attackRate = b.attackRate = 30f;
            n.Demarrer();
            Moteur.Frame();

            Assert.True(a.playerDetected);
            Assert.True(b.playerDetected);
            Assert.Equal(EliteAI.FSMEliteState.CHASE, b.eliteState);
            Jusqua(() => b.transform.position.z < 15f);

            // Once the near elite is ENGARDE, a slash leaves its health at 2, and sounds[3] must
            // be among the clips played.
            Jusqua(() => a.eliteState == EliteAI.FSMEliteState.ENGARDE);
            Frapper(n);
            Assert.Equal(2, a.health);
            Assert.Contains(a.sounds[3], AudioSource.sonsJoues);
        }
    }

    [Fact]
    public void J30_les_mages_vus_de_loin_approchent_et_l_elite_revenue_en_ronde_se_laisse_toucher()
    {
        Niveau n = Niveau.Construire();
        // Each mage stands 12 units out on x, turned to face the origin, with viewDistance raised
        // to 15. Both must come within 10 units in 2 s.
        EnemyMageAI mage = (EnemyMageAI)Ennemi(typeof(EnemyMageAI), new Vector3(12, 0, 0), 270);
        mage.viewDistance = 15f;
        mage.wayPointsPatrol.Add(mage.gameObject);
        EnemyFemalMage mage2 = (EnemyFemalMage)Ennemi(typeof(EnemyFemalMage), new Vector3(-12, 0, 0), 90);
        mage2.viewDistance = 15f;
        mage2.wayPointsPatrol.Add(mage2.gameObject);
        EliteAI elite = (EliteAI)Ennemi(typeof(EliteAI), new Vector3(0, 0, 6), 180);
        elite.wayPointsPatrol.Add(elite.gameObject);
        // The elite set to basePatrolState must report vulnerable false.
        elite.basePatrolState = true;
        elite.attackRate = 100f;
        n.Demarrer();

        Jusqua(() => Distance(mage, n) < 10f && Distance(mage2, n) < 10f, 2f);
        Assert.False(elite.vulnerable);
        n.gameManager.portailAmeActif = true;
        while (!n.playerStats.playerDead) n.playerStats.TakeDamage();
        Moteur.Frame();
        Moteur.Frame();
        Assert.Equal(EliteAI.FSMEliteState.PATROL, elite.eliteState);
        // The click goes to the button found at child 0 then child 1 of the death panel. After
        // that, one TakeDamage call on the elite takes its health from 2 to 1.
        n.gameManager.panelDeath.transform.GetChild(0).GetChild(1).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        elite.TakeDamage();
        Assert.Equal(1, elite.health);
    }

    [Fact]
    public void J34_octarion_passe_ses_points_de_ronde_et_frappe_en_combo()
    {
        Niveau n = Niveau.Construire();
        OctarionAI o = (OctarionAI)Ennemi(typeof(OctarionAI), new Vector3(0, 0, 12));
        // The left trigger reuses the right one, so both combo hands have a collider.
        o.damageTriggerGauche = o.damageTriggerDroit;
        o.wayPointsPatrol.Add(Niveau.Objet("WP1", new Vector3(4, 0, 12)));
        o.wayPointsPatrol.Add(Niveau.Objet("WP2", new Vector3(-4, 0, 12)));
        o.attackRate = 100f;
        n.Demarrer();
        // The target is assigned after Demarrer. The test then forces CHASE and expects
        // curentWaypointIndex to reach 1 within 3 s.
        o._playerTarget = n.playerStats;

        o.octarionState = OctarionAI.FSMOctarionState.CHASE;
        Jusqua(() => o.curentWaypointIndex == 1, 3f);
        // With attackType 1 set while in ATTACK, the FSM must reach ATTACKCOMBO within 6 s.
        o.attackType = 1;
        o.octarionState = OctarionAI.FSMOctarionState.ATTACK;
        Jusqua(() => o.octarionState == OctarionAI.FSMOctarionState.ATTACKCOMBO, 6f);
    }

    [Fact]
    public void J30_l_elite_add_court_se_garde_frappe_et_meurt()
    {
        using (Arme(2))
        {
            Niveau n = Niveau.Construire();
            EliteAdd e = (EliteAdd)Ennemi(typeof(EliteAdd), new Vector3(0, 0, 14), 180);
            n.Demarrer();
            Moteur.Frame();
            // One frame after start the EliteAdd must be in CHASE, and it must then reach
            // GARDEWALK before the two assaults.
            Assert.Equal(EliteAdd.FSMState.CHASE, e.state);
            Jusqua(() => e.state == EliteAdd.FSMState.GARDEWALK);

            Assaut(n, e);
            Assert.Equal(2, n.playerStats.healthPoint);
            Assaut(n, e);
            // After the second assault, the animator state "Death" and a disabled collider confirm
            // the kill.
            Assert.Equal("Death", e.anim.etat);
            Assert.False(e.GetComponent<CapsuleCollider>().enabled);
        }
    }

    [Fact]
    public void J30_l_homme_golem_libere_chasse_attaque_et_meurt()
    {
        using (Arme(2))
        {
            Niveau n = Niveau.Construire();
            Level7Manager manager = n.gameManagerObjet.AddComponent<Level7Manager>();
            EnemySpawner spawner = Spawner(typeof(HommeGolemAI), new Vector3(0, 0, 10), 180);
            spawner.isStatic = spawner.isGolemA = true;
            n.Demarrer();
            // The golem is read from the manager's first A spot. Because the spawner is static,
            // the golem must still be at its spawn point after 1 s.
            HommeGolemAI g = manager.hommeGolemSpotA[0].GetComponent<HommeGolemAI>();
            Moteur.Attendre(1f);
            Assert.Equal(new Vector3(0, 0, 10), g.transform.position);

            // Only after release does it attack. It must then end one assault in GARDE, and a
            // single slash afterward disables its collider. After 10 s the object must be
            // destroyed.
            manager.ReleaseGolemSpotA();
            Assaut(n, g);
            Assert.Equal(2, n.playerStats.healthPoint);
            Assert.Equal(HommeGolemAI.FSMHommeGolemState.GARDE, g.hommeGolemState);

            Frapper(n);
            Moteur.Frame();
            Assert.False(g.GetComponent<CapsuleCollider>().enabled);
            Moteur.Attendre(10f);
            Assert.True(g == null);
        }
    }

    [Fact]
    public void J30_l_armure_vide_lache_son_creeb_chasse_et_frappe_sans_craindre_l_epee()
    {
        using (Arme(2))
        {
            Niveau n = Niveau.Construire();
            EnemyArmureVideAI a = (EnemyArmureVideAI)Ennemi(typeof(EnemyArmureVideAI), new Vector3(0, 0, 14), 180);
            // The creeb rides as a child with a Rigidbody. The armour must stop to throw it at z ≈
            // 9, checked to one decimal, before reaching the waypoint at 8.
            a.creeb = Enfant("Creeb", new Vector3(0, 1.5f, 0.5f), a.transform);
            a.creeb.AddComponent<Rigidbody>();
            a.wayPointsPatrol.Add(Niveau.Objet("WP", new Vector3(0, 0, 8)));
            a.keyAttackSansEffet = "Interaction_manque_objet";
            n.Demarrer();

            Jusqua(() => a.state == EnemyArmureVideAI.FSMState.JETERCREEB);
            Assert.Equal(9f, a.transform.position.z, 1);
            // These two events detach the creeb and make its Rigidbody non-kinematic.
            Moteur.Evenement(a.gameObject, "LacherLeCreeb");
            Moteur.Evenement(a.gameObject, "LancerLaChasse");
            Assert.Null(a.creeb.transform.parent);
            Assert.False(a.creeb.GetComponent<Rigidbody>().isKinematic);

            // The sword leaves the armour fighting: the player ends at 2 health, the key text is
            // shown, and the armour is back in CHASE.
            Assaut(n, a);
            Assert.Equal(2, n.playerStats.healthPoint);
            Assert.Equal("Il vous manque un objet.", GameObject.Find("DialoguePanel").GetComponent<TMP_Text>().text);
            Assert.Equal(EnemyArmureVideAI.FSMState.CHASE, a.state);
        }
    }

    [Fact]
    public void J30_l_armure_vide_2_ignore_l_epee_et_tombe_sous_les_pieges()
    {
        using (Arme(2))
        {
            Niveau n = Niveau.Construire();
            Level5Manager manager = n.gameManagerObjet.AddComponent<Level5Manager>();
            EnemyArmureVideAI2 a = (EnemyArmureVideAI2)Ennemi(typeof(EnemyArmureVideAI2), new Vector3(0, 0, 8), 180);
            a.startPosition = new Vector3(0, 0, 8);
            // Health 60 must stay unchanged through a full assault, since the sword does not count
            // against this armour.
            a.health = 60;
            a._level5Manager = manager;
            a.armureMorceauxPrefab = Moteur.Prefab("ArmureMorceaux");
            n.Demarrer();

            Assaut(n, a);
            Assert.Equal(2, n.playerStats.healthPoint);
            Assert.Equal(60, a.health);

            // A 2×1×2 trap trigger is dropped where the armour stands. Within 5 s the armour must
            // be deactivated, the manager must count one destroyed armour, and the pieces prefab
            // must be spawned.
            GameObject piege = Niveau.Objet("Piege", a.transform.position + new Vector3(0, 0.5f, 0));
            Niveau.Boite(piege, new Vector3(2, 1, 2), true);
            piege.AddComponent<PiegeDamageTrigger>();
            Jusqua(() => !a.gameObject.activeSelf, 5f);
            Assert.Equal(1, manager.armureDetruite);
            Assert.NotNull(GameObject.Find("ArmureMorceaux(Clone)"));
            Assert.Equal(2, n.playerStats.healthPoint);
        }
    }

    [Fact]
    public void J30_le_garde_de_la_geole_fait_sa_ronde()
    {
        Niveau n = Niveau.Construire();
        GuardeGoeleAI g = (GuardeGoeleAI)Ennemi(typeof(GuardeGoeleAI), new Vector3(10, 0, 10));
        GameObject a = Niveau.Objet("WP1", new Vector3(10, 0, 14)), b = Niveau.Objet("WP2", new Vector3(14, 0, 14));
        g.wayPointsPatrol.Add(a);
        g.wayPointsPatrol.Add(b);
        n.Demarrer();

        // The visit order a, b, a checks that the guard cycles back to the first waypoint. At each
        // stop it must be IDLE within 0.1 of the point with a nonzero "Transition" integer.
        // "EndIdle" then releases it to walk on.
        foreach (GameObject wp in new[] { a, b, a })
        {
            Jusqua(() => g.state == GuardeGoeleAI.FSMState.IDLE);
            Moteur.Frame();
            Assert.True(Vector3.Distance(g.transform.position, wp.transform.position) < 0.1f);
            Assert.NotEqual(0, g.anim.entiers["Transition"]);
            Moteur.Evenement(g.gameObject, "EndIdle");
        }
    }

    [Fact]
    public void J30_l_epee_brise_un_objet_destructible()
    {
        using (Arme(2))
        {
            Niveau n = Niveau.Construire().Demarrer();
            // The crate is tagged "DestructiveObject", has one health point, and has an inactive
            // spark child.
            GameObject o = Niveau.Objet("Caisse", new Vector3(0, 1.8f, 1.8f), null, "DestructiveObject");
            Niveau.Boite(o, Vector3.one, false);
            o.AddComponent<AudioSource>();
            DetruireObjetWeapon d = o.AddComponent<DetruireObjetWeapon>();
            d.objectHealth = 1;
            d.vulnerable = true;
            d.spark = Niveau.Objet("Etincelles", o.transform.position, o.transform);
            d.spark.SetActive(false);
            Moteur.Frame();

            // Firing "ActiveBC" on the arms must show the spark and detach it from the crate, so
            // it outlives the crate, which must be gone after 1 s.
            Moteur.Evenement(n.playerArms.gameObject, "ActiveBC");
            Moteur.Frame();
            Assert.True(d.spark.activeSelf);
            Assert.Null(d.spark.transform.parent);
            Moteur.Attendre(1f);
            Assert.True(o == null);
        }
    }

    [Fact]
    public void J28_J30_J31_l_epee_n_use_pas_l_armure_les_pointes_ne_doublent_pas_et_les_morts_s_entendent_et_s_achevent()
    {
        Niveau n = Niveau.Construire();
        n.gameManagerObjet.AddComponent<Level2Manager>();
        EnemyArmureVideAI a = (EnemyArmureVideAI)Ennemi(typeof(EnemyArmureVideAI), new Vector3(0, 0, 2), 180);
        a.creeb = Enfant("Creeb", new Vector3(0, 1.5f, 0.5f), a.transform);
        a.creeb.AddComponent<Rigidbody>();
        a.wayPointsPatrol.Add(Niveau.Objet("WP", a.transform.position));
        CapitaineAI c = (CapitaineAI)Ennemi(typeof(CapitaineAI), new Vector3(10, 0, 2), 180);
        // Both captain triggers point at the first BoxCollider found among its children, which is
        // the "Arme" hitbox built by Ennemi.
        c.damageTrigger1 = c.damageTrigger2 = c.GetComponentInChildren<BoxCollider>();
        Niveau.Boite(Niveau.Objet("Mur", new Vector3(10, 1, 5)), new Vector3(4, 4, 1), false);
        EnemyArmureVideAI2 a2 = (EnemyArmureVideAI2)Ennemi(typeof(EnemyArmureVideAI2), new Vector3(-10, 0, 8));
        a2.startPosition = a2.transform.position;
        a2.health = 20;
        a2._level5Manager = n.gameManagerObjet.AddComponent<Level5Manager>();
        a2.armureMorceauxPrefab = Moteur.Prefab("ArmureMorceaux");
        // The second armour stands on a trap trigger from the start. A spike trigger spans z −10
        // for the later walk.
        Niveau.Boite(Niveau.Objet("Piege", new Vector3(-10, 0.5f, 8)), new Vector3(2, 1, 2), true).gameObject.AddComponent<PiegeDamageTrigger>();
        Niveau.Boite(Niveau.Objet("Pointes", new Vector3(0, 1, -10)), new Vector3(4, 2, 1), true).gameObject.AddComponent<TriggerDamagePiegePointe>();
        n.Demarrer();
        GameObject bras = n.playerArms.gameObject;

        // At start, sounds[3] of the second armour must be recorded as played, while its own
        // audioComponent counts zero plays.
        Assert.Contains(a2.sounds[3], AudioSource.sonsJoues);
        Assert.Equal(0, a2.audioComponent.lectures);

        // No weapon save is open here. Two hits leave the near armour at health 2 and put it in
        // ENGARDE.
        Moteur.Evenement(bras, "MakeDamage");
        Moteur.Evenement(bras, "MakeDamage");
        Assert.Equal(2, a.health);
        Assert.Equal(EnemyArmureVideAI.FSMState.ENGARDE, a.state);

        // Standing at x 10 in front of the captain, three hits with frames in between must bring
        // it to FINALDEATH.
        n.joueur.transform.position = new Vector3(10, 1, 0);
        Moteur.Frame();
        Moteur.Evenement(bras, "MakeDamage");
        Moteur.Evenement(bras, "MakeDamage");
        Moteur.Frame();
        Moteur.Evenement(bras, "MakeDamage");
        Assert.Equal(CapitaineAI.FSMcaptState.FINALDEATH, c.captState);

        // The player enters the spike zone, steps out to z −12 and enters again. Health must still
        // read 2 afterward.
        foreach (float z in new[] { -10f, -12f, -10f })
        {
            n.joueur.transform.position = new Vector3(0, 1, z);
            Moteur.Frame();
        }
        Assert.Equal(2, n.playerStats.healthPoint);
    }
}
