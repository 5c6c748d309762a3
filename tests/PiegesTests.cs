/*
 * Checks the level's traps, spawners and trial by building a small scene for each test. Each test
 * creates its objects with Niveau, sets the trap component's fields by hand and calls Demarrer. It
 * then moves the player or a prop with Placer and advances the shared clock with Moteur.Frame or
 * Moteur.Attendre before checking health, collider and component states, and play counts. The
 * player starts with 3 health points, as the saw test shows before anything hits. Spawned objects
 * are found by their "(Clone)" name, so later lookups depend on the names earlier ones leave
 * behind.
 */
using UnityEngine;
using UnityEngine.AI;
using TMPro;
using Xunit;

public class PiegesTests
{
    /// <summary>
    /// Creates an object and gives it a box collider. With trigger true the box reports overlaps;
    /// with trigger false it is a solid body that collides. The tag matters for trap filters: tests
    /// pass "Enemy" for the armour, the barrel's pusher and the fireball target, and "Piege" for
    /// the rolling ball.
    /// </summary>
    static GameObject Boite(string nom, Vector3 position, Vector3 taille, bool trigger, string tag = "Untagged")
    {
        GameObject g = Niveau.Objet(nom, position, null, tag);
        Niveau.Boite(g, taille, trigger);
        return g;
    }

    /// <summary>
    /// Running one frame after the move lets the new overlaps raise their enter and exit events.
    /// Without it, assertions made right after the move would still see the state at the old
    /// position.
    /// </summary>
    static void Placer(GameObject g, Vector3 position)
    {
        g.transform.position = position;
        Moteur.Frame();
    }

    /// <summary>
    /// Builds a mover that goes from depart to arrivee, with an AudioSource on the same object. At
    /// speed 10, a one-unit lift such as the spike rows going from y = -1 to y = 0 fits well inside
    /// the 0.5 s waits the tests make before reading ouvert.
    /// </summary>
    static InteractionDeplacer Deplacer(string nom, Vector3 depart, Vector3 arrivee)
    {
        GameObject g = Niveau.Objet(nom, depart);
        g.AddComponent<AudioSource>();
        InteractionDeplacer d = g.AddComponent<InteractionDeplacer>();
        d.pointDeDepart = depart;
        d.pointDarriver = arrivee;
        d.vitesseDeDeplacement = 10f;
        return d;
    }

    /// <summary>The next clone of a prefab not yet seen, renamed so that the following call finds the one after.</summary>
    static GameObject Clone(string nom)
    {
        // GameObject.Find returns only one match. Once that clone is renamed to "nom vu", calling
        // Clone again returns null if no other clone exists. The creeb and fireball tests use this
        // to count spawns exactly.
        GameObject g = GameObject.Find(nom + "(Clone)");
        if (g != null) g.name = nom + " vu";
        return g;
    }

    [Fact]
    public void J28_les_pointes_se_levent_et_blessent_tant_que_le_joueur_reste_dessus()
    {
        Niveau n = Niveau.Construire();
        GameObject declencheur = Boite("DeclencheurPointes", new Vector3(0, 1, 3), new Vector3(4, 2, 1), true);
        DeclancheurPiegePointes dp = declencheur.AddComponent<DeclancheurPiegePointes>();
        dp.piegeAanimer = Niveau.Objet("Pointes", new Vector3(0, 0, 6));
        dp.piegeAanimer.AddComponent<Animator>();
        dp.audioComponent = dp.piegeAanimer.AddComponent<AudioSource>();
        Boite("DegatsPointes", new Vector3(0, 1, 6), new Vector3(4, 2, 1), true).AddComponent<TriggerDamagePiegePointe>();
        n.Demarrer();

        // Entering the trigger box at z = 3 sets the spike animator to "PiegePointe" and plays the
        // sound once. It also disables the trigger's own collider, so walking through again cannot
        // fire the trap twice.
        Placer(n.joueur, new Vector3(0, 1, 3));
        Assert.Equal("PiegePointe", dp.piegeAanimer.GetComponent<Animator>().etat);
        Assert.Equal(1, dp.audioComponent.lectures);
        Assert.False(declencheur.GetComponent<BoxCollider>().enabled);

        // The first hit lands on entry (3 to 2). Staying inside for 0.8 s brings a second hit (2
        // to 1), so damage repeats for as long as the player overlaps the spikes.
        Placer(n.joueur, new Vector3(0, 1, 6));
        Assert.Equal(2, n.playerStats.healthPoint);
        Moteur.Attendre(0.8f);
        Assert.Equal(1, n.playerStats.healthPoint);
        // At z = 10 the player is outside the 1-unit-deep damage box centred at z = 6, and 2 s
        // pass with no further loss.
        Placer(n.joueur, new Vector3(0, 1, 10));
        Moteur.Attendre(2f);
        Assert.Equal(1, n.playerStats.healthPoint);

        // About 5.3 s after the hit (0.8 + 2 + 2.5 plus the movement frames), the trigger collider
        // is on again, so the trap has rearmed.
        Moteur.Attendre(2.5f);
        Assert.True(declencheur.GetComponent<BoxCollider>().enabled);
    }

