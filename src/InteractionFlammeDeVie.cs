/*
 * A one-time pickup that raises the player's current and maximum health by one and refreshes the
 * flame UI. It also records in PlayerData that this level's flame was found and that max health
 * grew. PlayClipAtPoint lets the sound outlive the object, and the effect is spawned and activated
 * before the object removes itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class InteractionFlammeDeVie : InteractionClasse
{
    public GameObject FX_flammeDestroy;
    public AudioClip clipSound;
    public int levelIndex;

    void Start()
    {
        textToucheDinteraction = LocalizationManager.instance.GetLocalizedValue(keyInteraction);
        objectName = LocalizationManager.instance.GetLocalizedValue(keyName);
    }

    public override void Interaction()
    {
        base.Interaction();

        PlayerStats _playerStat = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStats>();
        PlayerData _playerData = GameObject.Find("LocalizationManager").GetComponent<PlayerData>();
        tag = "Untagged";
        AudioSource.PlayClipAtPoint(clipSound, transform.position);
        _playerStat.healthPoint += 1;
        _playerStat.maxHealthPoint += 1;
        _playerStat.UpdateFlammeUI();
        // levelIndex must be a valid index into SL_flammeVitaleTrouver.
        _playerData.SL_flammeVitaleTrouver[levelIndex] = true;
        _playerData.SL_maxHealthPoint++;


        GameObject flammeFX = Instantiate(FX_flammeDestroy, transform.position, Quaternion.identity);
        flammeFX.SetActive(true);
        Destroy(gameObject);



    }
}
