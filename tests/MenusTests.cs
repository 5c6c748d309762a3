/*
 * Checks the menu and end-of-level scripts against a save file. Each test seeds a save through
 * Sauvegarde, builds a scene with Menu or Niveau.Construire, moves it on with Moteur.Frame, and
 * drives the UI through button and dropdown events. Results are read either from the live
 * PlayerData or, through Relire, from the file itself, which tells what was shown on screen apart
 * from what was written. PanneauFin and Cliquer share one child layout of the end panel, so the
 * end-of-level tests depend on the order in which PanneauFin creates those children.
 */
using System.Collections.Generic;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenusTests
{
    /// <summary>A menu scene: the LocalizationManager object that loads the save, and the player of the menu.</summary>
    static PlayerData Menu()
    {
        // Reinitialiser runs before anything is built, so the round-trip test can call Menu a
        // second time to stand for a restart.
        Moteur.Reinitialiser();
        GameObject localisation = new GameObject("LocalizationManager");
        PlayerData donnees = localisation.AddComponent<PlayerData>();
        localisation.AddComponent<LocalizationManager>();
        localisation.AddComponent<SaveAndLoadSystem>();
        // The player object gets its own SaveAndLoadSystem and a LevelIntroManager; the PlayerData
        // returned is the one on the LocalizationManager object.
        GameObject joueur = Niveau.Objet("Joueur", Vector3.zero, null, "Player");
        joueur.AddComponent<SaveAndLoadSystem>();
        joueur.AddComponent<LevelIntroManager>();
        return donnees;
    }

    /// <summary>
    /// Reads the file at Sauvegarde.Chemin into a separate PlayerData, so asserts see what reached
    /// the file rather than the live values. J14 relies on this, because its live and saved
    /// SL_resolutionIndex differ.
    /// </summary>
    static PlayerData Relire()
    {
        PlayerData donnees = Moteur.Prefab("Relue").AddComponent<PlayerData>();
        JsonUtility.FromJsonOverwrite(File.ReadAllText(Sauvegarde.Chemin), donnees);
        return donnees;
    }

    /// <summary>
    /// A 4 by 4 by 2 box flagged true, like the other trigger zones here, centred on the position,
    /// so putting the player at that position places it inside.
    /// </summary>
    static GameObject Zone(string nom, Vector3 position)
    {
        GameObject g = Niveau.Objet(nom, position);
        Niveau.Boite(g, new Vector3(4, 4, 2), true);
        return g;
    }

    /// <summary>The end panel: text, bonus, and the two save buttons wired to their handlers (child 3 is the bis one).</summary>
    static PanelFinDeNiveau PanneauFin(Niveau n, out TMP_Text info)
    {
        // Children are created in this order: TexteInfo 0, Bonus 1, BoutonSauver 2,
        // BoutonSauverBis 3. The J17 tests reach the bonus panel and the buttons by these indices.
        GameObject p = Niveau.Objet("PanelFinDeNiveau", Vector3.zero, n.canvas.transform);
        PanelFinDeNiveau panneau = p.AddComponent<PanelFinDeNiveau>();
        info = Niveau.Texte<TMP_Text>(p, "TexteInfo");
        // Bonus starts hidden, so the asserts can tell whether indexBonusChildPanel on the level
        // end turned it on.
        Niveau.Objet("Bonus", Vector3.zero, p.transform).SetActive(false);
        Niveau.Texte<Button>(p, "BoutonSauver").onClick.AddListener(panneau.SaveLevel);
        Niveau.Texte<Button>(p, "BoutonSauverBis").onClick.AddListener(panneau.SaveLevelBis);
        // The whole panel starts inactive, and reaching the level end is what shows it.
        p.SetActive(false);
        return panneau;
    }

    /// <summary>
    /// Fires the onClick of the Button on the given child, for example 2 for SaveLevel and 3 for
    /// SaveLevelBis in PanneauFin's layout.
    /// </summary>
    static void Cliquer(PanelFinDeNiveau panneau, int enfant)
    {
        panneau.transform.GetChild(enfant).GetComponent<Button>().onClick.Invoke();
    }

    [Fact]
    public void J12_le_dialogue_affiche_le_texte_de_sa_cle()
    {
        Niveau n = Niveau.Construire();
        // The entry zone at z 5 has a key with text; the second zone at z 10 uses a key with no
        // localized text, to cover the empty case.
        DialogueTrigger entree = Zone("Dialogue", new Vector3(0, 1, 5)).AddComponent<DialogueTrigger>();
        entree.dialKey = "Dialogue_entree";
        entree.timeFade = 5f;
        Zone("DialogueSansTexte", new Vector3(0, 1, 10)).AddComponent<DialogueTrigger>().dialKey = "Cle_absente";
        n.Demarrer();
        TMP_Text panneau = GameObject.Find("DialoguePanel").GetComponent<TMP_Text>();

        // Teleports into the first zone. After one frame the asserts expect the text, alphaCible 0
        // and the trigger destroyed; Unity's overloaded == makes a destroyed component compare
        // equal to null.
        n.joueur.transform.position = new Vector3(0, 1, 5);
        Moteur.Frame();
        Assert.Equal("Le donjon s'ouvre devant vous. Avancez avec prudence.", panneau.text);
        Assert.Equal(0f, panneau.alphaCible);
        Assert.True(entree == null);

        // The zone whose key has no text leaves the panel empty rather than keeping the previous
        // line.
        n.joueur.transform.position = new Vector3(0, 1, 10);
        Moteur.Frame();
        Assert.Equal("", panneau.text);
    }

    [Fact]
    public void J13_la_sauvegarde_survit_a_un_aller_retour()
    {
        // Seeds a save with max health 5 and level 3 cleared, before the menu loads it.
        using (new Sauvegarde(d => { d.SL_maxHealthPoint = 5; d.clearedLevels[3] = true; }))
        {
            PlayerData donnees = Menu();
            Moteur.Frame();
            Assert.Equal(5, donnees.SL_maxHealthPoint);
            Assert.True(donnees.clearedLevels[3]);

            // These changes are made after loading and then saved. The second Menu must read back
            // both the seeded values and the new ones.
            donnees.SL_bestiaireUnlock[13] = true;
            donnees.SL_indexArmePosseder = 2;
            donnees.GetComponent<SaveAndLoadSystem>().Save();

            donnees = Menu();
            Moteur.Frame();
            Assert.Equal(5, donnees.SL_maxHealthPoint);
            Assert.True(donnees.clearedLevels[3] && donnees.SL_bestiaireUnlock[13]);
            Assert.Equal(2, donnees.SL_indexArmePosseder);
            // clearedLevels[4] stays false, so only the flags that were set pass through the file.
            Assert.False(donnees.clearedLevels[4]);
        }
    }

    [Fact]
    public void J14_les_reglages_graphiques_s_appliquent_et_s_enregistrent()
    {
        // The seeded save says graphics were saved with resolution index 1.
        using (new Sauvegarde(d => { d.SL_graphycSettingSaved = true; d.SL_resolutionIndex = 1; }))
        {
            PlayerData donnees = Menu();
            new GameObject("Ecran").AddComponent<StartResolutionScreen>();
            GameObject reglages = new GameObject("PanelReglages");
            reglages.AddComponent<SettingsManager>();
            Dropdown qualite = Niveau.Texte<Dropdown>(reglages, "Qualite");
            // Six quality names; index 2 is Moyen, which the asserts look for after qualite.value
            // = 2.
            foreach (string nom in new[] { "Très bas", "Bas", "Moyen", "Haut", "Très haut", "Ultra" })
                qualite.options.Add(new Dropdown.OptionData(nom));
            Dropdown resolution = Niveau.Texte<Dropdown>(reglages, "Resolution");
            TMP_Text texteQualite = Niveau.Texte<TMP_Text>(qualite.gameObject, "Label");
            TMP_Text texteResolution = Niveau.Texte<TMP_Text>(resolution.gameObject, "Label");
            Button appliquer = Niveau.Texte<Button>(reglages, "Appliquer");
            // The settings panel starts inactive, and the asserts after it is shown expect its
            // lists to be filled then. The forced 1280x720 lets the asserts tell the chosen
            // resolution from the current one.
            reglages.SetActive(false);
            Screen.SetResolution(1280, 720, true);

            // After the first frame, StartResolutionScreen has already chosen width 1920, before
            // the panel is opened.
            Moteur.Frame();
            Assert.Equal(1920, Screen.resolutionChoisie.width);

            reglages.SetActive(true);
            // Opening the panel lists three resolutions and selects the saved index 1, 1600 x 900,
            // which applies height 900.
            Assert.Equal(new[] { "1280 x 720", "1600 x 900", "1920 x 1080" }, resolution.options.ConvertAll(o => o.text));
            Assert.Equal("1600 x 900", texteResolution.text);
            Assert.Equal(900, Screen.resolutionChoisie.height);
            Assert.Equal("Ultra", texteQualite.text);

            // Changing the dropdowns applies at once (height 720, quality 2) but leaves the live
            // SL_resolutionIndex at 1. Only Appliquer writes index 0 and quality 2 to the file,
            // and it also closes the panel.
            resolution.value = 0;
            qualite.value = 2;
            Assert.Equal(720, Screen.resolutionChoisie.height);
            Assert.Equal(2, QualitySettings.GetQualityLevel());
            Assert.Equal("Moyen", texteQualite.text);
            Assert.Equal(1, donnees.SL_resolutionIndex);

            appliquer.onClick.Invoke();
            Assert.False(reglages.activeSelf);
            PlayerData relue = Relire();
            Assert.True(relue.SL_graphycSettingSaved);
            Assert.Equal(0, relue.SL_resolutionIndex);
            Assert.Equal(2, relue.SL_qualityLevel);
        }
    }

    [Fact]
    public void J15_un_niveau_termine_se_choisit_et_se_charge()
    {
        // Levels 2 and 5 are cleared; level 2 also has its bis flag set, and level 5 its
        // SL_flammeVitaleTrouver flag.
        using (new Sauvegarde(d => { d.clearedLevels[2] = true; d.SL_niveauBisTerminer[2] = true; d.clearedLevels[5] = true; d.SL_flammeVitaleTrouver[5] = true; }))
        {
            Menu();
            DisplayClearedLevel liste = new GameObject("ListeNiveaux").AddComponent<DisplayClearedLevel>();
            // The array has 9 slots with slot 0 left null. Slot i holds BoutonNiveau i with
            // levelNumber i + 3, so BoutonNiveau5 loads scene 8. Each button gets seven children
            // so that indices 5 and 6 exist.
            liste.clearedLevelButton = new GameObject[9];
            for (int i = 1; i < 9; i++)
            {
                GameObject bouton = liste.clearedLevelButton[i] = Moteur.Prefab("BoutonNiveau" + i);
                bouton.AddComponent<BouttonSelectionLevel>().levelNumber = i + 3;
                for (int e = 0; e < 7; e++) Niveau.Objet("Enfant" + e, Vector3.zero, bouton.transform);
            }

            Moteur.Frame();
            // Only the two cleared levels get a clone, in level order. On level 2 child 6 is on
            // and child 5 off; on level 5 it is the reverse, matching the bis flag and the flamme
            // flag.
            Assert.Equal(2, liste.transform.childCount);
            Transform niveau2 = liste.transform.GetChild(0), niveau5 = liste.transform.GetChild(1);
            Assert.Equal("BoutonNiveau2(Clone)", niveau2.name);
            Assert.False(niveau2.GetChild(5).gameObject.activeSelf);
            Assert.True(niveau2.GetChild(6).gameObject.activeSelf);
            Assert.True(niveau5.GetChild(5).gameObject.activeSelf);
            Assert.False(niveau5.GetChild(6).gameObject.activeSelf);

            // The button's event loads scene "8", which is levelNumber 5 + 3.
            Moteur.Evenement(niveau5.gameObject, "LevelSelectionNimber");
            Assert.Equal("8", Moteur.sceneChargee);
        }
    }

    [Fact]
    public void J16_le_bestiaire_montre_les_creatures_debloquees()
    {
        // Creatures 3 and 13 are unlocked; 4 stays locked as the control.
        using (new Sauvegarde(d => { d.SL_bestiaireUnlock[3] = true; d.SL_bestiaireUnlock[13] = true; }))
        {
            Menu();
            GameObject g = new GameObject("Bestiaire");
            DisplayBestiaryContent bestiaire = g.AddComponent<DisplayBestiaryContent>();
            bestiaire.audioComponent = g.AddComponent<AudioSource>();
            bestiaire.MouseClic = new AudioClip();
            // Three parallel arrays of 14 slots. Empty slots start active, while character slots
            // and panels start inactive, so the asserts show which ones the display switched.
            GameObject[][] tableaux = { bestiaire.bestiaryEmptySlots = new GameObject[14], bestiaire.bestiaryCharSlots = new GameObject[14], bestiaire.bestiaryCharPanel = new GameObject[14] };
            for (int t = 0; t < 3; t++)
                for (int i = 0; i < 14; i++)
                {
                    tableaux[t][i] = Niveau.Objet("Case" + t + "_" + i, Vector3.zero, g.transform);
                    tableaux[t][i].SetActive(t == 0);
                }

            Moteur.Frame();
            foreach (int i in new[] { 3, 13 })
            {
                Assert.False(bestiaire.bestiaryEmptySlots[i].activeSelf);
                Assert.True(bestiaire.bestiaryCharSlots[i].activeSelf);
            }
            Assert.True(bestiaire.bestiaryEmptySlots[4].activeSelf);
            Assert.False(bestiaire.bestiaryCharSlots[4].activeSelf);

            // Opening entry 3 shows only panel 3 and plays MouseClic.
            Moteur.Evenement(g, "OpenSelectedEntry", 3);
            Assert.True(bestiaire.bestiaryCharPanel[3].activeSelf);
            Assert.False(bestiaire.bestiaryCharPanel[13].activeSelf);
            Assert.Contains(bestiaire.MouseClic, AudioSource.sonsJoues);
        }
    }

    [Fact]
    public void J17_la_fin_de_niveau_enregistre_et_charge_le_suivant()
    {
        using (new Sauvegarde())
        {
            Niveau n = Niveau.Construire();
            PanelFinDeNiveau panneau = PanneauFin(n, out TMP_Text info);
            FinDeNiveau fin = Zone("FinDeNiveau", new Vector3(0, 1, 10)).AddComponent<FinDeNiveau>();
            fin.panelFinDeNiveau = panneau.gameObject;
            fin.panelFinDeNiveauTextInfo = info;
            fin.nextLevel = "Niveau3";
            // indexClearedLevel 2 and indexBonusChildPanel 1 are copied to the panel when the
            // player arrives. The asserts check this through panneau.indexClearedLevel and through
            // child 1 being shown.
            fin.indexClearedLevel = 2;
            fin.indexBonusChildPanel = 1;
            fin.dialSortie = "Fin_niveau";
            n.Demarrer();
            // Weapon state is set after Demarrer, so the save written on click carries
            // armePosseder and index 2.
            n.playerArms.armePosseder = true;
            n.playerArms.indexArmePosseder = 2;

            n.joueur.transform.position = new Vector3(0, 1, 10);
            Moteur.Frame();
            Assert.True(panneau.gameObject.activeSelf);
            Assert.Equal("Vous avez trouvé la sortie.", info.text);
            Assert.True(panneau.transform.GetChild(1).gameObject.activeSelf);
            Assert.False(panneau.transform.GetChild(3).gameObject.activeSelf);
            Assert.Equal("Niveau3", panneau.nextLevel);
            Assert.Equal(2, panneau.indexClearedLevel);

            // Child 2 is the ordinary save button. It loads Niveau3, and a freshly built level
            // then finds level 2 cleared, its bis flag untouched and weapon 2 active in the right
            // hand.
            Cliquer(panneau, 2);
            Assert.Equal("Niveau3", Moteur.sceneChargee);
            n = Niveau.Construire().Demarrer();
            Assert.True(n.playerData.clearedLevels[2]);
            Assert.False(n.playerData.SL_niveauBisTerminer[2]);
            Assert.True(n.playerArms.weaponMainDroite[2].activeSelf);
        }
    }

    [Fact]
    public void J17_une_mission_bis_echoue_puis_reussit()
    {
        using (new Sauvegarde())
        {
            Niveau n = Niveau.Construire();
            PanelFinDeNiveau panneau = PanneauFin(n, out TMP_Text info);
            FinDeNiveau6Bis fin = Zone("FinDeNiveau", new Vector3(0, 1, 10)).AddComponent<FinDeNiveau6Bis>();
            fin.panelFinDeNiveau = panneau.gameObject;
            fin.panelFinDeNiveauTextInfo = info;
            fin.nextLevel = "SelectionNiveau";
            // Bis ending with two grimoires to destroy. The ordinary save button is expected
            // hidden from the start, and the bonus panel is turned on here so its hiding on
            // failure can be seen.
            fin.indexClearedLevelBis = 6;
            fin.KeyMissionSucces = "Mission_reussie";
            fin.KeyMissionFailed = "Mission_echouee";
            fin.panelMission = Niveau.Objet("PanelMission", Vector3.zero, n.canvas.transform);
            fin.textMission = Niveau.Texte<TMP_Text>(fin.panelMission, "TexteMission");
            fin.counterComponent = Niveau.Texte<TMP_Text>(fin.panelMission, "Compteur").gameObject;
            fin.imageEchecMission = Niveau.Objet("Echec", Vector3.zero, fin.panelMission.transform);
            fin.imageSuccesMission = Niveau.Objet("Succes", Vector3.zero, fin.panelMission.transform);
            fin.boutonSaveLevel = panneau.transform.GetChild(2).gameObject;
            fin.boutonSaveLevelBis = panneau.transform.GetChild(3).gameObject;
            fin.panelBonus = panneau.transform.GetChild(1).gameObject;
            fin.panelBonus.SetActive(true);
            fin.grimmoireCount = 2;
            n.Demarrer();
            Assert.False(fin.boutonSaveLevel.activeSelf);

            // Reaching the end with grimoires left fails the mission: the bonus is hidden,
            // nextLevel is kept, and indexClearedLevel is 0, so nothing counts as cleared.
            n.joueur.transform.position = new Vector3(0, 1, 10);
            Moteur.Frame();
            Assert.Equal("Mission échouée.", info.text);
            Assert.False(fin.panelBonus.activeSelf);
            Assert.Equal("SelectionNiveau", panneau.nextLevel);
            Assert.Equal(0, panneau.indexClearedLevel);

            // Stepping out closes the panel. The first GrimmoireDetruit takes the count from 2 to
            // 1, shown as "1", and the second shows the success image.
            n.joueur.transform.position = new Vector3(0, 1, 0);
            Moteur.Frame();
            Assert.False(panneau.gameObject.activeSelf);
            fin.GrimmoireDetruit();
            Assert.Equal("1", fin.counterComponent.GetComponent<TMP_Text>().text);
            fin.GrimmoireDetruit();
            Assert.True(fin.imageSuccesMission.activeSelf);

            // Back at the end, the mission succeeds with index 6. The bis button (child 3) loads
            // SelectionNiveau and saves only SL_niveauBisTerminer[6], leaving clearedLevels[6]
            // false.
            n.joueur.transform.position = new Vector3(0, 1, 10);
            Moteur.Frame();
            Assert.Equal("Mission accomplie.", info.text);
            Assert.Equal(6, panneau.indexClearedLevel);
            Cliquer(panneau, 3);
            Assert.Equal("SelectionNiveau", Moteur.sceneChargee);
            PlayerData relue = Relire();
            Assert.True(relue.SL_niveauBisTerminer[6]);
            Assert.False(relue.clearedLevels[6]);
        }
    }
}