    [Fact]
    public void J28_le_rouleau_a_pointes_roule_une_fois_et_renverse_le_joueur()
    {
        Niveau n = Niveau.Construire();
        GameObject declencheur = Boite("DeclencheurRouleau", new Vector3(0, 1, 3), new Vector3(4, 2, 1), true);
        DeclancheurPiegeRouleauPointes dr = declencheur.AddComponent<DeclancheurPiegeRouleauPointes>();
        dr.audioComponent = declencheur.AddComponent<AudioSource>();
        dr.barreaux = Niveau.Objet("Barreaux", new Vector3(0, 1, 12));
        dr.objetAanimer = Niveau.Objet("RouleauAnime", new Vector3(0, 1, 12));
        dr.objetAanimer.AddComponent<Animation>();
        GameObject rouleau = Boite("Rouleau", new Vector3(0, 1, 12), new Vector3(4, 1, 1), false);
        PiegeDamage degats = dr._piegeDamage = rouleau.AddComponent<PiegeDamage>();
        degats.force = 500f;
        n.Demarrer();

        // The bars are checked with == null because a destroyed UnityEngine.Object only compares
        // equal to null through Unity's own == overload. The trap is one-shot: it plays the
        // animation and sound once, then disables both its collider and itself.
        Placer(n.joueur, new Vector3(0, 1, 3));
        Assert.True(dr.barreaux == null);
        Assert.Equal(1, dr.objetAanimer.GetComponent<Animation>().lectures);
        Assert.Equal(1, dr.audioComponent.lectures);
        Assert.False(declencheur.GetComponent<BoxCollider>().enabled);
        Assert.False(dr.enabled);

        // The roller is a solid box, not a trigger, so the hit comes from a collision when it is
        // moved onto the player at z = 4. The player loses one point and is immobilised, and the
        // CharacterController is switched off so the Rigidbody can move the body.
        Placer(rouleau, new Vector3(0, 1, 4));
        Assert.Equal(2, n.playerStats.healthPoint);
        Assert.True(n.fpsController.immobiliser);
        Assert.False(n.joueur.GetComponent<CharacterController>().enabled);
        Vector3 avant = n.joueur.transform.position;
        // One frame later the player has moved with negative z velocity, pushed back by the 500
        // force along -z.
        Moteur.Frame();
        Assert.NotEqual(avant, n.joueur.transform.position);
        Assert.True(n.joueur.GetComponent<Rigidbody>().velocity.z < 0f);

        // Two seconds later the immobilisation is lifted. The roller is then taken away to z = 20
        // and brought back onto the player so that a fresh contact starts. Health staying at 2
        // shows that PiegeDamage hurts only once.
        Moteur.Attendre(2f);
        Assert.False(n.fpsController.immobiliser);
        Placer(rouleau, new Vector3(0, 1, 20));
        Placer(rouleau, n.joueur.transform.position);
        Assert.Equal(2, n.playerStats.healthPoint);
        Assert.False(n.fpsController.immobiliser);
    }

