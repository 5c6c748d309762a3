/*
 * Runs a scripted play-through. It builds the level and adds an entry dialogue trigger at z 3, a
 * spike trap at z 6 and a potion at z 10, all before Demarrer so the first frame starts them too.
 * It then feeds keys through Moteur and prints the player's state after each step, read from the
 * Niveau fields and from canvas children found by name.
 */
using System;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// The start: builds one small level, then plays it frame by frame as a player would, printing
/// what the player sees after each step.
/// </summary>
public static class Program
{
    /// <summary>
    /// Set once at the start of Main; Afficher and Texte read it.
    /// </summary>
    static Niveau niveau;

    public static void Main()
    {
        niveau = Niveau.Construire();

        GameObject dialogue = Niveau.Objet("DialogueEntree", new Vector3(0, 1, 3));
        Niveau.Boite(dialogue, new Vector3(4, 4, 1), true);
        DialogueTrigger dial = dialogue.AddComponent<DialogueTrigger>();
        dial.dialKey = "Dialogue_entree";
        dial.timeFade = 5f;

        GameObject piege = Niveau.Objet("PiegePointes", new Vector3(0, 0.25f, 6));
        Niveau.Boite(piege, new Vector3(3, 0.5f, 1), true);
        piege.AddComponent<TriggerDamagePiegePointe>();

        PotionSoin potion = Niveau.Interactif<PotionSoin>("Potion", new Vector3(0, 1.5f, 10), "ObjectName_potion", "Interaction_prendre");
        potion.potionSound = new AudioClip();

        niveau.Demarrer();
        Afficher("Le niveau commence");

        // Z stays held through both waits, 2.3 s in all, and is then let go.
        Moteur.Appuyer(KeyCode.Z);
        Moteur.Attendre(1f);
        Afficher("Z : le joueur avance dans le message d'entree");
        Moteur.Attendre(1.3f);
        Moteur.Relacher(KeyCode.Z);
        // The extra frame delivers the release, which Relacher only queues, before the state is
        // printed.
        Moteur.Frame();
        Afficher("Z : il traverse le piege a pointes et s'arrete devant la potion");

        // Taper lets F go after its one frame, so the following Frame delivers that release.
        Moteur.Taper(KeyCode.F);
        Moteur.Frame();
        Afficher("F : il prend la potion");

        Moteur.Taper(KeyCode.Alpha1);
        Afficher("1 : il boit la potion");

        Moteur.Taper(KeyCode.Escape);
        Afficher("Echap : pause");
        Moteur.Taper(KeyCode.Escape);
        Afficher("Echap : reprise");
    }

    /// <summary>
    /// Throws if the named direct child of the canvas is missing or has no TMP_Text.
    /// </summary>
    static string Texte(string nom)
    {
        return niveau.canvas.transform.Find(nom).GetComponent<TMP_Text>().text;
    }

    static void Afficher(string etape)
    {
        GameManager gm = niveau.gameManager;
        Console.WriteLine("== " + etape);
        Console.WriteLine("   position      : " + niveau.joueur.transform.position);
        Console.WriteLine("   sante         : " + niveau.playerStats.healthPoint + " / " + niveau.playerStats.maxHealthPoint);
        Console.WriteLine("   objet vise    : '" + Texte("TextObjectName") + "' '" + Texte("TextToucheInteraction") + "'");
        Console.WriteLine("   message       : '" + Texte("DialoguePanel") + "'");
        Console.WriteLine("   potions       : " + gm.potionCount + " (compteur '" + niveau.canvas.transform.Find("PotionTextCount").GetComponent<Text>().text + "')");
        Console.WriteLine("   panneau pause : " + (gm.pausePanel.activeSelf ? "ouvert" : "ferme") + ", curseur " + (Cursor.visible ? "visible" : "cache"));
    }
}
