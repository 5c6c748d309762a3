/*
 * Casts a 10-unit ray forward from this object every frame. Interactif targets show their name,
 * plus their prompt within 2.5 units. Enemy targets record the target and distance used by
 * PlayerArms.MakeDamage. F interacts with the focused object, X closes the note panel, and
 * InstanciatePowerBall launches the power projectile.
 */
using UnityEngine;
using TMPro;

public class Raycasting : MonoBehaviour
{
    private TMP_Text textObjectName;
    private TMP_Text textToucheInteraction;

    /// <summary>
    /// True only when this frame's ray hit an Interactif within 2.5 units; it gates the F key.
    /// </summary>
    bool objetEnFocus;


    public float enemyDistance;
    public bool enemyEnFace;
    public GameObject enemyTarget;
    public GameObject objectTarget;

    public bool notePanelOuvert;

    public GameObject powerBallPrefab;
    public float powerBallSpeed;
    
    // Start is called before the first frame update
    void Start()
    {
        textObjectName = GameObject.FindGameObjectWithTag("Canvas").transform.Find("TextObjectName").GetComponent<TMP_Text>();
        textToucheInteraction = GameObject.FindGameObjectWithTag("Canvas").transform.Find("TextToucheInteraction").GetComponent<TMP_Text>();
    }

    // Update is called once per frame
    void Update()
    {
        RaycastHit hit;
        

        if (Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward), out hit, 10))
        {
            if (hit.collider.CompareTag("Interactif"))
            {
                // Distance is measured to the object's pivot rather than the hit point, so a large
                // object's centre can be out of range while its surface is close.
                float distance = Vector3.Distance(hit.collider.transform.position, transform.position);
                // The name shows at any ray distance up to 10. For example, at 4 units the name
                // appears, the prompt stays blank and F is ignored.
                textObjectName.text = hit.collider.GetComponent<InteractionClasse>().objectName;

                if (distance <= 2.5f)
                {
                    objetEnFocus = true;

                    textToucheInteraction.text = hit.collider.GetComponent<InteractionClasse>().textToucheDinteraction;
                }

                else
                {
                    objetEnFocus = false;
                    textToucheInteraction.text = string.Empty;
                }
            }
            else
            {
                objetEnFocus = false;
                textObjectName.text = string.Empty;
                textToucheInteraction.text = string.Empty;
            }

            // This is a separate check from the Interactif one. An Enemy's enemyName replaces
            // whatever the name text held, including the collider name written just before.
            if (hit.collider.CompareTag("Enemy"))
            {
                enemyTarget = hit.collider.gameObject;
                enemyEnFace = true;
                textObjectName.text = hit.collider.name;
                enemyDistance = Vector3.Distance(hit.collider.transform.position, transform.position);
                textObjectName.text = hit.collider.GetComponent<EnemyClasse>().enemyName;
            }

            else
            {
                enemyEnFace = false;
            }
        }

        else
        {
            objetEnFocus = false;
            textObjectName.text = string.Empty;
            textToucheInteraction.text = string.Empty;
        }

        if (Input.GetKeyDown(KeyCode.F) && objetEnFocus)
        {
            // hit is valid here because objetEnFocus can only be true when this frame's ray hit an
            // Interactif.
            hit.collider.GetComponent<InteractionClasse>().Interaction();
        }

        if(Input.GetKeyDown(KeyCode.X) && notePanelOuvert == true)
        {
            // The panel is looked up by name under the Canvas on each press.
            GameObject.FindGameObjectWithTag("Canvas").transform.Find("NotePanel").gameObject.SetActive(false);
            notePanelOuvert = false;
        }
    }

    public void InstanciatePowerBall()
    {
        GameObject ball = Instantiate(powerBallPrefab);

        // The ball appears one unit in front of this object and is given a velocity of forward ×
        // powerBallSpeed; the prefab needs a Rigidbody.
        ball.transform.position = this.gameObject.transform.position + transform.forward;
        Rigidbody rb = ball.GetComponent<Rigidbody>();

        rb.velocity = this.gameObject.transform.forward * powerBallSpeed;
    }
}