    [Fact]
    public void J28_le_sol_a_pointes_leve_les_rangees_piegees_puis_se_rearme()
    {
        Niveau n = Niveau.Construire();
        DeclancheurPiegeSolPointes sol = Boite("DeclencheurSol", new Vector3(0, 1, 3), new Vector3(6, 2, 1), true).AddComponent<DeclancheurPiegeSolPointes>();
        InteractionDeplacer gauche = sol._pointesGauche = Deplacer("PointesGauche", new Vector3(-2, -1, 6), new Vector3(-2, 0, 6));
        InteractionDeplacer centre = sol._pointesCentre = Deplacer("PointesCentre", new Vector3(0, -1, 6), new Vector3(0, 0, 6));
        InteractionDeplacer droite = sol._pointesDroite = Deplacer("PointesDroite", new Vector3(2, -1, 6), new Vector3(2, 0, 6));
        // With centreGood set, the centre row is the one left down: only the left and right rows
        // rise when the trap fires.
        sol.centreGood = true;
        n.Demarrer();

        // Half a second after the trigger, the side rows are up, while the centre row has not
        // moved from its start at y = -1.
        Placer(n.joueur, new Vector3(0, 1, 3));
        Moteur.Attendre(0.5f);
        Assert.True(gauche.ouvert && droite.ouvert);
        Assert.False(centre.ouvert);
        Assert.Equal(new Vector3(0, -1, 6), centre.transform.position);

        // Stepping out and back in while the rows are up does not start anything visible. The side
        // rows are still up about 1.5 s after the first trigger, and all rows are down about 2.5 s
        // after it.
        Placer(n.joueur, new Vector3(0, 1, 0));
        Placer(n.joueur, new Vector3(0, 1, 3));
        Moteur.Attendre(1f);
        Assert.True(gauche.ouvert && droite.ouvert);
        Moteur.Attendre(1f);
        Assert.False(gauche.ouvert || droite.ouvert || centre.ouvert);

        // After leaving for 1 s and entering again, the same side rows rise, which shows the floor
        // rearms after lowering.
        Placer(n.joueur, new Vector3(0, 1, 0));
        Moteur.Attendre(1f);
        Placer(n.joueur, new Vector3(0, 1, 3));
        Moteur.Attendre(0.5f);
        Assert.True(gauche.ouvert && droite.ouvert);
        Assert.False(centre.ouvert);
    }

    [Fact]
    public void J28_les_scies_tournent_six_secondes_et_blessent_a_chaque_contact()
    {
        Niveau n = Niveau.Construire();
        GameObject declencheur = Boite("DeclencheurScies", new Vector3(0, 1, 3), new Vector3(4, 2, 1), true);
        TriggerDeclancheurPiegeScieTournante ts = declencheur.AddComponent<TriggerDeclancheurPiegeScieTournante>();
        InteractionDeplacer logement1 = Deplacer("Logement1", new Vector3(-3, 1, 6), new Vector3(-1, 1, 6));
        ts.piege1 = logement1;
        ts.piege2 = Deplacer("Logement2", new Vector3(3, 1, 9), new Vector3(1, 1, 9));
        GameObject scie1 = Boite("Scie1", new Vector3(0, 1, 6), Vector3.one, true);
        GameObject scie2 = Boite("Scie2", new Vector3(0, 1, 9), Vector3.one, true);
        ts._scie1 = scie1.AddComponent<ScieDamageSecond>();
        ts._scie2 = scie2.AddComponent<ScieDamageSecond>();
        ts.bcScie1 = scie1.GetComponent<BoxCollider>();
        ts.bcScie2 = scie2.GetComponent<BoxCollider>();
        n.Demarrer();

        // Before the trigger fires, touching a saw does no damage and health stays at 3.
        Placer(n.joueur, new Vector3(0, 1, 6));
        Assert.Equal(3, n.playerStats.healthPoint);

        // Firing the trigger turns off its collider and turns on both saw damage components and
        // both saw colliders. Half a second later, housing 1 is open and saw 1 has rotated away
        // from identity.
        Placer(n.joueur, new Vector3(0, 1, 3));
        Assert.False(declencheur.GetComponent<BoxCollider>().enabled);
        Assert.True(ts._scie1.enabled && ts._scie2.enabled && ts.bcScie1.enabled && ts.bcScie2.enabled);
        Moteur.Attendre(0.5f);
        Assert.True(logement1.ouvert);
        Assert.NotEqual(Quaternion.identity, scie1.transform.rotation);

        // Each new contact costs one point. The saw box spans z 5.5 to 6.5, so stepping to z = 4.8
        // leaves it and coming back to z = 6 counts as a second contact (2 to 1).
        Placer(n.joueur, new Vector3(0, 1, 6));
        Moteur.Frame();
        Assert.Equal(2, n.playerStats.healthPoint);
        Placer(n.joueur, new Vector3(0, 1, 4.8f));
        Placer(n.joueur, new Vector3(0, 1, 6));
        Assert.Equal(1, n.playerStats.healthPoint);

        // After six more seconds the saws' damage and colliders are off, and another exit and
        // re-entry costs nothing.
        Moteur.Attendre(6f);
        Assert.False(ts._scie1.enabled || ts.bcScie1.enabled || ts.bcScie2.enabled);
        Placer(n.joueur, new Vector3(0, 1, 4.8f));
        Placer(n.joueur, new Vector3(0, 1, 6));
        Assert.Equal(1, n.playerStats.healthPoint);
    }

