/*
 * When the player enters this trigger, it fires both gate movers, starts a four-second
 * immobilisation coroutine on the player's controller and the boss event on the level manager,
 * then deactivates itself so the trigger cannot fire again. Both coroutines run on those other
 * components, so they keep going after this object is turned off.
 */
using UnityEngine;

public class BossLevel6Trigger : MonoBehaviour
{
    public FPScontroller _fpsController;
    public Level6Manager _level6Manager;

    public InteractionDeplacer _herse1;
    public InteractionDeplacer _herse2;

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
            _herse1.Interaction();
            _herse2.Interaction();

            other.GetComponent<FPScontroller>().StartCoroutine("ImmobilisationCO", 4f);

            Debug.Log("start event");
            _level6Manager.StartCoroutine("EventBoss");

            gameObject.SetActive(false);

        }

    }
}
