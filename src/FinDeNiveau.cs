/*
 * Shows the end-of-level panel while the player stands in this trigger and hides it again when
 * they leave. On entry it turns on the bonus child chosen by index and turns off child 3. It fills
 * the info text from a localization key and passes the next level and the cleared-level index to
 * the panel's PanelFinDeNiveau component.
 */
using UnityEngine;
using TMPro;

public class FinDeNiveau : MonoBehaviour
{
    public string nextLevel;
    public GameObject panelFinDeNiveau;
    public int indexClearedLevel;
    public int indexBonusChildPanel;
    public TMP_Text panelFinDeNiveauTextInfo;

    public string dialSortie;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            panelFinDeNiveau.SetActive(true);
            panelFinDeNiveau.transform.GetChild(indexBonusChildPanel).gameObject.SetActive(true);
            panelFinDeNiveau.transform.GetChild(3).gameObject.SetActive(false);
            panelFinDeNiveauTextInfo.text = LocalizationManager.instance.GetLocalizedValue(dialSortie);
            panelFinDeNiveau.GetComponent<PanelFinDeNiveau>().nextLevel = nextLevel;
            panelFinDeNiveau.GetComponent<PanelFinDeNiveau>().indexClearedLevel = indexClearedLevel;
        }
    }


    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            panelFinDeNiveau.SetActive(false);
        }
    }
}