    [Fact]
    public void J28_la_boite_a_degats_se_rearme_et_la_zone_fige_le_joueur()
    {
        Niveau n = Niveau.Construire();
        Boite("ZonePiege", new Vector3(0, 1, 6), new Vector3(4, 2, 4), true).AddComponent<PiegeTrigger>();
        GameObject boite = Boite("BoiteDegats", new Vector3(0, 1, 6), new Vector3(2, 2, 2), true);
        boite.AddComponent<PiegeDamageTrigger>();

        // The armour is tagged Enemy, and a PiegeDamageTrigger box with timeStopDamage 3 sits at
        // its startPosition. Demarrer takes its health from 60 to 40.
        GameObject armure = Boite("Armure", Vector3.zero, Vector3.one, false, "Enemy");
        armure.AddComponent<NavMeshAgent>();
        armure.AddComponent<Animator>();
        EnemyArmureVideAI2 ai = armure.AddComponent<EnemyArmureVideAI2>();
        ai.audioComponent = armure.AddComponent<AudioSource>();
        ai.sounds = new AudioClip[4];
        ai.health = 60;
        ai.startPosition = new Vector3(20, 1, 0);
        ai.PSeteincelles = Niveau.Objet("Etincelles", Vector3.zero, armure.transform);
        ai.damageTrigger = Niveau.Boite(Niveau.Objet("DegatsArmure", Vector3.zero, armure.transform), Vector3.one, true);
        Boite("BoiteDegatsArmure", ai.startPosition, new Vector3(2, 2, 2), true).AddComponent<PiegeDamageTrigger>().timeStopDamage = 3f;
        n.Demarrer();
        Assert.Equal(40, ai.health);

        Rigidbody rb = n.joueur.GetComponent<Rigidbody>();
        // The player at z = 6 is inside both the freezing zone (4 deep) and the damage box. The
        // Rigidbody goes kinematic, the first hit lands at once (3 to 2), and the box disables its
        // collider.
        Placer(n.joueur, new Vector3(0, 1, 6));
        Assert.True(rb.isKinematic);
        Assert.Equal(2, n.playerStats.healthPoint);
        Assert.False(boite.GetComponent<BoxCollider>().enabled);
        // The second hit has not landed 0.5 s after the first but has landed by 1.1 s. The box
        // keeps hurting in this way while the player stays inside.
        Moteur.Attendre(0.5f);
        Assert.Equal(2, n.playerStats.healthPoint);
        Moteur.Attendre(0.6f);
        Assert.Equal(1, n.playerStats.healthPoint);

        // At z = 0 the player is outside the zone (z 4 to 8), so the Rigidbody is no longer
        // kinematic and a further second brings no damage.
        Placer(n.joueur, new Vector3(0, 1, 0));
        Assert.False(rb.isKinematic);
        Moteur.Attendre(1f);
        Assert.Equal(1, n.playerStats.healthPoint);
    }

