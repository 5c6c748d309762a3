/*
 * Plays the closing cinematic. Every frame, tweens push the camera toward endPoint and the
 * rotation toward rot. A coroutine started once shows three localized lines, fades the screen,
 * shows the end card and reloads the "Intro" scene. With dialTimeFade at 15 the scene change comes
 * after 15×3 + 3 + 5 = 53 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using TMPro;
using UnityEngine.SceneManagement;

public class CameraCineFinal : MonoBehaviour
{
    public GameObject endPoint;
    public Vector3 rot;
    public GameObject dialogueCanvas;
    public TMP_Text dialogueText;
    /// <summary>
    /// Must hold at least three keys. The coroutine reads indexes 0, 1 and 2.
    /// </summary>
    public string[] keyTalk;
    public GameObject theEnd;
    public GameObject imageFade;
    public float dialTimeFade = 15;

    void Start()
    {
        StartCoroutine(FinalCinematic());
    }

    void Update()
    {
        // A new 45 second move tween and a new 120 second rotate tween are started on every frame,
        // each from the current transform.
        this.transform.DOMove(endPoint.transform.position, 45, false);
        this.transform.DORotate(rot, 120);
    }

    IEnumerator FinalCinematic()
    {
        dialogueText.color = new Color(1, .5f, 0);
        dialogueText.CrossFadeAlpha(1, 0, false);
        dialogueText.text = LocalizationManager.instance.GetLocalizedValue(keyTalk[0]);
        // Each line starts fully opaque and fades to half alpha over 10 seconds. The wait of
        // dialTimeFade sets how long the line stays.
        dialogueText.CrossFadeAlpha(.5f, 10, false);
        yield return new WaitForSeconds(dialTimeFade);

        dialogueText.color = new Color(1, .5f, 0);
        dialogueText.CrossFadeAlpha(1, 0, false);
        dialogueText.text = LocalizationManager.instance.GetLocalizedValue(keyTalk[1]);
        dialogueText.CrossFadeAlpha(.5f, 10, false);
        yield return new WaitForSeconds(dialTimeFade);

        dialogueText.color = new Color(1, .5f, 0);
        dialogueText.CrossFadeAlpha(1, 0, false);
        dialogueText.text = LocalizationManager.instance.GetLocalizedValue(keyTalk[2]);
        dialogueText.CrossFadeAlpha(.5f, 10, false);
        yield return new WaitForSeconds(dialTimeFade);
        // The text is cleared before the fade image so no line shows over the black screen.
        dialogueText.text = string.Empty;

        imageFade.SetActive(true);

        yield return new WaitForSeconds(3);
        theEnd.SetActive(true);

        yield return new WaitForSeconds(5);
        SceneManager.LoadScene("Intro");
    }
}
