/*
 * A colored tomb that accepts only spectres of its own color. When an Enemy-tagged spectre of the
 * matching color enters, the colored lantern is swapped for the plain one, the soul effect is
 * shown and the spectre is destroyed. In level 8 bis, the manager's saved count also goes up. The
 * player entering is only logged.
 */
using UnityEngine;

public class TriggerSpectreCouleur : MonoBehaviour
{
    public Level8BisManager _level8BisManager;
    public GameObject lanterneCouleur;
    public GameObject lanterneNormal;
    public bool tombeauRouge;
    public bool tombeauVert;
    public bool tombeauJaune;
    public bool tombeauBleu;
    public GameObject FX_soulColor;
    /// <summary>
    /// isLevel8Bis gates only the counter; the lanterns and the effect change either way.
    /// </summary>
    public bool isLevel8Bis = false;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            Debug.Log("player detecter");
        }
        if (other.CompareTag("Enemy"))
        {
            Debug.Log("enemy detecter");
            // Only the first set flag, in the order red, green, yellow, blue, is checked; for
            // example, with tombeauRouge and tombeauVert both true, only red spectres count.
            if (tombeauRouge)
            {
                // Every Enemy-tagged collider reaching this point must carry SpectreAI; a spectre
                // of another color is left untouched.
                if (other.GetComponent<SpectreAI>().spectreRouge)
                {
                    Debug.Log("spectre rouge");
                    lanterneCouleur.SetActive(false);
                    lanterneNormal.SetActive(true);
                    FX_soulColor.SetActive(true);
                    if (isLevel8Bis)
                    {
                        // Each further matching spectre repeats the same steps, so the lanterns
                        // and effect stay as they are but the count rises again.
                        _level8BisManager.SpetreSauver += 1;
                    }
                    Destroy(other.gameObject);
                }
            }else if (tombeauVert)
            {
                if (other.gameObject.GetComponent<SpectreAI>().spectreVert)
                {
                    Debug.Log("spectre vert");
                    lanterneCouleur.SetActive(false);
                    lanterneNormal.SetActive(true);
                    FX_soulColor.SetActive(true);
                    if (isLevel8Bis)
                    {
                        _level8BisManager.SpetreSauver += 1;
                    }
                    Destroy(other.gameObject);
                }
            }
            else if (tombeauJaune)
            {
                if (other.GetComponent<SpectreAI>().spectreJaune)
                {
                    lanterneCouleur.SetActive(false);
                    lanterneNormal.SetActive(true);
                    FX_soulColor.SetActive(true);
                    if (isLevel8Bis)
                    {
                        _level8BisManager.SpetreSauver += 1;
                    }
                    Destroy(other.gameObject);
                }
            }
            else if(tombeauBleu)
            {
                if (other.GetComponent<SpectreAI>().spectreBleu)
                {
                    lanterneCouleur.SetActive(false);
                    lanterneNormal.SetActive(true);
                    FX_soulColor.SetActive(true);
                    if (isLevel8Bis)
                    {
                        _level8BisManager.SpetreSauver += 1;
                    }
                    Destroy(other.gameObject);
                }
            }
        }      
    }
}