    [Fact]
    public void J28_la_zone_mortelle_tue_le_joueur_et_detruit_les_pieges()
    {
        Niveau n = Niveau.Construire();
        GameObject zone = Boite("ZoneMortelle", new Vector3(0, 1, 6), new Vector3(4, 2, 2), true);
        zone.AddComponent<TriggerMortInstantane>().level7 = true;
        GameObject boule = Boite("Boule", new Vector3(0, 1, 12), Vector3.one, false, "Piege");
        n.Demarrer();

        // An object tagged Piege entering the deadly zone is gone one frame later. The zone's
        // collider stays enabled, so non-player objects do not use up the zone.
        Placer(boule, new Vector3(0, 1, 6));
        Moteur.Frame();
        Assert.True(boule == null);
        Assert.True(zone.GetComponent<BoxCollider>().enabled);

        // The player entering the zone disables its collider and sets playerDead. The player is
        // immobilised and the death panel opens, with PanelMort shown and PanelResurrection hidden
        // when level7 is set.
        Placer(n.joueur, new Vector3(0, 1, 6));
        Assert.False(zone.GetComponent<BoxCollider>().enabled);
        Assert.True(n.playerStats.playerDead);
        Assert.True(n.fpsController.immobiliser);
        Assert.True(n.gameManager.panelDeath.activeSelf);
        Assert.True(n.gameManager.panelDeath.transform.Find("PanelMort").gameObject.activeSelf);
        Assert.False(n.gameManager.panelDeath.transform.Find("PanelResurrection").gameObject.activeSelf);
    }

    [Fact]
    public void J28_la_grille_tombe_et_trois_creebs_chassent_le_joueur()
    {
        Niveau n = Niveau.Construire();
        GameObject declencheur = Boite("DeclencheurCreebs", new Vector3(0, 1, 3), new Vector3(4, 2, 1), true);
        PiegeSpawnCreebs piege = declencheur.AddComponent<PiegeSpawnCreebs>();
        piege.grilleRB = Niveau.Objet("Grille", new Vector3(0, 3, 1)).AddComponent<Rigidbody>();
        piege.grilleRB.isKinematic = true;
        piege.spawner = Niveau.Objet("SpawnerCreebs", new Vector3(0, 1, 20)).transform;
        GameObject creeb = piege.creebPrefab = Moteur.Prefab("Creeb");
        creeb.AddComponent<CapsuleCollider>();
        creeb.AddComponent<NavMeshAgent>();
        creeb.AddComponent<Animator>();
        creeb.AddComponent<AudioSource>();
        CreebsAI ai = creeb.AddComponent<CreebsAI>();
        ai.sounds = new AudioClip[6];
        ai.chaseSpeed = 3f;
        ai.attackRate = 100f;
        ai.damageTrigger = Niveau.Boite(Niveau.Objet("DegatsCreeb", Vector3.zero, creeb.transform), Vector3.one, true);
        n.Demarrer();

        // Crossing the trigger makes the gate's Rigidbody non-kinematic so it falls, and disables
        // the trigger's collider.
        Placer(n.joueur, new Vector3(0, 1, 3));
        Assert.False(piege.grilleRB.isKinematic);
        Assert.False(declencheur.GetComponent<BoxCollider>().enabled);
        Moteur.Attendre(1f);
        // One second later exactly one creeb stands at the spawner. It is already in CHASE, has
        // detected the player and targets the level's PlayerStats.
        GameObject premier = Clone("Creeb");
        Assert.Equal(new Vector3(0, 1, 20), premier.transform.position);
        Assert.Null(Clone("Creeb"));
        CreebsAI chasseur = premier.GetComponent<CreebsAI>();
        Assert.Equal(CreebsAI.FSMCreebState.CHASE, chasseur.creebState);
        Assert.True(chasseur.playerDetected);
        Assert.Same(n.playerStats, chasseur._playerTarget);
        // Half a second later its NavMeshAgent is headed for the player's position and it has
        // moved toward -z.
        Moteur.Attendre(0.5f);
        Assert.Equal(n.joueur.transform.position, premier.GetComponent<NavMeshAgent>().destination);
        Assert.True(premier.transform.position.z < 20f);

        // About 3.5 s after the trigger, the gate is kinematic again and a second creeb has
        // appeared. A third appears 2 s after that, already chasing. No fourth shows up in the
        // next 4 s, so the trap spawns three.
        Moteur.Attendre(2f);
        Assert.True(piege.grilleRB.isKinematic);
        Assert.NotNull(Clone("Creeb"));
        Moteur.Attendre(2f);
        Assert.True(Clone("Creeb").GetComponent<CreebsAI>().playerDetected);
        Moteur.Attendre(4f);
        Assert.Null(Clone("Creeb"));
    }

