/*
 * Builds small dungeon levels through Niveau and checks each puzzle mechanism: locks, pedestals,
 * levers, rune and roller puzzles, rotating walls, the gas mission and the end-of-level bonuses.
 * Construire starts a fresh level with a three-slot inventory. Meca places each mechanism at its
 * own spot along x using the shared counter place, and Grille gives InteractionDeplacer a 3-unit
 * lift. A typical test wires the mechanisms, calls n.Demarrer, triggers Interaction first without
 * the required items to check the missing-object message, then hands the items over with Donner
 * and checks the resulting object states after a wait.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EnigmesTests
{
    /// <summary>
    /// Localization key used by every mechanism for its missing-item message. TexteManque is the
    /// text it is expected to resolve to.
    /// </summary>
    const string Manque = "Interaction_manque_objet";
    const string TexteManque = "Il vous manque un objet.";
    /// <summary>
    /// Shared x offset for Meca. Construire resets it so each level lays out its mechanisms from x
    /// = 2 again.
    /// </summary>
    static float place;

    /// <summary>Le niveau, avec l'inventaire et ses trois cases.</summary>
    static Niveau Construire()
    {
        Niveau n = Niveau.Construire();
        // Must be reset here, because place is static and would otherwise keep growing across
        // tests.
        place = 0;
        GameObject sac = Niveau.Objet("Inventaire", Vector3.zero);
        sac.AddComponent<AudioSource>();
        Inventory inventaire = sac.AddComponent<Inventory>();
        // Three slots, each with an Image icon. The J18 lock test checks which slot icons show an
        // item.
        inventaire.slotsArray = new InventorySlot[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject slot = Niveau.Objet("Slot" + i, Vector3.zero, n.canvas.transform);
            inventaire.slotsArray[i] = slot.AddComponent<InventorySlot>();
            inventaire.slotsArray[i].slotIcone = slot.AddComponent<Image>();
        }
        return n;
    }

    static ItemSO Item(string nom, bool reutilisable = false)
    {
        return new ItemSO { itemName = nom, itemIcone = new Sprite(), reutilisable = reutilisable };
    }

    static void Donner(params ItemSO[] items)
    {
        // Relies on Inventory.instance, which exists only after Construire has added the Inventory
        // component.
        foreach (ItemSO item in items) Inventory.instance.AddItem(item);
    }

    static T Meca<T>(string nom) where T : InteractionClasse
    {
        // Each call advances place by 2, so the mechanisms of one level stand at x = 2, 4, 6 … at
        // y = 1 and z = 10. The last test shows these two keys displayed as "Porte" and "[F]
        // Utiliser".
        T t = Niveau.Interactif<T>(nom, new Vector3(place += 2, 1, 10), "ObjectName_porte", "Interaction_utiliser");
        t.gameObject.AddComponent<AudioSource>();
        return t;
    }

    static GameObject Objet(string nom)
    {
        return Niveau.Objet(nom, Vector3.zero);
    }

    static GameObject Cache(string nom)
    {
        GameObject g = Objet(nom);
        g.SetActive(false);
        return g;
    }

    static Animator Anime(string nom)
    {
        GameObject g = Objet(nom);
        g.AddComponent<AudioSource>();
        return g.AddComponent<Animator>();
    }

    static InteractionDeplacer Grille(string nom)
    {
        InteractionDeplacer d = Meca<InteractionDeplacer>(nom);
        // Opens by rising 3 units at speed 6, which takes about 0.5 s, so the 1 s waits in the
        // tests leave a margin.
        d.pointDeDepart = d.transform.position;
        d.pointDarriver = d.pointDeDepart + Vector3.up * 3;
        d.vitesseDeDeplacement = 6f;
        return d;
    }

    static bool Ouverte(InteractionDeplacer d)
    {
        // Open means exactly at the end point, not merely on the way.
        return d.transform.position == d.pointDarriver;
    }

    static TMP_Text Panneau()
    {
        return GameObject.Find("DialoguePanel").GetComponent<TMP_Text>();
    }

    /// <summary>
    /// Clears the panel before each call so the assertion can only pass on a fresh message. The
    /// inventory must not yet hold the required item.
    /// </summary>
    static void MessageManque(params InteractionClasse[] serrures)
    {
        foreach (InteractionClasse serrure in serrures)
        {
            Panneau().text = "";
            serrure.Interaction();
            Assert.Equal(TexteManque, Panneau().text);
        }
    }

    [Fact]
    public void J18_les_serrures_prennent_l_objet_sauf_s_il_est_reutilisable_et_ouvrent()
    {
        Niveau n = Construire();
        ItemSO cle = Item("Cle"), passe = Item("Passe", true);
        Animator porte = Anime("Porte");
        InteractionPorteOuverture ouverture = Meca<InteractionPorteOuverture>("Serrure");
        ouverture.objetRequis = cle;
        ouverture.objetAspawn = Cache("Coffre");
        ouverture.porteAanimer = porte.gameObject;
        ouverture.key = Manque;
        InteractionSerrureDeplaceObjet deplace = Meca<InteractionSerrureDeplaceObjet>("SerrureGrille");
        deplace.objetRequis = passe;
        deplace.objetAdeplacer = Grille("Grille");
        deplace.key = Manque;
        InteractionSerrureOctogonale octogonale = Meca<InteractionSerrureOctogonale>("SerrureOctogonale");
        octogonale.objetRequis = passe;
        octogonale.objetAdeplacer = Grille("GrilleOctogonale");
        octogonale.key = Manque;
        n.Demarrer();

        MessageManque(ouverture, deplace, octogonale);
        Assert.Null(porte.etat);

        // The key is consumed when used. The pass is reusable, so it opens both the moving grille
        // and the octagonal lock and stays in the inventory.
        Donner(cle, passe);
        ouverture.Interaction();
        deplace.Interaction();
        octogonale.Interaction();
        Moteur.Attendre(1f);

        Assert.Equal("Ouverture", porte.etat);
        Assert.True(ouverture.ouvert && ouverture.objetAspawn.activeSelf);
        Assert.True(Ouverte(deplace.objetAdeplacer) && Ouverte(octogonale.objetAdeplacer));
        Assert.Equal(new[] { passe }, Inventory.instance.itemsListe);
        // Only the pass remains, so slot 0 shows its icon and slot 1's icon is switched off.
        Assert.Same(passe.itemIcone, Inventory.instance.slotsArray[0].slotIcone.sprite);
        Assert.False(Inventory.instance.slotsArray[1].slotIcone.enabled);
        // A finished lock loses its tag and is no longer offered for interaction.
        Assert.Equal("Untagged", octogonale.tag);
    }

    [Fact]
    public void J18_les_socles_prennent_l_objet_et_font_apparaitre_ce_qu_ils_gardent()
    {
        Niveau n = Construire();
        // Some mechanisms write their message to this Text and others to the dialogue panel. The
        // loop below accepts either one by concatenating both.
        Text texte = Niveau.Texte<Text>(n.canvas, "TexteManque");
        ItemSO statuette = Item("Statuette"), main = Item("Main"), cristal = Item("Cristal"), gemme = Item("Gemme"), rune = Item("Rune");

        InteractionSpawnObject socle = Meca<InteractionSpawnObject>("Socle");
        socle.itemSOrequi = statuette;
        socle.objetAspawn = Cache("Statuette");
        socle.dialogueText = texte;
        socle.keyManqueItem = Manque;

        InteractionStatueMainVide statue = Meca<InteractionStatueMainVide>("Statue");
        statue.itemSOrequi = main;
        statue.objetAspawn = Cache("Main");
        statue._porteAdeplacer = Grille("PorteStatue");
        statue.dialogueText = texte;
        statue.keyManqueItem = Manque;

        InteractionSocleCristalBarriere pilier = Meca<InteractionSocleCristalBarriere>("Pilier");
        pilier.objetRequis = cristal;
        pilier.cristalAspawn = Cache("Cristal");
        pilier.gemmeAspawn = Cache("GemmeAllumee");
        pilier.gemmeAdestroy = Objet("GemmeEteinte");
        pilier.barrierePS = Objet("Barriere");
        pilier.pillierRune = Objet("RunePilier").AddComponent<Renderer>();
        // Emission is expected to be this colour times 2, alpha included: (0.5, 0.2, 0, 1) × 2
        // gives (1, 0.4, 0, 2) as asserted below.
        pilier.materialColor = new Color(0.5f, 0.2f, 0f);
        pilier.key = Manque;

        Level7Manager level7 = n.gameManagerObjet.AddComponent<Level7Manager>();
        HommeGolemAI golem = Cache("Golem").AddComponent<HommeGolemAI>();
        // The golem is registered under spot A, and the gaol barrier is marked isSpotA, so opening
        // it is expected to set this golem chasing the player.
        level7.hommeGolemSpotA.Add(golem.gameObject);
        InteractionBarriereMagiqueGeole barriere = Meca<InteractionBarriereMagiqueGeole>("BarriereGeole");
        barriere.objetRequis = gemme;
        barriere.cristalAspawn = Cache("CristalGeole");
        barriere.gemmeAspawn = Cache("GemmeGeole");
        barriere.gemmeAdestroy = Objet("GemmeGeoleEteinte");
        barriere.barrierePS = Objet("BarriereGeolePS");
        barriere.pillierRune = Objet("RuneGeole").AddComponent<Renderer>();
        barriere.isSpotA = true;
        barriere.dialogueText = texte;
        barriere.key = Manque;

        InteractionBraseroRuneMur runeMur = Meca<InteractionBraseroRuneMur>("RuneMur");
        runeMur.objetRequis = rune;
        runeMur.murAdetruire = Objet("Mur");
        runeMur.murAspawn = Cache("MurRune");
        runeMur.braseroAspawn = Cache("Brasero");
        runeMur.dialogueText = texte;
        runeMur.key = Manque;
        n.Demarrer();

        foreach (InteractionClasse s in new InteractionClasse[] { socle, statue, pilier, barriere, runeMur })
        {
            texte.text = Panneau().text = "";
            s.Interaction();
            Assert.Equal(TexteManque, texte.text + Panneau().text);
        }

        Donner(statuette, main, cristal, gemme, rune);
        foreach (InteractionClasse s in new InteractionClasse[] { socle, statue, pilier, barriere, runeMur }) s.Interaction();
        Moteur.Attendre(1f);

        // Every item here is non-reusable, so after one use each the inventory is empty.
        Assert.Empty(Inventory.instance.itemsListe);
        Assert.True(socle.objetAspawn.activeSelf && statue.objetAspawn.activeSelf);
        Assert.True(Ouverte(statue._porteAdeplacer));
        Assert.True(pilier.cristalAspawn.activeSelf && pilier.gemmeAspawn.activeSelf);
        Assert.False(pilier.gemmeAdestroy.activeSelf || pilier.barrierePS.activeSelf);
        Assert.Equal(new Color(1f, 0.4f, 0f, 2f), pilier.pillierRune.material.couleurs["_EmissionColor"]);
        Assert.True(barriere.cristalAspawn.activeSelf);
        Assert.False(barriere.barrierePS.activeSelf);
        Assert.Equal(HommeGolemAI.FSMHommeGolemState.CHASE, golem.hommeGolemState);
        Assert.Same(n.playerStats, golem._playerTarget);
        Assert.True(runeMur.murAspawn.activeSelf && runeMur.braseroAspawn.activeSelf);
        Assert.False(runeMur.murAdetruire.activeSelf);
        // The rune wall mechanism destroys itself once it has been used.
        Assert.True(runeMur == null);
        Assert.Equal("Untagged", socle.tag);
        Assert.Equal("Untagged", pilier.tag);
    }

    [Fact]
    public void J18_la_porte_sans_poignee_et_la_geole_se_deverrouillent_puis_s_ouvrent()
    {
        Niveau n = Construire();
        ItemSO gond = Item("Gond"), ferACheval = Item("FerACheval");
        Animator porte = Anime("Porte");
        InteractionPorteSansPoigne sansPoignee = Meca<InteractionPorteSansPoigne>("PorteSansPoignee");
        sansPoignee.objetRequis = gond;
        sansPoignee.objetAspawn = Cache("Poignee");
        sansPoignee.porteAanimer = porte.gameObject;
        sansPoignee.soundOuverture = new AudioClip();

        Animator geole = Anime("Geole");
        MinotaureAI minotaure = Objet("Minotaure").AddComponent<MinotaureAI>();
        minotaure.enabled = false;
        InteractionGeoleMinotaure cellule = Meca<InteractionGeoleMinotaure>("Cellule");
        cellule.objetRequis = ferACheval;
        cellule.porteAanimer = geole.gameObject;
        cellule.minotaureScript = minotaure;
        cellule.porteAspawn = Objet("PorteOuverte");
        cellule.gardeAspawn = Objet("GardeAssomme");
        cellule.gardeAdestroye = Objet("Garde");
        cellule.porteBarreauAdestroy = Objet("Barreaux");
        cellule.openSound = new AudioClip();
        cellule.key = Manque;
        n.Demarrer();

        // Demarrer is expected to hide the gaol's spawn objects until it opens.
        Assert.False(cellule.porteAspawn.activeSelf || cellule.gardeAspawn.activeSelf);
        MessageManque(sansPoignee, cellule);
        Assert.Null(porte.etat);
        Assert.Null(geole.etat);

        Donner(gond, ferACheval);
        // The first interaction with the hinge only installs the handle. The door animates on the
        // second interaction.
        sansPoignee.Interaction();
        Assert.True(sansPoignee.objetAspawn.activeSelf);
        Assert.Null(porte.etat);
        sansPoignee.Interaction();
        Assert.Equal("Ouverture", porte.etat);
        Assert.Contains(sansPoignee.soundOuverture, AudioSource.sonsJoues);

        cellule.Interaction();
        Assert.Equal("Ouverture", geole.etat);
        Assert.Equal(MinotaureAI.FSMState.SORTIE, minotaure.state);
        Assert.True(cellule.porteAspawn.activeSelf && cellule.gardeAspawn.activeSelf);
        // Opening the gaol swaps objects: it shows the open door and the knocked-out guard and
        // hides the guard and the bars.
        Assert.False(cellule.gardeAdestroye.activeSelf || cellule.porteBarreauAdestroy.activeSelf);
        Assert.Equal("Untagged", cellule.tag);
        Assert.Empty(Inventory.instance.itemsListe);
    }

    [Fact]
    public void J18_le_leste_et_le_support_placent_les_objets_un_a_un_ou_tous_ensemble()
    {
        Niveau n = Construire();
        ItemSO[] plaques = { Item("Plaque1"), Item("Plaque2"), Item("Plaque3") };
        InteractionLesteHerse leste = Meca<InteractionLesteHerse>("Leste");
        leste.herseAbouger = Niveau.Objet("Herse", new Vector3(0, 0, 20));
        leste.pierreAspawn1 = Cache("Pierre1");
        leste.pierreAspawn2 = Cache("Pierre2");
        leste.pierreAspawn3 = Cache("Pierre3");
        leste.itemSOrequi1 = plaques[0];
        leste.itemSOrequi2 = plaques[1];
        leste.itemSOrequi3 = plaques[2];

        ItemSO[] tablettes = { Item("T1"), Item("T2"), Item("T3"), Item("T4"), Item("T5") };
        InteractionSupportTablettes support = Meca<InteractionSupportTablettes>("Support");
        support.objet1Aspawn = Cache("Tablette1");
        support.objet2Aspawn = Cache("Tablette2");
        support.objet3Aspawn = Cache("Tablette3");
        support.objet4Aspawn = Cache("Tablette4");
        support.objet5Aspawn = Cache("Tablette5");
        support.itemSOrequi1 = tablettes[0];
        support.itemSOrequi2 = tablettes[1];
        support.itemSOrequi3 = tablettes[2];
        support.itemSOrequi4 = tablettes[3];
        support.itemSOrequi5 = tablettes[4];
        support.keyManqueItem = Manque;
        n.Demarrer();
        Vector3 depart = leste.transform.position;

        // Plates 3 and 2 are given, and plate 1 never is. The first interaction shows stone 2
        // before stone 3, so this order is checked too.
        Donner(plaques[2], plaques[1]);
        leste.Interaction();
        Assert.True(leste.pierreAspawn2.activeSelf);
        Assert.False(leste.pierreAspawn3.activeSelf);
        leste.Interaction();
        leste.Interaction();
        Assert.True(leste.pierreAspawn3.activeSelf);
        Assert.False(leste.pierreAspawn1.activeSelf);
        // With two of the three stones in place, the portcullis has risen to y = 0.8 and the
        // ballast has sunk by 0.2.
        Assert.True(leste.herseAbouger.transform.position == new Vector3(0, 0.8f, 20));
        Assert.True(leste.transform.position == depart + Vector3.down * 0.2f);

        Donner(tablettes[0], tablettes[3], tablettes[4]);
        // A single interaction places every held tablet (1, 4 and 5) and still reports the missing
        // ones. The support stays Interactif until all five are in place.
        support.Interaction();
        Assert.True(support.objet1Aspawn.activeSelf && support.objet4Aspawn.activeSelf && support.objet5Aspawn.activeSelf);
        Assert.False(support.objet2Aspawn.activeSelf);
        Assert.Equal(TexteManque, Panneau().text);
        Assert.Equal("Interactif", support.tag);

        Donner(tablettes[1], tablettes[2]);
        support.Interaction();
        Assert.True(support.objet2Aspawn.activeSelf && support.objet3Aspawn.activeSelf);
        Assert.Equal("Untagged", support.tag);
        Assert.Empty(Inventory.instance.itemsListe);
    }

    [Fact]
    public void J19_la_corde_et_les_rouages_font_marcher_les_leviers()
    {
        Niveau n = Construire();
        Text texte = Niveau.Texte<Text>(n.canvas, "TexteManque");
        ItemSO corde = Item("Corde"), rouage = Item("Rouage"), rouageAcier = Item("RouageAcier");
        InteractionRouageEtCorde mecanisme = Meca<InteractionRouageEtCorde>("Mecanisme");
        mecanisme.cordeAspawn = Cache("CordeInstallee");
        mecanisme.rouageAspawn = Cache("RouageInstalle");
        mecanisme.itemSOcorde = corde;
        mecanisme.itemSOrouage = rouage;
        mecanisme.dialogueText = texte;
        mecanisme.keyManqueItem = Manque;
        InteractionLevierRouageEtCorde levier = Meca<InteractionLevierRouageEtCorde>("Levier");
        Animator animLevier = levier.gameObject.AddComponent<Animator>();
        levier._mechanisme = mecanisme;
        levier._herseALever = Grille("Herse");
        levier.dialogueText = texte;
        levier.keyFonctionePas = Manque;

        InteractionSpawnRouagePorteAcier axe = Meca<InteractionSpawnRouagePorteAcier>("Axe");
        axe.objetAspawn = Cache("RouageAcierInstalle");
        axe.itemSOrequi = rouageAcier;
        LevierPorteAcierCoulissante levierAcier = Meca<LevierPorteAcierCoulissante>("LevierAcier");
        Animator animAcier = levierAcier.gameObject.AddComponent<Animator>();
        levierAcier.porteAcier = Grille("PorteAcier");
        axe._scriptObjetAatteindre = levierAcier;
        n.Demarrer();

        // The lever's mechanism is still incomplete, so its message goes to texte. The steel lever
        // has no fulfilled condition, so its message goes to the panel.
        levier.Interaction();
        Assert.Equal(TexteManque, texte.text);
        MessageManque(levierAcier);
        axe.Interaction();
        // The axle reports a missing item only through Moteur.journal and leaves the steel lever's
        // condition unset.
        Assert.Contains("Vous ne possedez pas l'objet", Moteur.journal);
        Assert.False(levierAcier.conditionRemplie);

        Donner(corde);
        texte.text = "";
        // With only the rope, the mechanism installs it and still reports the missing cog.
        mecanisme.Interaction();
        Assert.True(mecanisme.cordeOk && mecanisme.cordeAspawn.activeSelf);
        Assert.False(mecanisme.rouageOk);
        Assert.Equal(TexteManque, texte.text);

        Donner(rouage, rouageAcier);
        mecanisme.Interaction();
        axe.Interaction();
        Assert.True(mecanisme.rouageAspawn.activeSelf && axe.objetAspawn.activeSelf && levierAcier.conditionRemplie);
        // Each lever is pulled twice with 1 s waits, and the test only requires both doors to be
        // open after both pulls.
        levier.Interaction();
        levierAcier.Interaction();
        Moteur.Attendre(1f);
        levier.Interaction();
        levierAcier.Interaction();
        Moteur.Attendre(1f);

        Assert.True(Ouverte(levier._herseALever) && Ouverte(levierAcier.porteAcier));
        Assert.Equal("LevierRotationOuverture", animLevier.etat);
        Assert.Equal("LevierRotationOuverture", animAcier.etat);
        Assert.Equal("Untagged", levierAcier.tag);
        Assert.Empty(Inventory.instance.itemsListe);
    }

    [Fact]
    public void J20_les_portes_a_condition_demandent_l_epee_le_bon_cote_ou_le_pied_de_biche()
    {
        Niveau n = Construire();
        InteractionPorteEpeeBoss porteEpee = Meca<InteractionPorteEpeeBoss>("PorteEpee");
        porteEpee.anim = Anime("PorteBoss");
        porteEpee.key = Manque;
        InteractionPorteOneSide sens = Meca<InteractionPorteOneSide>("PorteSens");
        Animator animSens = Anime("PorteSensUnique");
        sens.porteAanimer = animSens.gameObject;
        GameObject bonCote = Niveau.Objet("BonCote", new Vector3(0, 1, -6));
        Niveau.Boite(bonCote, new Vector3(2, 2, 2), true);
        bonCote.AddComponent<TriggerPorteOneSide>()._scriptDeLaSerrure = sens.gameObject;
        InteractionPlancheBaricade planches = Meca<InteractionPlancheBaricade>("Planches");
        planches.audioComponent = planches.GetComponent<AudioSource>();
        planches.keyManqueObject = Manque;
        // The crowbar sits at (0, 1.8, 2). The last test puts an object at the same spot to have
        // the HUD show its name, and the F press below is expected to pick the crowbar up.
        Niveau.Interactif<InteractionPrendrePiedDeBiche>("PiedDeBiche", new Vector3(0, 1.8f, 2), null, null);
        n.Demarrer();

        MessageManque(porteEpee, planches);
        sens.Interaction();
        Moteur.Attendre(1f);
        Assert.Null(porteEpee.anim.etat);
        Assert.Null(animSens.etat);
        Assert.True(planches != null);

        // Weapon index 2 is treated as the sword this door asks for.
        n.playerArms.indexArmePosseder = 2;
        porteEpee.Interaction();
        Assert.Equal("PorteEpeeBossOuverture", porteEpee.anim.etat);
        Assert.Equal("Untagged", porteEpee.tag);
        // Opening immobilises the player and hides the right-hand weapon 2. The weapon is back by
        // 2.6 s, and movement is freed by 4.1 s.
        Assert.True(n.fpsController.immobiliser);
        Assert.False(n.playerArms.weaponMainDroite[2].activeSelf);
        Moteur.Attendre(2.6f);
        Assert.True(n.playerArms.weaponMainDroite[2].activeSelf);
        Moteur.Attendre(1.5f);
        Assert.False(n.fpsController.immobiliser);

        // The door opens only after a frame with the player inside the 2×2×2 trigger box at z =
        // -6. Leaving it clears goodSide again.
        n.joueur.transform.position = bonCote.transform.position;
        Moteur.Frame();
        sens.Interaction();
        Assert.Equal("Ouverture", animSens.etat);
        n.joueur.transform.position = Vector3.up;
        Moteur.Frame();
        Assert.False(sens.goodSide);

        Moteur.Taper(KeyCode.F);
        planches.Interaction();
        Assert.True(n.playerArms.actionPiedDeBicheEnCours && n.playerArms.piedDeBicheObject.activeSelf);
        // Prying the planks plays the sound once and destroys them within 1 s.
        Assert.Equal(1, planches.audioComponent.lectures);
        Moteur.Attendre(1f);
        Assert.True(planches == null);
    }

    [Fact]
    public void J21_la_quatrieme_rune_ouvre_la_porte()
    {
        Niveau n = Construire();
        MasterRuneSolPuzzle master = Objet("Runes").AddComponent<MasterRuneSolPuzzle>();
        master.objetAdeplacer = Grille("PorteRunes");
        InteractionRuneSolPuzzle[] runes = new InteractionRuneSolPuzzle[4];
        for (int i = 0; i < 4; i++)
        {
            runes[i] = Meca<InteractionRuneSolPuzzle>("Rune" + i);
            runes[i].runeMaterial = runes[i].gameObject.AddComponent<Renderer>();
            runes[i].materialColor = Color.blue;
            runes[i]._masterPuzzle = master;
        }
        n.Demarrer();

        // Three of the four runes leave the door shut. Each active rune's emission is its colour
        // times 10.
        for (int i = 0; i < 3; i++) runes[i].Interaction();
        Moteur.Attendre(1f);
        Assert.True(master.objetAdeplacer.transform.position == master.objetAdeplacer.pointDeDepart);
        Assert.Equal(Color.blue * 10f, runes[2].runeMaterial.material.couleurs["_EmissionColor"]);

        runes[3].Interaction();
        Moteur.Attendre(1f);
        Assert.True(runes[3].runeActiver);
        Assert.True(Ouverte(master.objetAdeplacer));
    }

    [Fact]
    public void J22_les_rouleaux_sur_leur_code_ouvrent_quand_le_joueur_est_sur_la_plaque()
    {
        Niveau n = Construire();
        MasterRouleauCode master = Objet("Code").AddComponent<MasterRouleauCode>();
        master.objetAdeplacer = Grille("PorteCode");
        InteractionRouleauCode premier = Meca<InteractionRouleauCode>("Rouleau1"), second = Meca<InteractionRouleauCode>("Rouleau2");
        // Target positions: the first roller needs one step, the second needs two.
        premier.rotationVoulu = 1;
        second.rotationVoulu = 2;
        master.rouleauxCode.AddRange(new[] { premier, second });
        GameObject plaque = Niveau.Objet("Plaque", new Vector3(0, 0.5f, -6));
        Niveau.Boite(plaque, new Vector3(2, 1, 2), true);
        plaque.AddComponent<AudioSource>();
        SoclePiegeRouleauCode socle = plaque.AddComponent<SoclePiegeRouleauCode>();
        socle._masterRouleauCode = master;
        socle.ringFire1 = Objet("Feu1");
        socle.ringFire2 = Objet("Feu2");
        socle.soundClic = new AudioClip();
        n.Demarrer();
        Assert.False(socle.ringFire1.activeSelf || socle.ringFire2.activeSelf);

        premier.Interaction();
        second.Interaction();
        // The second call comes while the roller is still turning. After 0.6 s rotationActuelle is
        // 1, so that call did not count.
        second.Interaction();
        Moteur.Attendre(0.6f);
        Assert.Equal(1, second.rotationActuelle);
        second.Interaction();
        Moteur.Attendre(1f);
        Assert.True(premier.codeExact && second.codeExact);
        // Two steps on the second roller give z = -120° (reported as 240°, minus 360), that is,
        // -60° per step. The code is right, but the door still waits for the plate.
        Assert.Equal(-120f, second.transform.eulerAngles.z - 360f, 2);
        Assert.True(master.objetAdeplacer.transform.position == master.objetAdeplacer.pointDeDepart);

        // Standing on the 2×1×2 plate at z = -6 lights both fire rings, plays the click and opens
        // the door. Leaving it turns the rings off.
        n.joueur.transform.position = plaque.transform.position;
        Moteur.Attendre(1f);
        Assert.True(master.playerInTrigger && socle.ringFire1.activeSelf && socle.ringFire2.activeSelf);
        Assert.Contains(socle.soundClic, AudioSource.sonsJoues);
        Assert.True(Ouverte(master.objetAdeplacer));

        n.joueur.transform.position = Vector3.up;
        Moteur.Frame();
        Assert.False(master.playerInTrigger || socle.ringFire1.activeSelf);
    }

    [Fact]
    public void J23_le_mur_s_ouvre_quand_toutes_les_pierres_sont_enlevees()
    {
        Niveau n = Construire();
        MurPierreAmovible mur = Objet("MurPierres").AddComponent<MurPierreAmovible>();
        mur.nombrePierres = 3;
        mur.objetAdeplacer = Grille("Passage");
        InteractionPierreAmovible[] pierres = new InteractionPierreAmovible[3];
        AudioClip bruit = new AudioClip();
        for (int i = 0; i < 3; i++)
        {
            pierres[i] = Meca<InteractionPierreAmovible>("Pierre" + i);
            pierres[i].stoneMove = bruit;
            pierres[i]._murPierreAmovible = mur;
        }
        n.Demarrer();
        // Demarrer replaces the name set by Meca with the stone's own "Pierre".
        Assert.Equal("Pierre", pierres[0].objectName);

        pierres[0].Interaction();
        pierres[1].Interaction();
        Moteur.Attendre(1f);
        // Each removed stone destroys itself. Two of the three leave the passage shut.
        Assert.True(pierres[0] == null && pierres[1] == null);
        Assert.True(mur.objetAdeplacer.transform.position == mur.objetAdeplacer.pointDeDepart);

        pierres[2].Interaction();
        Moteur.Attendre(1f);
        Assert.True(Ouverte(mur.objetAdeplacer));
        // One stone sound per removed stone, three in all.
        Assert.Equal(3, AudioSource.sonsJoues.FindAll(s => s == bruit).Count);
    }

    [Fact]
    public void J24_la_poignee_tourne_le_mur_d_un_quart_de_tour()
    {
        Niveau n = Construire();
        WallRotation mur = Objet("MurTournant").AddComponent<WallRotation>();
        InteractionPoigneeWallRotation poignee = Meca<InteractionPoigneeWallRotation>("Poignee");
        poignee._wallRotation = mur;
        n.Demarrer();

        // The wall turns 90° in about 2 s: 45° at 1 s and 90° by 2.1 s. The handle is untagged
        // while it turns, so it cannot be used again until the wall stops.
        poignee.Interaction();
        Assert.Equal("Untagged", poignee.tag);
        Moteur.Attendre(1f);
        Assert.True(mur.enRotation);
        Assert.Equal(45f, mur.transform.eulerAngles.y, 0);
        Moteur.Attendre(1.1f);
        Assert.False(mur.enRotation);
        Assert.Equal(90f, mur.transform.eulerAngles.y, 3);
        Assert.Equal("Interactif", poignee.tag);

        poignee.Interaction();
        Moteur.Attendre(2.1f);
        // A second quarter turn brings the wall to 180°, so its forward vector now points back.
        Assert.True(mur.transform.rotation * Vector3.forward == Vector3.back);
    }

    [Fact]
    public void J25_l_orbe_s_allume_quand_chaque_socle_a_sa_gemme()
    {
        Niveau n = Construire();
        OrbeManager orbes = Objet("Orbes").AddComponent<OrbeManager>();
        // One flag per pedestal, indexed by gemmeID.
        orbes.gemmesPlacer = new bool[2];
        orbes.orbe = Cache("Orbe");
        ItemSO[] gemmes = { Item("Gemme0"), Item("Gemme1") };
        InteractionSocleGemmeAnimus[] socles = new InteractionSocleGemmeAnimus[2];
        for (int i = 0; i < 2; i++)
        {
            socles[i] = Meca<InteractionSocleGemmeAnimus>("Socle" + i);
            socles[i]._orbeManager = orbes;
            socles[i].objetAspawn = Cache("GemmePosee" + i);
            socles[i].itemSOrequi = gemmes[i];
            socles[i].gemmeID = i;
        }
        n.Demarrer();

        socles[0].Interaction();
        Assert.Contains("Vous ne possedez pas l'objet", Moteur.journal);
        Assert.False(socles[0].objetAspawn.activeSelf);

        // Gem 1 is placed first: the orb only lights once both flags are set, whatever the order.
        Donner(gemmes[1]);
        socles[1].Interaction();
        Assert.True(socles[1].objetAspawn.activeSelf);
        Assert.Equal("Untagged", socles[1].tag);
        Assert.False(orbes.orbe.activeSelf);

        Donner(gemmes[0]);
        socles[0].Interaction();
        Assert.True(orbes.orbe.activeSelf);
    }

    [Fact]
    public void J26_couper_la_corde_fait_tomber_le_lustre()
    {
        // Uses no Construire: the rope only needs the Interactif tag given here.
        Moteur.Reinitialiser();
        GameObject lustre = Niveau.Objet("Lustre", new Vector3(0, 6, 0));
        Rigidbody corps = lustre.AddComponent<Rigidbody>();
        lustre.AddComponent<Lustres>();
        CordesLustres corde = Niveau.Objet("Corde", new Vector3(0, 8, 0), null, "Interactif").AddComponent<CordesLustres>();
        corde.lustre = lustre;
        Moteur.Frame();
        // The chandelier hangs kinematic until the rope is cut. Cutting clears isKinematic and
        // destroys the rope.
        Assert.True(corps.isKinematic);

        corde.Interaction();
        Moteur.Frame();
        Assert.False(corps.isKinematic);
        Assert.True(corde == null);
    }

    [Fact]
    public void J27_animation_debris_teleporteur_ascenseur_et_pont_tournant()
    {
        Niveau n = Construire();
        InteractionAnimation coffre = Meca<InteractionAnimation>("Coffre");
        coffre.sound = new AudioClip();
        Animation animation = coffre.gameObject.AddComponent<Animation>();
        InteractionDestroy eboulis = Meca<InteractionDestroy>("Eboulis");
        AudioClip bruit = eboulis.stoneMove = new AudioClip();
        InteractionTeleporteur teleporteur = Meca<InteractionTeleporteur>("Teleporteur");
        Animator portail = Anime("Portail");
        teleporteur.portailGO = portail.gameObject;
        InteractionOrbeAcensseurMage orbe = Meca<InteractionOrbeAcensseurMage>("OrbeAscenseur");
        Animator plateforme = Anime("Plateforme");
        orbe.plateforme = plateforme.gameObject;
        orbe.light = Cache("LumiereAscenseur");
        Animator animPont = Anime("Pont");
        PontTournant pont = animPont.gameObject.AddComponent<PontTournant>();
        pont.audioComponent = animPont.GetComponent<AudioSource>();
        BoxCollider[] bords = new BoxCollider[4];
        for (int i = 0; i < 4; i++) bords[i] = Niveau.Boite(Niveau.Objet("Bord" + i, new Vector3(-4, 0, 4 * i)), Vector3.one, false);
        pont.bc1 = bords[0];
        pont.bc2 = bords[1];
        pont.bc3 = bords[2];
        pont.bc4 = bords[3];
        n.Demarrer();

        coffre.Interaction();
        eboulis.Interaction();
        teleporteur.Interaction();
        // The teleporter is triggered twice but plays its sound only once.
        teleporteur.Interaction();
        orbe.Interaction();
        Moteur.Frame();

        Assert.Equal(1, animation.lectures);
        Assert.False(coffre.GetComponent<BoxCollider>().enabled);
        Assert.Equal("Untagged", coffre.tag);
        Assert.Contains(coffre.sound, AudioSource.sonsJoues);
        Assert.True(eboulis == null);
        Assert.Contains(bruit, AudioSource.sonsJoues);
        Assert.Equal("PortailTPactivation", portail.etat);
        Assert.Equal(1, teleporteur.GetComponent<AudioSource>().lectures);
        Assert.Equal("AscensseurMage", plateforme.etat);
        Assert.True(orbe.light.activeSelf);

        // Demarrer leaves bridge edges 0 and 1 disabled.
        Assert.False(bords[0].enabled || bords[1].enabled);
        Moteur.Evenement(pont.gameObject, "ActivationDuPont");
        // The second ActivationDuPont in a row has no effect: opening is animated once and, as the
        // play count of 2 at the end shows, its sound plays once.
        Moteur.Evenement(pont.gameObject, "ActivationDuPont");
        Assert.Equal("Ouverture", animPont.etat);
        // All four edge colliders are on while the bridge moves. FinAnimationOuverture then keeps
        // only edges 0 and 1.
        Assert.True(pont.ouvert && Array.TrueForAll(bords, b => b.enabled));
        Moteur.Evenement(pont.gameObject, "FinAnimationOuverture");
        Assert.True(bords[0].enabled && bords[1].enabled);
        Assert.False(bords[2].enabled || bords[3].enabled);
        // The next activation closes the bridge and plays the second sound.
        Moteur.Evenement(pont.gameObject, "ActivationDuPont");
        Assert.Equal("Fermeture", animPont.etat);
        Assert.False(pont.ouvert);
        Assert.Equal(2, pont.audioComponent.lectures);
    }

    /// <summary>The level 7 bis gas mission, three valves of four already shut.</summary>
    static Level7BisManager NiveauGaz(Niveau n)
    {
        GameObject mission = Niveau.Objet("PanelMission", Vector3.zero, n.canvas.transform);
        Niveau.Texte<TMP_Text>(mission, "Compteur");
        Level7BisManager niveauGaz = n.gameManagerObjet.AddComponent<Level7BisManager>();
        niveauGaz.panelMission = mission;
        niveauGaz.textMission = Niveau.Texte<TMP_Text>(mission, "TexteMission");
        niveauGaz.imageSuccesMission = Cache("Succes");
        niveauGaz.imageEchecMission = Cache("Echec");
        niveauGaz.gazParticules = Objet("Gaz");
        niveauGaz.missionTimer = 300f;
        // Three valves of four already shut, so a single valve completes the mission.
        niveauGaz.countValveFermer = 3;
        return niveauGaz;
    }

    [Fact]
    public void J27_la_vanne_tourne_puis_coupe_le_gaz()
    {
        Niveau n = Construire();
        Level7BisManager niveauGaz = NiveauGaz(n);
        InteractionValveGaz vanne = Meca<InteractionValveGaz>("Vanne");
        vanne.rotationX = true;
        vanne._level7BisManager = niveauGaz;
        vanne.audioComp = vanne.GetComponent<AudioSource>();
        vanne.audioGaz = Objet("SonGaz").AddComponent<AudioSource>();
        vanne.gazAeration = Objet("Aeration");
        n.Demarrer();

        vanne.Interaction();
        Assert.Equal("Untagged", vanne.tag);
        Moteur.Attendre(1f);
        Assert.True(vanne.enRotation && vanne.gazAeration.activeSelf);
        Assert.Equal(3, niveauGaz.countValveFermer);
        Moteur.Attendre(2.1f);

        Assert.False(vanne.enRotation || vanne.audioGaz.enabled || vanne.gazAeration.activeSelf);
        Assert.Equal(4, niveauGaz.countValveFermer);
        Assert.Equal(135, Math.Round(Vector3.Angle(vanne.transform.up, Vector3.up)));
        Assert.True(niveauGaz.missionReussi);
    }

    [Fact]
    public void J36_le_temps_ecoule_fait_echouer_le_gaz_pour_de_bon()
    {
        Niveau n = Construire();
        Level7BisManager niveauGaz = NiveauGaz(n);
        // A 1 s timer runs out well within the 1.5 s wait.
        niveauGaz.missionTimer = 1f;
        n.Demarrer();

        Moteur.Attendre(1.5f);
        Assert.True(niveauGaz.missionTerminer && niveauGaz.imageEchecMission.activeSelf);
        // Reaching 4 valves after the failure no longer flips the mission to success.
        niveauGaz.countValveFermer = 4;
        Moteur.Frame();
        Assert.False(niveauGaz.missionReussi || niveauGaz.imageSuccesMission.activeSelf);
    }

    [Fact]
    public void J27_le_grimoire_brule_avec_la_torche_allumee()
    {
        Niveau n = Construire();
        FinDeNiveau6Bis fin = Objet("FinDeNiveau").AddComponent<FinDeNiveau6Bis>();
        fin.panelMission = Niveau.Objet("PanelMission", Vector3.zero, n.canvas.transform);
        fin.textMission = Niveau.Texte<TMP_Text>(fin.panelMission, "TexteMission");
        fin.counterComponent = Niveau.Texte<TMP_Text>(fin.panelMission, "Compteur").gameObject;
        fin.imageEchecMission = Cache("Echec");
        fin.imageSuccesMission = Cache("Succes");
        fin.boutonSaveLevel = Objet("BoutonSave");
        fin.grimmoireCount = 1;
        InteractionGrimmoire grimoire = Meca<InteractionGrimmoire>("Grimoire");
        grimoire.flammePS = Cache("Flammes");
        grimoire._finDeNiveau = fin;
        grimoire.keyManqueObjet = Manque;
        n.Demarrer();

        // The missing-item message shows while the torch is not lit. Taking the torch, pressing
        // Tab and the ActiveTorcheFlamme event light it.
        MessageManque(grimoire);
        n.playerArms.PrendreTorche();
        Moteur.Taper(KeyCode.Tab);
        Moteur.Evenement(n.playerArms.gameObject, "ActiveTorcheFlamme");

        grimoire.Interaction();
        // Burning the grimoire immobilises the player and plays AllumerTorche. Flames show by 1.1
        // s, and the grimoire is destroyed by 4.1 s, which with grimmoireCount = 1 completes the
        // mission.
        Assert.True(n.fpsController.immobiliser);
        Assert.Equal("AllumerTorche", n.playerArms.GetComponent<Animator>().etat);
        Moteur.Attendre(1.1f);
        Assert.True(grimoire.flammePS.activeSelf);
        Assert.True(grimoire != null);
        Moteur.Attendre(3f);
        Assert.True(grimoire == null);
        Assert.True(fin.missionTerminer && fin.imageSuccesMission.activeSelf);
    }

    [Fact]
    public void J17_J18_J21_J27_J33_la_rune_la_porte_la_vanne_le_minotaure_et_le_bonus_des_missions_bis()
    {
        Niveau n = Construire();
        InteractionPorteSansPoigne sansPoignee = Meca<InteractionPorteSansPoigne>("PorteSansPoignee");
        // Placed at (0, 1.8, 2) so that after Demarrer the HUD shows its name and action, "Porte"
        // and "[F] Utiliser", resolved from the keys given by Meca.
        sansPoignee.transform.position = new Vector3(0, 1.8f, 2);
        MasterRuneSolPuzzle master = Objet("Runes").AddComponent<MasterRuneSolPuzzle>();
        master.objetAdeplacer = Grille("PorteRunes");
        InteractionRuneSolPuzzle rune = Meca<InteractionRuneSolPuzzle>("Rune");
        rune.runeMaterial = rune.gameObject.AddComponent<Renderer>();
        rune._masterPuzzle = master;

        Lev4EventMinotaure ev = Niveau.Objet("EventMinotaure", new Vector3(0, 1, -6)).AddComponent<Lev4EventMinotaure>();
        Niveau.Boite(ev.gameObject, new Vector3(4, 4, 1), true);
        ev._armureAI = Objet("Armure").AddComponent<EnemyArmureVideAI>();
        ev._armureAI.enabled = false;
        ev._armureAI.magicLight = Cache("LumiereMagique");
        ev.minotaure = Cache("Minotaure");
        InteractionDeplacer cellule = Grille("PorteCellule");
        ev._porteAOuvrir = cellule;

        Level7BisManager niveauGaz = NiveauGaz(n);
        GameObject mission = niveauGaz.panelMission;
        GameObject compteur = mission.transform.Find("Compteur").gameObject;
        InteractionValveGaz vanne = Meca<InteractionValveGaz>("Vanne");
        vanne.rotationY = true;
        vanne._level7BisManager = niveauGaz;
        vanne.audioComp = vanne.audioGaz = vanne.GetComponent<AudioSource>();
        vanne.gazAeration = Objet("Aeration");

        GameObject sortie = Niveau.Objet("Sortie", new Vector3(0, 1, -12));
        Niveau.Boite(sortie, new Vector3(4, 4, 1), true);
        FinDeNiveau3Bis fin3 = sortie.AddComponent<FinDeNiveau3Bis>();
        FinDeNiveau6Bis fin6 = sortie.AddComponent<FinDeNiveau6Bis>();
        FinDeNiveau7Bis fin7 = sortie.AddComponent<FinDeNiveau7Bis>();
        fin3.panelFinDeNiveau = fin6.panelFinDeNiveau = fin7.panelFinDeNiveau = Objet("PanelFinDeNiveau");
        fin3.panelFinDeNiveau.AddComponent<PanelFinDeNiveau>();
        fin3.panelFinDeNiveauTextInfo = fin6.panelFinDeNiveauTextInfo = fin7.panelFinDeNiveauTextInfo = niveauGaz.textMission;
        fin3.boutonSaveLevel = fin6.boutonSaveLevel = fin7.boutonSaveLevel = Objet("BoutonSave");
        fin3.panelMission = fin6.panelMission = mission;
        fin3.textMissionComponent = fin6.textMission = niveauGaz.textMission;
        fin3.counterComponent = fin6.counterComponent = compteur;
        fin3.imageEchecMission = fin6.imageEchecMission = niveauGaz.imageEchecMission;
        fin3.imageSuccesMission = fin6.imageSuccesMission = niveauGaz.imageSuccesMission;
        // Ten inactive skeletons fill the enemy list of the level 3 ending.
        for (int i = 0; i < 10; i++) fin3.enemyList.Add(Cache("Squelette").AddComponent<EnemyAI>());
        // The level 6 mission is marked finished in advance.
        fin6.missionTerminer = true;
        fin7._level7BisManager = niveauGaz;
        fin3.panelBonus = Cache("Bonus3");
        fin6.panelBonus = Cache("Bonus6");
        fin7.panelBonus = Cache("Bonus7");
        n.Demarrer();

        Assert.Equal("Porte", GameObject.Find("TextObjectName").GetComponent<TMP_Text>().text);
        Assert.Equal("[F] Utiliser", GameObject.Find("TextToucheInteraction").GetComponent<TMP_Text>().text);

        sansPoignee.transform.position = new Vector3(0, 1.8f, 30);
        rune.transform.position = new Vector3(0, 1.8f, 2);
        // Four F presses with the rune at the aimed spot still count it only once.
        for (int i = 0; i < 4; i++) Moteur.Taper(KeyCode.F);
        Assert.Equal(1, master.runesActiver);

        // The player enters and leaves the 4×4×1 trigger at z = -6 twice. After this path, and the
        // 3.5 s that follow, the cell door is expected to be open.
        foreach (float z in new[] { -6f, 0f, -6f, 0f })
        {
            n.joueur.transform.position = new Vector3(0, 1, z);
            Moteur.Attendre(1f);
        }
        vanne.Interaction();
        Moteur.Attendre(3.5f);
        Assert.True(Ouverte(cellule));
        // This valve turns about Y, so the 135° shows up between the forward vectors.
        Assert.Equal(135, Math.Round(Vector3.Angle(vanne.transform.forward, Vector3.forward)));

        // One frame in the exit trigger at z = -12 must show the bonus panels of all three level
        // endings, each set up above in the state this test expects to grant its bonus.
        n.joueur.transform.position = sortie.transform.position;
        Moteur.Frame();
        Assert.True(fin3.panelBonus.activeSelf && fin6.panelBonus.activeSelf && fin7.panelBonus.activeSelf);
    }
}
