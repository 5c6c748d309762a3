/*
 * Turns mouse motion into yaw on the body and clamped pitch on the camera, moves a
 * CharacterController with the Z, S, Q and D keys, and plays footstep audio. Space toggles a
 * stealth mode that cuts speed by 1.5, shows two canvas overlays and makes forward steps quieter.
 * All of Update is skipped while immobiliser is true, which ImmobilisationCO sets for a set time
 * while also turning the controller off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FPScontroller : MonoBehaviour
{
    [Header("VARIABLE MOUVEMENT")]
    AudioSource audioComponent;
    public AudioClip footSteps;
    public float moveSpeed;
    public float rotationSpeed;
    CharacterController cc;
    public GameObject FPScamera;
    public float gravity;
    /// <summary>
    /// Accumulated yaw and pitch in degrees; pitch is kept within plus or minus clampRotationY.
    /// </summary>
    public float rotationX = 0;
    public float rotationY = 0;
    private float initialHeight = 2.0f;
    private float crouchHeight = 0.5f;
    bool isCrouch = false;
    public bool immobiliser;
    public bool discretionActive;
    public GameObject discretionEffect;
    GameObject reticuleDiscretion;

    //variabl vitesse souris
    public float sensX = 100;
    public float sensY = 100;
    public float clampRotationY = 80;

    /// <summary>
    /// Needs a Canvas-tagged object with children named ReticuleDiscretion and DiscretionEffect;
    /// both start hidden until stealth is turned on.
    /// </summary>
    private void Awake()
    {
        cc = GetComponent<CharacterController>();
        audioComponent = GetComponent<AudioSource>();
        reticuleDiscretion = GameObject.FindGameObjectWithTag("Canvas").transform.Find("ReticuleDiscretion").gameObject;
        discretionEffect = GameObject.FindGameObjectWithTag("Canvas").transform.Find("DiscretionEffect").gameObject;

        discretionEffect.SetActive(false);
        reticuleDiscretion.SetActive(false);
    }
    // Start is called before the first frame update
    void Start()
    {
        // Applies one look step at start, in the same way as Update.
        rotationX += Input.GetAxis("Mouse X") * sensX * Time.deltaTime;
        transform.localEulerAngles = new Vector3(0, rotationX, 0);
        rotationY += Input.GetAxis("Mouse Y") * sensY * Time.deltaTime;
        rotationY = Mathf.Clamp(rotationY, -clampRotationY, clampRotationY);
        FPScamera.transform.localEulerAngles = new Vector3(-rotationY, 0, 0);


    }

    // Update is called once per frame
    void Update()
    {

        if (!immobiliser)
        {
            // Example: Mouse X of 0.5, sensX 100 and a 0.02-second frame add 1 degree of yaw.
            // Pitch is negated on the camera because a positive X rotation tilts it downward.
            rotationX += Input.GetAxis("Mouse X") * sensX * Time.deltaTime;
            transform.localEulerAngles = new Vector3(0, rotationX, 0);
            rotationY += Input.GetAxis("Mouse Y") * sensY * Time.deltaTime;
            rotationY = Mathf.Clamp(rotationY, -clampRotationY, clampRotationY);
            FPScamera.transform.localEulerAngles = new Vector3(-rotationY, 0, 0);

            if (Input.GetKey(KeyCode.Z))
            {
                Vector3 movementForward = transform.TransformDirection(Vector3.forward) * moveSpeed;
                cc.Move(movementForward * Time.deltaTime);
                // A step sound starts only when the source is idle, and volume and pitch are drawn
                // once per start, not per frame. Forward steps are louder and at normal pitch
                // unless stealth is on.
                if (!audioComponent.isPlaying)
                {
                    audioComponent.Play();
                    if (discretionActive == true)
                    {
                        audioComponent.volume = Random.Range(0.2f, 0.4f);
                        audioComponent.pitch = 0.6f;
                    }
                    else
                    {
                        audioComponent.volume = Random.Range(0.4f, 0.7f);
                        audioComponent.pitch = 1f;
                    }
                }
            }
            if (Input.GetKey(KeyCode.S))
            {
                // Backward and sideways moves run at half moveSpeed and always use the quiet,
                // low-pitch footstep settings.
                Vector3 movementBack = transform.TransformDirection(Vector3.back) * (moveSpeed / 2);
                cc.Move(movementBack * Time.deltaTime);
                if (!audioComponent.isPlaying)
                {
                    audioComponent.Play();
                    if (discretionActive == true)
                    {
                        audioComponent.volume = Random.Range(0.2f, 0.4f);
                        audioComponent.pitch = 0.6f;
                    }
                    else
                    {
                        audioComponent.volume = Random.Range(0.2f, 0.4f);
                        audioComponent.pitch = 0.6f;
                    }
                }
            }
            if (Input.GetKey(KeyCode.D))
            {
                Vector3 movementRight = transform.TransformDirection(Vector3.right) * (moveSpeed / 2);
                cc.Move(movementRight * Time.deltaTime);
                if (!audioComponent.isPlaying)
                {
                    audioComponent.Play();
                    if (discretionActive == true)
                    {
                        audioComponent.volume = Random.Range(0.2f, 0.4f);
                        audioComponent.pitch = 0.6f;
                    }
                    else
                    {
                        audioComponent.volume = Random.Range(0.2f, 0.4f);
                        audioComponent.pitch = 0.6f;
                    }
                }
            }
            if (Input.GetKey(KeyCode.Q))
            {
                Vector3 movementLeft = transform.TransformDirection(Vector3.left) * (moveSpeed / 2);
                cc.Move(movementLeft * Time.deltaTime);
                if (!audioComponent.isPlaying)
                {
                    audioComponent.Play();
                    if (discretionActive == true)
                    {
                        audioComponent.volume = Random.Range(0.2f, 0.4f);
                        audioComponent.pitch = 0.6f;
                    }
                    else
                    {
                        audioComponent.volume = Random.Range(0.2f, 0.4f);
                        audioComponent.pitch = 0.6f;
                    }
                }
            }
            if (Input.GetKeyDown(KeyCode.Space))
            {
                if (discretionActive == false)
                {
                    discretionActive = true;
                    // Subtracting and then adding the same 1.5 keeps the toggle symmetric: 5 goes
                    // to 3.5 and back to 5.
                    moveSpeed -= 1.5f;
                    reticuleDiscretion.SetActive(true);
                    discretionEffect.SetActive(true);
                }
                else
                {
                    discretionActive = false;
                    moveSpeed += 1.5f;
                    reticuleDiscretion.SetActive(false);
                    discretionEffect.SetActive(false);
                }
            }
            // Runs on every unlocked frame so that SimpleMove's built-in gravity acts on the
            // player; while immobiliser is true this call is skipped too.
            cc.SimpleMove(Physics.gravity * gravity);




        }
    }
    /// <summary>
    /// Must be run with StartCoroutine. The CharacterController stays off for the whole wait, and
    /// both are restored after time seconds.
    /// </summary>
    public IEnumerator ImmobilisationCO(float time)
    {
        immobiliser = true;
        cc.enabled = false;
        yield return new WaitForSeconds(time);
        cc.enabled = true;
        immobiliser = false;
    }

    /// <summary>
    /// Only the controller's height changes, from 2.0 to 0.5 and back; its center is left as it is.
    /// </summary>
    public void Crouch()
    {
        cc.height = crouchHeight;
        isCrouch = true;

    }
    public void UnCrouch()
    {
        cc.height = initialHeight;
        isCrouch = false;
    }
    /// <summary>
    /// Slows the player to 1.5 for the given time, then gives back the speed it took, so stealth
    /// toggled meanwhile still counts.
    /// </summary>
    public IEnumerator RalentissementCO(float time)
    {
        float vitesse = moveSpeed;
        moveSpeed = 1.5f;
        yield return new WaitForSeconds(time);
        // Example: moveSpeed 5 becomes 1.5. If stealth is turned on during the wait, speed drops
        // to 0, and this line then adds 3.5, which leaves the stealth speed for 5.
        moveSpeed += vitesse - 1.5f;

    }



}