    [Fact]
    public void J28_les_objets_tombent_sonnent_et_apparaissent_une_fois()
    {
        Niveau n = Niveau.Construire();
        GameObject planche = Boite("Planche", new Vector3(0, 0, 5), new Vector3(2, 0.2f, 2), false);
        planche.AddComponent<Rigidbody>();
        // With pourPlayer set, the plank reacts to the player. The barrel below has no such flag
        // and is set off by an Enemy-tagged body.
        planche.AddComponent<AddForceObject>().pourPlayer = true;

        // The 2×10×2 trigger box spans y 1 to 11, so a player at ground height enters it. The
        // height-1 capsule is the solid part that will land on Sol.
        GameObject rocher = Boite("Rocher", new Vector3(0, 6, 10), new Vector3(2, 10, 2), true);
        rocher.AddComponent<CapsuleCollider>().height = 1f;
        rocher.AddComponent<Rigidbody>();
        rocher.AddComponent<AudioSource>();
        rocher.AddComponent<TriggerActiveRigidbody>();
        rocher.AddComponent<TriggerActiveSound>();
        Boite("Sol", new Vector3(0, -0.1f, 10), new Vector3(10, 0.2f, 4), false);

        GameObject tonneau = Boite("Tonneau", new Vector3(10, 1, 4), Vector3.one, false);
        tonneau.AddComponent<Rigidbody>();
        tonneau.AddComponent<AddForceObject>();
        GameObject zone = Boite("ZoneEnnemi", new Vector3(10, 1, 8), new Vector3(2, 2, 2), true);
        zone.AddComponent<AudioSource>();
        TriggerEnemySpawnObject apparition = zone.AddComponent<TriggerEnemySpawnObject>();
        apparition.objectAspawn = Niveau.Objet("Renforts", new Vector3(10, 1, 12));
        apparition.objectAspawn.SetActive(false);
        GameObject ennemi = Boite("Ennemi", new Vector3(10, 1, 0), Vector3.one, false, "Enemy");
        ennemi.AddComponent<Rigidbody>();
        n.Demarrer();
        Assert.True(planche.GetComponent<Rigidbody>().isKinematic && rocher.GetComponent<Rigidbody>().isKinematic);

        // Standing on the plank makes its Rigidbody dynamic, and one frame later it has dropped
        // below y = -0.05.
        Placer(n.joueur, new Vector3(0, 1, 5));
        Assert.False(planche.GetComponent<Rigidbody>().isKinematic);
        Moteur.Frame();
        Assert.True(planche.transform.position.y < -0.05f);

        // Entering the rock's trigger box makes the rock dynamic and disables the box, and no
        // sound has played yet.
        Placer(n.joueur, new Vector3(0, 1, 10));
        Assert.False(rocher.GetComponent<Rigidbody>().isKinematic);
        Assert.False(rocher.GetComponent<BoxCollider>().enabled);
        AudioSource son = rocher.GetComponent<AudioSource>();
        Assert.Equal(0, son.lectures);
        // The sound plays only when the rock hits the floor, once, at a volume between 0.3 and
        // 0.5. Lifting the rock to y = 5 and dropping it again does not play it a second time.
        Placer(rocher, new Vector3(3, 0.5f, 10));
        Moteur.Frame();
        Assert.Equal(1, son.lectures);
        Assert.InRange(son.volume, 0.3f, 0.5f);
        Placer(rocher, new Vector3(3, 5, 10));
        Placer(rocher, new Vector3(3, 0.5f, 10));
        Assert.Equal(1, son.lectures);

        // The player entering the zone does not activate the reinforcements. Only the Enemy-tagged
        // body counts there.
        Placer(n.joueur, new Vector3(10, 1, 8));
        Assert.False(apparition.objectAspawn.activeSelf);
        // The enemy touching the barrel makes it dynamic, and the next frame pushes it toward +z,
        // away from the enemy at z = 4.
        Placer(ennemi, new Vector3(10, 1, 4));
        Assert.False(tonneau.GetComponent<Rigidbody>().isKinematic);
        Moteur.Frame();
        Assert.True(tonneau.transform.position.z > 4f);
        // The enemy entering the zone activates Renforts and plays the zone's sound once. It also
        // removes the TriggerEnemySpawnObject component, so the spawn cannot happen twice.
        Placer(ennemi, new Vector3(10, 1, 8));
        Assert.True(apparition.objectAspawn.activeSelf);
        Assert.Equal(1, zone.GetComponent<AudioSource>().lectures);
        Assert.Null(zone.GetComponent<TriggerEnemySpawnObject>());
    }

