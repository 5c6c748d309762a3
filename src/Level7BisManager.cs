/*
 * Runs a timed gas mission. Each frame until missionTerminer is set, a countdown ticks and the fog
 * thickens, and the mission ends as a failure at zero or as a success when countValveFermer
 * reaches four. StartEvent begins a damage coroutine, and Start derives its interval from the
 * timer and the player's maximum health. Success stops that coroutine at once, while on failure
 * its loop ends on the flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class Level7BisManager : MonoBehaviour
{

    public PlayerData _playerData;
    public PlayerStats _playerStats;

    public float missionTimer, fogTimer;
    public GameObject panelMission;
    public GameObject imageSuccesMission,imageEchecMission;
    public TMP_Text counterText,textMission;
    public int countValveFermer;

    public string keyMissionObjectif;
    public string keyMissionSucces;
    public string KeyMissionFailed;
    public bool missionTerminer,missionReussi;

    public GameObject gazParticules;
    public float timeWaitDamage;
    // Start is called before the first frame update
    void Start()
    {
        _playerData = GameObject.Find("LocalizationManager").GetComponent<PlayerData>();
        RenderSettings.fog = true;
        panelMission.SetActive(true);
        counterText = panelMission.transform.GetChild(0).GetComponent<TMP_Text>();
        imageEchecMission.SetActive(false);
        imageSuccesMission.SetActive(false);
        textMission.text = LocalizationManager.instance.GetLocalizedValue(keyMissionObjectif);
        // Spreads the hits over the countdown, e.g. a 120 second timer and 10 maximum health give
        // one hit every 12 seconds; it uses the timer's value at Start, so missionTimer must be
        // set before then.
        timeWaitDamage = missionTimer / _playerData.SL_maxHealthPoint;
    }

    // Update is called once per frame
    void Update()
    {
        if (!missionTerminer)
        {
            missionTimer -= Time.deltaTime;
            // The cast truncates toward zero, so with 0.7 seconds left the counter already shows
            // 0.
            counterText.text = ((int)missionTimer) + "";
            fogTimer += Time.deltaTime;
            // Density grows linearly with elapsed time, e.g. 0.02 after 60 seconds.
            RenderSettings.fogDensity = fogTimer / 3000;
            // The failure ends the mission, so it runs once and the damage stops after its next
            // hit.
            if(missionTimer <= 0)
            {
                counterText.text = string.Empty;
                imageEchecMission.SetActive(true);
                textMission.text = LocalizationManager.instance.GetLocalizedValue(KeyMissionFailed);
                missionReussi =false;
                missionTerminer = true;
            }
            
        }
        // Closing the fourth valve counts only while the mission runs; it has to be exactly 4.
        if (countValveFermer == 4 && !missionTerminer)
        {
            // Stopping by name works here because StartEvent started the coroutine with the same
            // string.
            StopCoroutine("DamageOverTime");
            gazParticules.SetActive(false);
            RenderSettings.fog = false;
            missionTerminer = true;
            missionReussi = true;
            imageSuccesMission.SetActive(true);
            textMission.text = LocalizationManager.instance.GetLocalizedValue(keyMissionSucces);
            counterText.text = string.Empty;
        }
    }

    public void StartEvent()
    {
        StartCoroutine("DamageOverTime");
    }

    IEnumerator DamageOverTime()
    {
        Debug.Log("start coroutine");
        while (!missionTerminer)
        {
            // Waits before each hit, so the first damage lands one full interval after StartEvent;
            // the player is looked up by tag on every hit instead of using _playerStats.
            yield return new WaitForSeconds(timeWaitDamage);
            Debug.Log("time damage");
            GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStats>().TakeDamage();
        }
    }
}
