/*
 * Xunit tests that drive a whole level through its player-facing features: movement, crouching,
 * health, pause, pickups, weapons, torch, inventory, map and notes. Each test calls
 * Niveau.Construire, places any extra scene objects it needs, then calls Demarrer, which yields
 * the player, managers and HUD the assertions read. The Moteur helpers stand in for input and
 * time: key taps and holds, mouse axes, clicks, single frames, timed waits and animation events.
 * The Sauvegarde scopes seed save data before the level starts. The static helpers at the end
 * build reusable props such as potions, a skeleton, a gem and braseros.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The player spawns at (0, 1, 0), so every target position in these tests is placed relative to
/// that point and to the forward +z direction the player starts facing.
/// </summary>
public class JoueurTests
{
    [Fact]
    public void J1_le_niveau_fait_apparaitre_le_joueur_et_vide_le_hud()
    {
        // A bare level with no extra props, so the HUD shows its start-up values: an empty potion
        // count text, the empty potion sprite, a hidden pause panel and three health points.
        Niveau n = Niveau.Construire().Demarrer();

        Assert.NotNull(n.joueur);
        Assert.Equal(new Vector3(0, 1, 0), n.joueur.transform.position);
        Assert.Equal("", GameObject.Find("PotionTextCount").GetComponent<Text>().text);
        Assert.Same(n.gameManager.potionVideSprite, GameObject.Find("PotionSlotSprite").GetComponent<Image>().sprite);
        Assert.False(n.gameManager.pausePanel.activeSelf);
        Assert.Equal(3, n.playerStats.healthPoint);
        Assert.True(n.flammeDeVie != null);
    }

    [Fact]
    public void J1_une_flamme_deja_trouvee_est_retiree()
    {
        // The save marks the first vital flame as already found; a frame must pass before the
        // level's flame object is gone, because Unity destroys objects at the end of a frame.
        using (new Sauvegarde(d => d.SL_flammeVitaleTrouver[0] = true))
        {
            Niveau n = Niveau.Construire().Demarrer();
            Moteur.Frame();
            Assert.True(n.flammeDeVie == null);
        }
    }

    [Fact]
    public void J2_echap_ouvre_et_ferme_la_pause()
    {
        Niveau n = Niveau.Construire().Demarrer();
        GameObject pause = n.gameManager.pausePanel;

        // Escape toggles the pause panel, and the cursor becomes visible only while the panel is
        // open.
        Moteur.Taper(KeyCode.Escape);
        Assert.True(pause.activeSelf);
        Assert.True(Cursor.visible);
        Moteur.Taper(KeyCode.Escape);
        Assert.False(pause.activeSelf);
        Assert.False(Cursor.visible);

        // The panel is reopened so that its second child's button can be clicked; that click must
        // close the panel and lock the cursor again, just as the second Escape press did.
        Moteur.Taper(KeyCode.Escape);
        pause.transform.GetChild(1).GetComponent<Button>().onClick.Invoke();
        Assert.False(pause.activeSelf);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
    }

    [Fact]
    public void J3_la_potion_rend_la_sante()
    {
        Niveau n = Niveau.Construire();
        // The potions are placed before Demarrer so they are already in the level when it starts;
        // (±3, 1, 3) keeps them off the player's line of sight.
        PotionSoin[] potions = { Potion(new Vector3(3, 1, 3)), Potion(new Vector3(-3, 1, 3)) };
        n.Demarrer();
        GameManager gm = n.gameManager;
        PlayerStats stats = n.playerStats;
        Text compte = GameObject.Find("PotionTextCount").GetComponent<Text>();
        Image slot = GameObject.Find("PotionSlotSprite").GetComponent<Image>();
        Image cooldown = GameObject.Find("PotionSpriteCooldown").GetComponent<Image>();

        // Interaction is called directly, bypassing the look-and-F path tested in J7; both potion
        // objects must be destroyed, and the count shows "2".
        foreach (PotionSoin p in potions) p.Interaction();
        Moteur.Frame();
        Assert.Equal("2", compte.text);
        Assert.Same(gm.potionSprite, slot.sprite);
        Assert.True(potions[0] == null && potions[1] == null);

        // Two hits take health from 3 to 1; one tap of 1 brings it back to 3, lights the third
        // flame icon and consumes a potion.
        stats.TakeDamage();
        stats.TakeDamage();
        Moteur.Taper(KeyCode.Alpha1);
        Assert.Equal(3, stats.healthPoint);
        Assert.True(stats.healthFlammeUI[2].activeSelf);
        Assert.Equal("1", compte.text);

        // The damage takes health from 3 to 2, and the second tap falls inside the cooldown, so
        // health stays at 2 and the count stays at "1".
        stats.TakeDamage();
        Moteur.Taper(KeyCode.Alpha1);
        Moteur.Attendre(4f);
        Assert.Equal(2, stats.healthPoint);
        // A fill of 0.6 four seconds after use matches a cooldown about ten seconds long: 1 − 4/10
        // = 0.6.
        Assert.Equal(0.6, cooldown.fillAmount, 0.01);

        // Four plus six seconds brings the total to ten, so the cooldown has run out; the last
        // potion heals, after which the count text becomes empty and the slot shows the empty
        // sprite.
        Moteur.Attendre(6f);
        Moteur.Taper(KeyCode.Alpha1);
        Assert.Equal(3, stats.healthPoint);
        Assert.Equal("", compte.text);
        Assert.Same(gm.potionVideSprite, slot.sprite);
    }

    [Fact]
    public void J4_le_parchemin_revele_le_mur_secret()
    {
        Niveau n = Niveau.Construire();
        InteractionParcheminDetection parchemin = Niveau.Interactif<InteractionParcheminDetection>("Parchemin", new Vector3(6, 1, 0), "ObjectName_parchemin", "Interaction_prendre");
        GameObject mur = Niveau.Objet("MurSecret", new Vector3(0, 1, 3), null, "Secret");
        Niveau.Boite(mur, new Vector3(2, 2, 0.5f), false);
        mur.AddComponent<MurSecretDissolve>().murAdissolve = Moteur.Prefab("MurDissolve");
        n.Demarrer();
        GameObject detection = n.joueur.transform.Find("DetectionTrigger").gameObject;

        // Before any scroll is taken, pressing 2 must leave the detection trigger off.
        Moteur.Taper(KeyCode.Alpha2);
        Assert.False(detection.activeSelf);

        // Taking the scroll sets its HUD sprite; pressing 2 then turns on the detection trigger,
        // and the frame lets the wall tagged "Secret" be destroyed.
        parchemin.Interaction();
        Assert.Same(n.gameManager.parcheminSprite, GameObject.Find("ParcheminSprite").GetComponent<Image>().sprite);
        Moteur.Taper(KeyCode.Alpha2);
        Moteur.Frame();
        Assert.True(detection.activeSelf);
        Assert.True(mur == null);
        // The dissolve prefab is spawned at the destroyed wall's own position, (0, 1, 3).
        Assert.Equal(new Vector3(0, 1, 3), GameObject.Find("MurDissolve(Clone)").transform.position);

        // The detection stays on at 1.8 s and is off by 2.0 s, so its window closes between the
        // two checks; pressing 2 once more right afterwards does not turn it back on.
        Moteur.Attendre(1.8f);
        Assert.True(detection.activeSelf);
        Moteur.Attendre(0.2f);
        Assert.False(detection.activeSelf);
        Moteur.Taper(KeyCode.Alpha2);
        Assert.False(detection.activeSelf);
    }

    [Fact]
    public void J5_le_joueur_se_deplace_s_accroupit_et_ralentit()
    {
        Niveau n = Niveau.Construire();
        GameObject tunnel = Niveau.Objet("Tunnel", new Vector3(10, 1, 10));
        Niveau.Boite(tunnel, new Vector3(3, 3, 3), true);
        tunnel.AddComponent<CrouchSystem>();
        n.Demarrer();
        Transform joueur = n.joueur.transform;
        FPScontroller fps = n.fpsController;
        CharacterController cc = n.joueur.GetComponent<CharacterController>();

        // Holding Z for one second moves the player from z = 0 to z = 3.5, which gives a walking
        // speed of 3.5 units per second.
        Moteur.Appuyer(KeyCode.Z);
        Moteur.Attendre(1f);
        Moteur.Relacher(KeyCode.Z);
        Assert.Equal(3.5f, joueur.position.z, 3);

        // A mouse X value of 9 for 0.1 s turns the player so that walking forward now moves along
        // +x; the walk checked next ends at x = 2.
        Moteur.Axe("Mouse X", 9f);
        Moteur.Frame(0.1f);
        Moteur.Axe("Mouse X", 0f);
        // Space enters stealth mode. One second of forward walking then covers only 2 units, so
        // stealth speed is 2, and leaving stealth restores 3.5.
        Moteur.Taper(KeyCode.Space);
        Assert.True(fps.discretionActive);
        Assert.True(fps.discretionEffect.activeSelf);
        Moteur.Appuyer(KeyCode.Z);
        Moteur.Attendre(1f);
        Moteur.Relacher(KeyCode.Z);
        Assert.Equal(2f, joueur.position.x, 3);
        Moteur.Taper(KeyCode.Space);
        Assert.Equal(3.5f, fps.moveSpeed);

        // The immobilisation coroutine runs for one second: at 0.5 s the player has not moved
        // despite holding S, and by 1.5 s the flag is cleared and the player has moved back below
        // x = 2.
        fps.StartCoroutine("ImmobilisationCO", 1f);
        Moteur.Appuyer(KeyCode.S);
        Moteur.Attendre(0.5f);
        Assert.Equal(2f, joueur.position.x, 3);
        Moteur.Attendre(1f);
        Moteur.Relacher(KeyCode.S);
        Assert.False(fps.immobiliser);
        Assert.True(joueur.position.x < 2f);

        // Moving the crouch volume onto the player shrinks the controller height from 2 to 0.5 and
        // sets the in-tunnel flag. Moving it 10 units away undoes both.
        tunnel.transform.position = joueur.position;
        Moteur.Frame();
        Assert.Equal(0.5f, cc.height);
        Assert.True(n.playerStats.playerDansTunel);
        tunnel.transform.position = joueur.position + new Vector3(10, 0, 0);
        Moteur.Frame();
        Assert.Equal(2f, cc.height);
        Assert.False(n.playerStats.playerDansTunel);

        // The slow zone is created on the player, so its trigger fires on the next frame. Speed
        // drops to 1.5, returns to 3.5 after three seconds, and the zone object destroys itself.
        GameObject zone = Niveau.Objet("ZoneRalentie", joueur.position);
        Niveau.Boite(zone, Vector3.one, true);
        zone.AddComponent<TriggerRalentirPlayer>();
        Moteur.Frame();
        Assert.Equal(1.5f, fps.moveSpeed);
        Moteur.Attendre(3f);
        Assert.Equal(3.5f, fps.moveSpeed);
        Assert.True(zone == null);
    }

    [Fact]
    public void J6_les_degats_la_mort_et_la_resurrection()
    {
        Niveau n = Niveau.Construire();
        InteractionPortailRes portail = Niveau.Interactif<InteractionPortailRes>("PortailRes", new Vector3(-6, 1, 6), null, null);
        portail.gameObject.AddComponent<AudioSource>();
        portail.portailGO = Niveau.Objet("Portail", new Vector3(-6, 1, 8));
        Animator animPortail = portail.portailGO.AddComponent<Animator>();
        GameObject lame = Niveau.Objet("SlashEnnemi", new Vector3(0, 1, 20));
        Niveau.Boite(lame, Vector3.one, true);
        lame.AddComponent<SlashDamageTrigger>();
        n.Demarrer();
        PlayerStats stats = n.playerStats;
        GameManager gm = n.gameManager;

        // Taking the vital flame raises both current and maximum health from 3 to 4, writes the
        // found flag and the new maximum into the save data, and leaves a destroy effect.
        n.flammeDeVie.GetComponent<InteractionFlammeDeVie>().Interaction();
        Moteur.Frame();
        Assert.Equal(4, stats.maxHealthPoint);
        Assert.Equal(4, stats.healthPoint);
        Assert.True(n.playerData.SL_flammeVitaleTrouver[0]);
        Assert.Equal(4, n.playerData.SL_maxHealthPoint);
        Assert.True(n.flammeDeVie == null);
        Assert.NotNull(GameObject.Find("FX_flammeDestroy(Clone)"));

        // Activating the portal sets the manager's soul-portal flag and starts the portal
        // animator's activation state; that flag decides which death panel appears later.
        portail.Interaction();
        Assert.True(gm.portailAmeActif);
        Assert.Equal("PortailRezActivation", animPortail.etat);

        // The enemy slash volume is moved onto the player. The hit costs one point (4 to 3), which
        // switches off the fourth flame icon, and the slash object is destroyed.
        lame.transform.position = n.joueur.transform.position;
        Moteur.Frame();
        Assert.True(lame == null);
        Assert.Equal(3, stats.healthPoint);
        Assert.False(stats.healthFlammeUI[3].activeSelf);
        Assert.True(stats.healthFlammeUI[2].activeSelf);

        // Three more hits take health from 3 to 0. Because the portal was active, death moves the
        // player to the resurrection point and shows the panel's first child, and the portal flag
        // is cleared.
        for (int i = 0; i < 3; i++) stats.TakeDamage();
        Assert.True(stats.playerDead);
        Assert.Equal(gm.resurectionPoint.position, n.joueur.transform.position);
        Assert.True(gm.panelDeath.transform.GetChild(0).gameObject.activeSelf);
        Assert.False(gm.panelDeath.transform.GetChild(1).gameObject.activeSelf);
        Assert.False(gm.portailAmeActif);

        // The resurrect button under the first child revives the player at full health, so the
        // fourth flame icon (index 3) is lit again.
        gm.panelDeath.transform.GetChild(0).GetChild(1).GetComponent<Button>().onClick.Invoke();
        Assert.False(stats.playerDead);
        Assert.False(gm.panelDeath.activeSelf);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.True(stats.healthFlammeUI[3].activeSelf);

        // Four hits drain the restored 4 points. With no active portal this time, the second child
        // is shown and the player is immobilised.
        for (int i = 0; i < 4; i++) stats.TakeDamage();
        Assert.False(gm.panelDeath.transform.GetChild(0).gameObject.activeSelf);
        Assert.True(gm.panelDeath.transform.GetChild(1).gameObject.activeSelf);
        Assert.True(n.fpsController.immobiliser);
    }

    [Fact]
    public void J6_une_flamme_de_vie_au_dela_du_hud_les_allume_toutes()
    {
        using (new Sauvegarde(d => d.SL_maxHealthPoint = 10))
        {
            Niveau n = Niveau.Construire().Demarrer();
            // With the saved maximum at 10, the flame raises health to 11, and the tenth HUD flame
            // (index 9) must be lit.
            n.flammeDeVie.GetComponent<InteractionFlammeDeVie>().Interaction();
            Assert.Equal(11, n.playerStats.healthPoint);
            Assert.True(n.playerStats.healthFlammeUI[9].activeSelf);
        }
    }

    [Fact]
    public void J7_le_regard_montre_l_objet_et_f_interagit()
    {
        Niveau n = Niveau.Construire();
        // At (0, 1.8, 4) the potion is straight ahead but 4 units off: its name is shown, while
        // the key prompt stays empty and F picks nothing up, so it is out of interaction reach.
        PotionSoin potion = Potion(new Vector3(0, 1.8f, 4));
        n.Demarrer();
        TMP_Text nom = GameObject.Find("TextObjectName").GetComponent<TMP_Text>();
        TMP_Text touche = GameObject.Find("TextToucheInteraction").GetComponent<TMP_Text>();

        Assert.Equal("Potion de soin", nom.text);
        Assert.Equal("", touche.text);
        Moteur.Taper(KeyCode.F);
        Assert.Equal(0, n.gameManager.potionCount);

        // At 2 units the prompt appears, and F adds the potion; once the potion is gone, the name
        // text is empty.
        potion.transform.position = new Vector3(0, 1.8f, 2);
        Moteur.Frame();
        Assert.Equal("[F] Prendre", touche.text);
        Moteur.Taper(KeyCode.F);
        Moteur.Frame();
        Assert.Equal(1, n.gameManager.potionCount);
        Assert.Equal("", nom.text);

        // An enemy straight ahead is reported by the raycaster as both the displayed name and the
        // current enemy target.
        EnemyAI squelette = Squelette(new Vector3(0, 1, 4));
        Moteur.Frame();
        Assert.Equal("Squelette", nom.text);
        Assert.True(n.raycasting.enemyEnFace);
        Assert.Same(squelette.gameObject, n.raycasting.enemyTarget);
    }

    [Fact]
    public void J8_l_arme_et_la_boule_de_pouvoir_blessent()
    {
        // The save gives the player weapon index 2, so only the third right-hand weapon model is
        // active at start.
        using (new Sauvegarde(d => { d.SL_armePosseder = true; d.SL_indexArmePosseder = 2; }))
        {
            Niveau n = Niveau.Construire();
            EnemyAI squelette = Squelette(new Vector3(0, 1, 2.5f));
            DamageGemmeBrogan degats = Gemme();
            InteractionPrendreEspritGuardien esprit = Niveau.Interactif<InteractionPrendreEspritGuardien>("EspritGardien", new Vector3(6, 1, 0), null, null);
            n.Demarrer();
            PlayerArms arms = n.playerArms;
            Animator anim = arms.GetComponent<Animator>();

            Assert.True(arms.weaponMainDroite[2].activeSelf);
            Assert.False(arms.weaponMainDroite[1].activeSelf);

            // Mouse button 1 starts the ArmSlash2 state. The swing only deals damage through the
            // animation events that follow, which are fired by hand in the order the clip would
            // fire them.
            Moteur.Cliquer(1);
            Moteur.Frame();
            Assert.Equal("ArmSlash2", anim.etat);
            // One swing costs the skeleton one point (5 to 4) and the gem one point (3 to 2), and
            // it shows the gem's spark, since the gem sits within reach of the blade.
            Moteur.Evenement(arms.gameObject, "ActiveBC");
            Moteur.Evenement(arms.gameObject, "MakeDamage");
            Moteur.Frame();
            Moteur.Evenement(arms.gameObject, "DesactiveBC");
            Assert.Equal(4, squelette.health);
            Assert.Equal(2, degats.objectHealth);
            Assert.True(degats.spark.activeSelf);

            // Taking the guardian spirit raises move speed to 5.5 and shows the power object in
            // hand; mouse button 0 then enters LaunchPouvoir.
            esprit.Interaction();
            Assert.Equal(5.5f, n.fpsController.moveSpeed);
            Assert.True(arms.pouvoirObject.activeSelf);
            Moteur.Frame();
            Moteur.Cliquer(0);
            Moteur.Frame();
            Assert.Equal("LaunchPouvoir", anim.etat);
            // The UsePowerBall event hides the held power and launches the ball.
            Moteur.Evenement(arms.gameObject, "UsePowerBall");
            Assert.False(arms.pouvoirObject.activeSelf);
            // After 0.3 s in 0.02 s steps, the ball has crossed the 2.5 units to the skeleton and
            // taken it from 4 to 2. The ball is gone and an impact effect has been spawned.
            Moteur.Attendre(0.3f, 0.02f);
            Assert.Equal(2, squelette.health);
            Assert.Null(GameObject.Find("PowerBall(Clone)"));
            Assert.NotNull(GameObject.Find("FireBallImpact(Clone)"));
        }
    }

    [Fact]
    public void J8_la_torche_allume_les_braseros_et_ouvre_la_table()
    {
        Niveau n = Niveau.Construire();
        Torche torche = Niveau.Interactif<Torche>("TorcheMurale", new Vector3(3, 1, 3), null, null);
        BraseroInteraction allume = Brasero(new Vector3(-3, 1, 3), true);
        BraseroInteraction eteint = Brasero(new Vector3(-3, 1, -3), false);
        GameObject table = Niveau.Objet("TableTransmutation", new Vector3(0, 1, 0));
        Niveau.Boite(table, new Vector3(3, 3, 3), true);
        Animator animTable = table.AddComponent<Animator>();
        table.AddComponent<AudioSource>();
        TableTransmutation transmutation = table.AddComponent<TableTransmutation>();
        transmutation._brasero1 = allume;
        transmutation._brasero2 = eteint;
        n.Demarrer();
        PlayerArms arms = n.playerArms;
        Image slot = GameObject.Find("AccessoireSlotSprite").GetComponent<Image>();

        torche.Interaction();
        // Tab equips the picked-up torch in the accessory slot. The torch starts unlit, with its
        // flames off.
        Moteur.Taper(KeyCode.Tab);
        Assert.Same(arms.torcheSprite, slot.sprite);
        Assert.True(arms.torcheObject.activeSelf);
        Assert.False(arms.torcheFlammes.activeSelf);

        // An unlit brasero with an unlit torch shows the missing-object dialogue and stays unlit.
        eteint.Interaction();
        Assert.Equal("Il vous manque un objet.", GameObject.Find("DialoguePanel").GetComponent<TMP_Text>().text);
        Assert.False(eteint.allumer);

        // Using the lit brasero immobilises the player and plays AllumerTorche; the
        // ActiveTorcheFlamme event then shows both the flames and the light of the torch.
        allume.Interaction();
        Assert.True(n.fpsController.immobiliser);
        Assert.Equal("AllumerTorche", arms.GetComponent<Animator>().etat);
        Moteur.Evenement(arms.gameObject, "ActiveTorcheFlamme");
        Assert.True(arms.torcheFlammes.activeSelf && arms.torcheLight.activeSelf);

        // Once the second brasero is lit by the burning torch, both of the table's braseros are
        // lit. The table plays its Ouverture state and its TableTransmutation component is
        // destroyed.
        eteint.Interaction();
        Moteur.Attendre(2.2f);
        Assert.True(eteint.allumer);
        Assert.True(eteint.transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal("Ouverture", animTable.etat);
        Assert.True(transmutation == null);
        // The torch cooldown image is checked within a narrow range about 2.2 s after the torch
        // caught fire.
        Assert.InRange(GameObject.Find("AccessoireSlotSpriteCooldown").GetComponent<Image>().fillAmount, 0.22f, 0.24f);

        // After 28 more seconds the torch has burned out: the player no longer has it, it is
        // hidden, and the slot shows the empty-hand sprite.
        Moteur.Attendre(28f);
        Assert.False(arms.torchePosseder);
        Assert.False(arms.torcheObject.activeSelf);
        Assert.Same(arms.spriteMainVide, slot.sprite);
    }

    [Fact]
    public void J8_le_pied_de_biche_enleve_la_planche()
    {
        Niveau n = Niveau.Construire();
        InteractionPlancheBaricade planche = Niveau.Interactif<InteractionPlancheBaricade>("PlancheBaricade", new Vector3(0, 1.8f, 2), null, "Interaction_enlever");
        planche.keyManqueObject = "Interaction_manque_objet";
        planche.audioComponent = planche.gameObject.AddComponent<AudioSource>();
        InteractionPrendrePiedDeBiche pied = Niveau.Interactif<InteractionPrendrePiedDeBiche>("PiedDeBicheSol", new Vector3(3, 1.8f, 1), null, null);
        pied.prendrePiedDeBiche = new AudioClip();
        n.Demarrer();
        PlayerArms arms = n.playerArms;

        // The plank sits straight ahead at 2 units and the crowbar is off to the side, so F
        // targets the plank and, with no crowbar yet, shows the missing-object dialogue.
        Moteur.Taper(KeyCode.F);
        Assert.Equal("Il vous manque un objet.", GameObject.Find("DialoguePanel").GetComponent<TMP_Text>().text);

        // At z = 1 the crowbar now lies in front of the plank on the same line of sight, so the
        // next F picks it up, plays its clip and destroys it.
        pied.transform.position = new Vector3(0, 1.8f, 1);
        Moteur.Frame();
        Moteur.Taper(KeyCode.F);
        Assert.True(arms.piedDeBicheIcone.activeSelf);
        Assert.Contains(pied.prendrePiedDeBiche, AudioSource.sonsJoues);
        Assert.True(pied == null);
        // A second F now targets the plank. The crowbar animation runs with the player
        // immobilised, and the plank is gone after one second; ActionPiedDeBicheTerminer then
        // hides the crowbar and clears the in-progress flag.
        Moteur.Taper(KeyCode.F);
        Assert.True(n.fpsController.immobiliser);
        Assert.True(arms.piedDeBicheObject.activeSelf);
        Assert.Equal("PiedDeBiche", arms.GetComponent<Animator>().etat);
        Moteur.Attendre(1f);
        Assert.True(planche == null);
        Moteur.Evenement(arms.gameObject, "ActionPiedDeBicheTerminer");
        Assert.False(arms.piedDeBicheObject.activeSelf);
        Assert.False(arms.actionPiedDeBicheEnCours);
    }

    [Fact]
    public void J9_l_objet_pris_entre_dans_l_inventaire()
    {
        Niveau n = Niveau.Construire();
        GameObject inventaire = Niveau.Objet("Inventaire", Vector3.zero, n.canvas.transform);
        AudioSource sonInventaire = inventaire.AddComponent<AudioSource>();
        Inventory inventory = inventaire.AddComponent<Inventory>();
        // Two slots, each with its own Icone image; the icon stays disabled until an item fills
        // that slot.
        inventory.slotsArray = new InventorySlot[2];
        for (int i = 0; i < 2; i++)
        {
            InventorySlot s = inventory.slotsArray[i] = Niveau.Objet("Slot" + i, Vector3.zero, inventaire.transform).AddComponent<InventorySlot>();
            s.slotIcone = Niveau.Texte<Image>(s.gameObject, "Icone");
        }
        ItemSO cle = new ItemSO { itemName = "Cle", itemIcone = new Sprite() };
        ItemSO corde = new ItemSO { itemName = "Corde", itemIcone = new Sprite() };
        InteractionPrendreObject objet = Niveau.Interactif<InteractionPrendreObject>("Cle", new Vector3(3, 1, 3), "ObjectName_pierre", "Interaction_prendre");
        objet.item = cle;
        InteractionPrendreObjetEvent objetEvent = Niveau.Interactif<InteractionPrendreObjetEvent>("Corde", new Vector3(-3, 1, 3), null, "Interaction_prendre");
        objetEvent.item = corde;
        InteractionAnimation trappe = Niveau.Interactif<InteractionAnimation>("Trappe", new Vector3(-3, 1, -3), null, null);
        trappe.gameObject.AddComponent<AudioSource>();
        Animation animTrappe = trappe.gameObject.AddComponent<Animation>();
        // Linking the trap object means that picking up the rope also plays the trap's Animation,
        // exactly once.
        objetEvent._scriptInteraction = trappe.gameObject;
        n.Demarrer();

        Assert.False(inventory.slotsArray[0].slotIcone.enabled);
        objet.Interaction();
        objetEvent.Interaction();
        Moteur.Frame();
        // Items fill the inventory in pickup order. Each pickup plays the inventory sound once,
        // for two plays in all, and both pickup objects are destroyed.
        Assert.Equal(new[] { cle, corde }, inventory.itemsListe);
        Assert.True(inventory.slotsArray[1].slotIcone.enabled);
        Assert.Same(cle.itemIcone, inventory.slotsArray[0].slotIcone.sprite);
        Assert.Same(corde.itemIcone, inventory.slotsArray[1].slotIcone.sprite);
        Assert.Equal(2, sonInventaire.lectures);
        Assert.True(objet == null && objetEvent == null);
        Assert.Equal(1, animTrappe.lectures);
    }

    [Fact]
    public void J10_la_carte_montre_le_morceau_trouve()
    {
        Niveau n = Niveau.Construire();
        InteractionPrendreCarte morceau = Niveau.Interactif<InteractionPrendreCarte>("MorceauCarte", new Vector3(3, 1, 3), "ObjectName_carte", "Interaction_prendre");
        // Taking map piece 2 and then pressing M opens the map panel, where the test expects child
        // 1 to be active and child 2 to stay inactive; a second M closes the panel.
        morceau.carteID = 2;
        n.Demarrer();
        Transform carte = n.canvas.transform.Find("CartePanel");
        Assert.False(carte.gameObject.activeSelf);

        morceau.Interaction();
        Moteur.Taper(KeyCode.M);
        Assert.True(morceau == null);
        Assert.True(carte.gameObject.activeSelf);
        Assert.False(carte.GetChild(2).gameObject.activeSelf);
        Assert.True(carte.GetChild(1).gameObject.activeSelf);
        Moteur.Taper(KeyCode.M);
        Assert.False(carte.gameObject.activeSelf);
    }

    [Fact]
    public void J11_la_note_s_ouvre_et_x_la_ferme()
    {
        Niveau n = Niveau.Construire();
        GameObject panneau = n.canvas.transform.Find("NotePanel").gameObject;
        Image fond = panneau.AddComponent<Image>();
        InteractionLireNote note = Niveau.Interactif<InteractionLireNote>("Note", new Vector3(3, 1, 3), "ObjectName_note", "Interaction_lire");
        // The note text comes from this key. The expected panel text is the resolved string
        // followed by two line breaks.
        note.textKey = "Note_texte";
        InteractionNoteInformation information = Niveau.Interactif<InteractionNoteInformation>("NoteInformation", new Vector3(-3, 1, 3), "ObjectName_note", "Interaction_lire");
        information.notePanelGO = panneau;
        information.noteBackgroundComp = fond;
        information.image = new Sprite();
        n.Demarrer();

        note.Interaction();
        Assert.True(panneau.activeSelf);
        Assert.True(n.raycasting.notePanelOuvert);
        // While the note is open, the raycaster's note flag is set; X closes the panel and clears
        // the flag.
        Assert.Equal("Ne vous fiez pas aux murs : certains cachent un passage." + Environment.NewLine + Environment.NewLine, panneau.transform.GetChild(1).GetComponent<TMP_Text>().text);
        Moteur.Taper(KeyCode.X);
        Assert.False(panneau.activeSelf);
        Assert.False(n.raycasting.notePanelOuvert);

        information.Interaction();
        Assert.True(panneau.activeSelf);
        Assert.Same(information.image, fond.sprite);
        Moteur.Taper(KeyCode.X);
        Assert.False(panneau.activeSelf);
    }

    /// <summary>
    /// The potion gets its own clip, which pickup plays. The name and prompt keys feed the look-at
    /// texts checked in J7.
    /// </summary>
    static PotionSoin Potion(Vector3 position)
    {
        PotionSoin p = Niveau.Interactif<PotionSoin>("Potion", position, "ObjectName_potion", "Interaction_prendre");
        p.potionSound = new AudioClip();
        return p;
    }

    static EnemyAI Squelette(Vector3 position)
    {
        // The "Enemy" tag and the capsule collider let the raycaster report this object as an
        // enemy.
        GameObject g = Niveau.Objet("Squelette", position, null, "Enemy");
        g.AddComponent<CapsuleCollider>();
        g.AddComponent<NavMeshAgent>();
        g.AddComponent<Animator>();
        g.AddComponent<AudioSource>();
        EnemyAI e = g.AddComponent<EnemyAI>();
        // The damage trigger is a child placed one unit toward −z from the skeleton, between it
        // and a player standing at the origin.
        e.damageTrigger = Niveau.Boite(Niveau.Objet("DamageTrigger", position + Vector3.back, g.transform), Vector3.one, true);
        e.sounds = new[] { new AudioClip() };
        e.enemyName = "Squelette";
        e.health = 5;
        e.state = EnemyClasse.FSMState.IDLE;
        e.playerDetected = true;
        return e;
    }

    /// <summary>A vulnerable gem at three hits, where the sword's swing reaches.</summary>
    static DamageGemmeBrogan Gemme()
    {
        // The gem is tagged "DestructiveObject". Its spark child starts active, so the J8 test
        // reads the spark's state after the hit rather than a change of state.
        GameObject gemme = Niveau.Objet("Gemme", new Vector3(0.9f, 1.8f, 1), null, "DestructiveObject");
        Niveau.Boite(gemme, Vector3.one, false);
        gemme.AddComponent<AudioSource>();
        DamageGemmeBrogan degats = gemme.AddComponent<DamageGemmeBrogan>();
        degats.objectHealth = 3;
        degats.vulnerable = true;
        degats.spark = Niveau.Objet("Etincelle", gemme.transform.position, gemme.transform);
        return degats;
    }

    static BraseroInteraction Brasero(Vector3 position, bool allumer)
    {
        BraseroInteraction b = Niveau.Interactif<BraseroInteraction>("Brasero", position, null, "Interaction_utiliser");
        b.gameObject.AddComponent<AudioSource>();
        // The flame is the brasero's first child, which the torch test reads to confirm the
        // brasero caught fire.
        Niveau.Objet("Flamme", position + Vector3.up, b.transform);
        b.allumer = allumer;
        // This key is the missing-object dialogue shown when the brasero is used without a lit
        // torch.
        b.key = "Interaction_manque_objet";
        return b;
    }

    [Fact]
    public void J3_J5_J8_la_toile_les_ramassages_l_epee_et_la_table_gardent_leur_effet()
    {
        using (new Sauvegarde(d => { d.SL_armePosseder = true; d.SL_indexArmePosseder = 2; }))
        {
            Niveau n = Niveau.Construire();
            PotionSoin[] potions = { Potion(new Vector3(3, 1, 3)), Potion(new Vector3(-3, 1, 3)) };
            InteractionParcheminDetection[] parchemins = new InteractionParcheminDetection[2];
            for (int i = 0; i < 2; i++) parchemins[i] = Niveau.Interactif<InteractionParcheminDetection>("Parchemin", new Vector3(6, 1, 3 * i), null, null);
            DamageGemmeBrogan degats = Gemme();
            GameObject table = Niveau.Objet("TableTransmutation", new Vector3(0, 1, 20));
            Niveau.Boite(table, new Vector3(3, 3, 3), true);
            table.AddComponent<Animator>();
            AudioSource sonTable = table.AddComponent<AudioSource>();
            TableTransmutation transmutation = table.AddComponent<TableTransmutation>();
            transmutation._brasero1 = Brasero(new Vector3(-3, 1, 20), true);
            transmutation._brasero2 = Brasero(new Vector3(3, 1, 20), true);
            n.Demarrer();
            PlayerArms arms = n.playerArms;

            // Space puts the player in stealth before the slow zones, so the zones must restore
            // the speed that matches the current mode.
            Moteur.Taper(KeyCode.Space);
            // First pass: the player stays in stealth, so speed returns to 2. Second pass: stealth
            // is left while slowed, so speed returns to the walking value of 3.5.
            foreach (bool sortDeDiscretion in new[] { false, true })
            {
                GameObject zone = Niveau.Objet("ZoneRalentie", n.joueur.transform.position);
                Niveau.Boite(zone, Vector3.one, true);
                zone.AddComponent<TriggerRalentirPlayer>();
                Moteur.Frame();
                if (sortDeDiscretion) Moteur.Taper(KeyCode.Space);
                Moteur.Attendre(3.1f);
                Assert.Equal(sortDeDiscretion ? 3.5f : 2f, n.fpsController.moveSpeed);
            }

            // Both cooldowns start at the first use. Picking up a second potion and scroll four
            // seconds later must not reset them: the potion fill is still about 0.6, and the
            // scroll fill is 0.93.
            potions[0].Interaction();
            parchemins[0].Interaction();
            Moteur.Taper(KeyCode.Alpha1);
            Moteur.Taper(KeyCode.Alpha2);
            Moteur.Attendre(4f);
            potions[1].Interaction();
            parchemins[1].Interaction();
            Moteur.Frame();
            // Only the first decimal is compared, so any fill between 0.55 and 0.65 passes.
            Assert.Equal(0.6, GameObject.Find("PotionSpriteCooldown").GetComponent<Image>().fillAmount, 1);
            Assert.Equal(0.93, GameObject.Find("ParcheminSpriteCooldown").GetComponent<Image>().fillAmount, 2);

            // With the collider switched on for a single frame, the gem loses exactly one point;
            // even with the gem vulnerable again, 1.1 s later its health is still 2.
            Moteur.Evenement(arms.gameObject, "ActiveBC");
            Moteur.Frame();
            Moteur.Evenement(arms.gameObject, "DesactiveBC");
            degats.vulnerable = true; // as the boss fight makes it again
            Moteur.Attendre(1.1f);
            Assert.Equal(2, degats.objectHealth);

            // Standing in the table trigger with both braseros lit plays the table's sound exactly
            // once over 1.1 s.
            n.joueur.transform.position = table.transform.position;
            Moteur.Attendre(1.1f);
            Assert.Equal(1, sonTable.lectures);
        }
    }
}