    [Fact]
    public void J28_les_boules_de_feu_blessent_le_joueur_et_meurent_sur_les_murs()
    {
        Niveau n = Niveau.Construire();
        GameObject prefab = Moteur.Prefab("BouleDeFeu");
        Niveau.Boite(prefab, new Vector3(0.5f, 0.5f, 0.5f), false);
        prefab.AddComponent<Rigidbody>();
        FireballDamage fd = prefab.AddComponent<FireballDamage>();
        fd.force = 300f;
        fd.fireBallImpact = Moteur.Prefab("Impact");

        GameObject statue = Niveau.Objet("Statue", new Vector3(10, 1, 0));
        // Turning the statue 90° about y makes it face +x, toward the enemy at x = 12 and the wall
        // spanning x 14.5 to 15.5.
        statue.transform.rotation = Quaternion.Euler(0, 90, 0);
        statue.AddComponent<FireBallSpawner>().fireBallPrefab = prefab;
        Boite("Ennemi", new Vector3(12, 1, 0), Vector3.one, false, "Enemy");
        Boite("Mur", new Vector3(15, 1, 0), new Vector3(1, 3, 3), false);

        GameObject anneau = Niveau.Objet("AnneauDeFeu", new Vector3(0, 1, 10));
        // Turning the ring 180° makes it face -z, toward the player standing near the origin.
        anneau.transform.rotation = Quaternion.Euler(0, 180, 0);
        anneau.AddComponent<RingFireInvokRepeating>().fireBallPrefab = prefab;
        n.Demarrer();

        // After 0.6 s the ball is past x = 12.5, so it went through the Enemy-tagged box. After
        // another 0.6 s the wall has destroyed it, with no impact spawned and no harm to the
        // player.
        Moteur.Evenement(statue, "ShootFireball");
        GameObject tir = Clone("BouleDeFeu");
        Moteur.Attendre(0.6f);
        Assert.True(tir != null && tir.transform.position.x > 12.5f);
        Moteur.Attendre(0.6f);
        Assert.True(tir == null);
        Assert.Null(GameObject.Find("Impact(Clone)"));
        Assert.Equal(3, n.playerStats.healthPoint);

        // About 2 s in, the ring has fired its own ball. The loop steps 0.05 s frames until that
        // ball is gone, and the 5 s clock limit keeps it from running forever.
        Moteur.Attendre(0.8f);
        GameObject boule = Clone("BouleDeFeu");
        Assert.NotNull(boule);
        while (boule != null && Moteur.Temps < 5f) Moteur.Frame(0.05f);
        // The ball that hit the player costs one point, pushes the player toward -z and leaves an
        // Impact. About 1.2 s later the ring has fired again, and 1 s after that the Impact is
        // gone.
        Assert.Equal(2, n.playerStats.healthPoint);
        Assert.True(n.joueur.GetComponent<Rigidbody>().velocity.z < 0f);
        GameObject impact = GameObject.Find("Impact(Clone)");
        Assert.NotNull(impact);
        Moteur.Attendre(1.2f);
        Assert.NotNull(Clone("BouleDeFeu"));
        Moteur.Attendre(1f);
        Assert.True(impact == null);
    }

