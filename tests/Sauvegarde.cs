using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Keeps the shipped save.json as it was around a test: the test may start from its own saved
/// values, and what the game saves meanwhile is undone on Dispose.
/// </summary>
public sealed class Sauvegarde : IDisposable
{
    public static string Chemin { get { return Path.Combine(Application.streamingAssetsPath, "save.json"); } }

    readonly string original = File.ReadAllText(Chemin);

    public Sauvegarde(Action<PlayerData> modifier = null)
    {
        if (modifier == null) return;
        PlayerData donnees = Moteur.Prefab("Donnees").AddComponent<PlayerData>();
        JsonUtility.FromJsonOverwrite(original, donnees);
        modifier(donnees);
        File.WriteAllText(Chemin, JsonUtility.ToJson(donnees));
    }

    public void Dispose() { File.WriteAllText(Chemin, original); }
}