    [Fact]
    public void J29_une_boule_fait_echouer_l_epreuve_et_le_sommet_la_reussit()
    {
        Niveau n = Niveau.Construire();
        // The trial zone spans z 5 to 21 and x -2 to 2, and it contains the boulder spawner box at
        // z 19 to 21.
        GameObject zone = Boite("EpreuveBoules", new Vector3(0, 1, 13), new Vector3(4, 4, 16), true);
        PiegeBouleLev5DeclencheurTrigger epreuve = zone.AddComponent<PiegeBouleLev5DeclencheurTrigger>();
        InteractionDeplacer herse = Deplacer("Herse", new Vector3(0, 1, 22), new Vector3(0, 4, 22));
        // The gate starts raised at its arrival point and flagged open, so the trial's failure
        // path can be seen closing it.
        herse.transform.position = herse.pointDarriver;
        herse.ouvert = true;
        epreuve.herse = epreuve._hersePiegeBoule = herse;
        epreuve.panelMission = Niveau.Objet("PanelMission", Vector3.zero, n.canvas.transform);
        epreuve.textMission = Niveau.Texte<TMP_Text>(epreuve.panelMission, "TexteMission");
        epreuve.imageEchecMission = Niveau.Objet("Echec", Vector3.zero, epreuve.panelMission.transform);
        epreuve.imageSuccesMission = Niveau.Objet("Succes", Vector3.zero, epreuve.panelMission.transform);
        epreuve.counterComponent = Niveau.Objet("Compteur", Vector3.zero, epreuve.panelMission.transform);

        BoulesSpawner sommet = Boite("BoulesSpawner", new Vector3(0, 1, 20), new Vector3(4, 2, 2), true).AddComponent<BoulesSpawner>();
        sommet.piegeBouleMaster = epreuve;
        sommet.spawnRateRandom = 1f;
        sommet.boulePrefab = Moteur.Prefab("Boule");
        Niveau.Boite(sommet.boulePrefab, Vector3.one, false);
        sommet.boulePrefab.AddComponent<Rigidbody>();
        sommet.boulePrefab.AddComponent<CollisionAddForce>().force = new Vector3(0, 0, -5);
        n.Demarrer();
        Assert.False(epreuve.imageEchecMission.activeSelf || epreuve.imageSuccesMission.activeSelf || epreuve.counterComponent.activeSelf);

        // Entering the zone at z = 8 starts the trial. The loop waits, in 0.05 s frames capped at
        // 6 s, for a boulder to take the player's first point.
        Placer(n.joueur, new Vector3(0, 1, 8));
        Assert.True(epreuve.epreuveEnCour);
        while (n.playerStats.healthPoint == 3 && Moteur.Temps < 6f) Moteur.Frame(0.05f);
        Moteur.Frame();
        // A boulder hit during the trial fails it: the CharacterController is switched off and the
        // failure image shows.
        Assert.Equal(2, n.playerStats.healthPoint);
        Assert.False(n.joueur.GetComponent<CharacterController>().enabled);
        Assert.True(epreuve.imageEchecMission.activeSelf);
        Assert.False(epreuve.missionReussie);
        // One second after the failure, control returns, and the gate is closed back at its
        // starting point.
        Moteur.Attendre(1f);
        Assert.True(n.joueur.GetComponent<CharacterController>().enabled);
        Assert.False(herse.ouvert);
        Assert.Equal(herse.pointDeDepart, herse.transform.position);

        Moteur.Frame();
        // At x = 5 the player has left the zone, which hides the failure image and reopens the
        // gate after 0.5 s. Damage taken outside the trial neither shows the failure image nor
        // closes the gate.
        Placer(n.joueur, new Vector3(5, 1, 0));
        Assert.False(epreuve.imageEchecMission.activeSelf);
        Moteur.Attendre(0.5f);
        Assert.True(herse.ouvert);
        n.playerStats.TakeDamage();
        Moteur.Frame();
        Assert.False(epreuve.imageEchecMission.activeSelf);
        Assert.True(herse.ouvert);

        // On re-entry the trial records the current health (1) as playerHealthDebut. Reaching the
        // spawner box at z = 20 with that health unchanged marks the mission as succeeded, shows
        // the success image and disables the zone's collider.
        Placer(n.joueur, new Vector3(1.5f, 1, 12));
        Assert.Equal(1, epreuve.playerHealthDebut);
        Placer(n.joueur, new Vector3(1.5f, 1, 20));
        Assert.True(epreuve.missionReussie);
        Assert.True(epreuve.imageSuccesMission.activeSelf);
        Assert.False(zone.GetComponent<BoxCollider>().enabled);
        Assert.Equal(1, n.playerStats.healthPoint);
    }
}
