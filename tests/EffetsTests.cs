/*
 * Drives the cinematic camera, DOTween yield instructions and particle and transform effects
 * through the simulated engine in Moteur, then checks positions, texts and object states at set
 * times. Every test starts from Moteur.Reinitialiser, builds its objects in code and advances time
 * with Moteur.Frame or Moteur.Attendre, so each assertion reflects the total time elapsed so far.
 * AttenteTween records the order in which coroutines waiting on a tween are released. Attracteur
 * and Particule seed particles into an attractor's ParticleSystem and read them back after a
 * frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using TMPro;
using Xunit;

/// <summary>A coroutine that waits on a DOTween yield instruction and notes when it is released.</summary>
public class AttenteTween : MonoBehaviour
{
    /// <summary>
    /// Names are appended in the order their waits end, so tests compare both membership and
    /// release order.
    /// </summary>
    public readonly List<string> liberees = new List<string>();

    public IEnumerator Attendre(string nom, CustomYieldInstruction attente)
    {
        // The name is added only after the yield returns, which means it is never added while the
        // instruction is still holding the coroutine.
        yield return attente;
        liberees.Add(nom);
    }
}

public class EffetsTests
{
    static GameObject Objet(string nom, Vector3 position)
    {
        GameObject g = new GameObject(nom);
        g.transform.position = position;
        return g;
    }

    static GameObject Eteint(string nom)
    {
        GameObject g = new GameObject(nom);
        // Created inactive so a test can detect the moment the camera script switches it on.
        g.SetActive(false);
        return g;
    }

    [Fact]
    public void J40_la_cinematique_finale_avance_la_camera_dit_ses_lignes_et_ramene_a_l_intro()
    {
        Moteur.Reinitialiser();
        // The dialogue keys are expected to come back as localized text, for example
        // Enemy_squelette as "Squelette", so this manager must exist before the first frame.
        new GameObject("LocalizationManager").AddComponent<LocalizationManager>();
        CameraCineFinal c = new GameObject("CameraCineFinal").AddComponent<CameraCineFinal>();
        c.endPoint = Objet("EndPoint", new Vector3(0, 10, 90));
        c.rot = new Vector3(0, 90, 0);
        c.dialogueCanvas = new GameObject("DialogueCanvas");
        c.dialogueText = new GameObject("Texte").AddComponent<TMP_Text>();
        c.keyTalk = new[] { "Dialogue_entree", "Note_texte", "Enemy_squelette" };
        c.theEnd = Eteint("TheEnd");
        c.imageFade = Eteint("ImageFade");
        // After the first frame the first line is shown and the text is fading toward an alpha of
        // 0.5.
        Moteur.Frame();

        Assert.Equal("Le donjon s'ouvre devant vous. Avancez avec prudence.", c.dialogueText.text);
        Assert.Equal(0.5f, c.dialogueText.alphaCible);
        // Each line lasts about 15 s. The camera starts at the origin and heads for (0, 10, 90),
        // so a straight path keeps y equal to z / 9: at z = 45, y = 5.
        Moteur.Attendre(15f);
        Assert.Equal("Ne vous fiez pas aux murs : certains cachent un passage.", c.dialogueText.text);
        Vector3 p = c.transform.position;
        Assert.InRange(p.z, 1f, 89f);
        Assert.Equal(p.z / 9f, p.y, 3);
        Assert.InRange(c.transform.eulerAngles.y, 1f, 89f);
        Moteur.Attendre(15f);
        Assert.Equal("Squelette", c.dialogueText.text);
        Assert.True(c.transform.position.z > p.z);
        Moteur.Attendre(15f);
        // After the third line the text is cleared and the fade image is active. TheEnd only
        // appears 3 s later, and the Intro scene loads within the following 5 s.
        Assert.Equal("", c.dialogueText.text);
        Assert.True(c.imageFade.activeSelf);
        Assert.False(c.theEnd.activeSelf);
        Moteur.Attendre(3f);
        Assert.True(c.theEnd.activeSelf);
        Assert.Null(Moteur.sceneChargee);
        Moteur.Attendre(5f);
        Assert.Equal("Intro", Moteur.sceneChargee);
    }

    [Fact]
    public void J41_chaque_attente_de_tween_libere_la_coroutine_au_bon_moment()
    {
        Moteur.Reinitialiser();
        AttenteTween a = new GameObject("Attente").AddComponent<AttenteTween>();
        // Three loops of 1 s, so t completes and is killed at about 3 s.
        Tween t = Objet("Cube", Vector3.zero).transform.DOMove(new Vector3(0, 0, 10), 1f).SetLoops(3);
        Tween r = Objet("Rembobine", Vector3.zero).transform.DOMove(Vector3.one, 1f);
        Tween k = Objet("Tue", Vector3.zero).transform.DOMove(Vector3.one, 5f);
        a.StartCoroutine(a.Attendre("depart", new DOTweenCYInstruction.WaitForStart(t)));
        a.StartCoroutine(a.Attendre("position", new DOTweenCYInstruction.WaitForPosition(t, 0.5f)));
        a.StartCoroutine(a.Attendre("boucles", new DOTweenCYInstruction.WaitForElapsedLoops(t, 2)));
        a.StartCoroutine(a.Attendre("fin", new DOTweenCYInstruction.WaitForCompletion(t)));
        a.StartCoroutine(a.Attendre("mort", new DOTweenCYInstruction.WaitForKill(t)));
        a.StartCoroutine(a.Attendre("rembobinage", new DOTweenCYInstruction.WaitForRewind(r)));
        a.StartCoroutine(a.Attendre("tue", new DOTweenCYInstruction.WaitForCompletion(k)));
        // k lasts 5 s, so this position is never reached. Only the Kill below releases this wait.
        a.StartCoroutine(a.Attendre("tue avant la position", new DOTweenCYInstruction.WaitForPosition(k, 4f)));

        // At 0.3 s only the start wait has ended. At 0.7 s the 0.5 s position has been passed.
        Moteur.Attendre(0.3f);
        Assert.Equal(new[] { "depart" }, a.liberees);
        Moteur.Attendre(0.4f);
        Assert.Equal(new[] { "depart", "position" }, a.liberees);
        r.Rewind();
        Moteur.Frame(0.1f);
        Assert.Equal("rembobinage", a.liberees[2]);
        // Killing k ends both of its waits in the same frame, in the order they were started.
        k.Kill();
        Moteur.Frame(0.1f);
        Assert.Equal(new[] { "tue", "tue avant la position" }, a.liberees.GetRange(3, 2));
        // At 1.9 s total, the loop wait (2 loops = 2 s) has not yet fired.
        Moteur.Attendre(1f);
        Assert.Equal(5, a.liberees.Count);
        // By 2.2 s two loops are done. At 3.0 s the completion has not been reported yet, and by
        // 3.2 s completion and kill are released together.
        Moteur.Attendre(0.3f);
        Assert.Equal("boucles", a.liberees[5]);
        Moteur.Attendre(0.8f);
        Assert.Equal(6, a.liberees.Count);
        Moteur.Attendre(0.2f);
        Assert.Equal(new[] { "fin", "mort" }, a.liberees.GetRange(6, 2));
        // After the last loop the object rests exactly on the end value.
        Assert.Equal(new Vector3(0, 0, 10), GameObject.Find("Cube").transform.position);
    }

    static T Attracteur<T>(params Vector3[] positions) where T : MonoBehaviour
    {
        // Expects GetComponent on the new object to find a ParticleSystem. One particle is seeded
        // per given position, in order.
        T t = new GameObject(typeof(T).Name).AddComponent<T>();
        ParticleSystem.Particle[] particules = new ParticleSystem.Particle[positions.Length];
        for (int i = 0; i < positions.Length; i++) particules[i].position = positions[i];
        t.GetComponent<ParticleSystem>().SetParticles(particules, positions.Length);
        return t;
    }

    static Vector3 Particule(Component attracteur, int i)
    {
        // Reads at most 10 particles, so i must be below both 10 and the number seeded.
        ParticleSystem.Particle[] p = new ParticleSystem.Particle[10];
        attracteur.GetComponent<ParticleSystem>().GetParticles(p);
        return p[i].position;
    }

    [Fact]
    public void J42_les_effets_attirent_tournent_deplacent_et_disparaissent()
    {
        Moteur.Reinitialiser();
        Transform cible = Objet("Cible", new Vector3(10, 0, 0)).transform;
        particleAttractorLinear lineaire = Attracteur<particleAttractorLinear>(Vector3.zero);
        particleAttractorMove mouvement = Attracteur<particleAttractorMove>(Vector3.zero);
        particleAttractorSpherical spherique = Attracteur<particleAttractorSpherical>(new Vector3(0, 10, 0));
        particleAttractorSelf soi = Attracteur<particleAttractorSelf>(new Vector3(10, 0, 0), new Vector3(0, 10, 0), new Vector3(0, 0, 10));
        lineaire.target = mouvement.target = spherique.target = cible;

        Rotations rotation = new GameObject("Rotations").AddComponent<Rotations>();
        rotation.rotY = 90f;
        TranslateCamera camera = new GameObject("TranslateCamera").AddComponent<TranslateCamera>();
        camera.cameraOrigine = Objet("CameraOrigine", Vector3.zero);
        camera.pointLeft = Objet("PointLeft", new Vector3(-5, 0, 0));
        camera.pointRight = Objet("PointRight", new Vector3(5, 0, 0));
        TranslateGameObject projectile = new GameObject("Projectile").AddComponent<TranslateGameObject>();
        projectile.forwardSpeed = 5f;
        DestroyAfterSeconds ephemere = new GameObject("Ephemere").AddComponent<DestroyAfterSeconds>();
        ephemere.destroyDelay = 2f;
        // A single 0.02 s frame is enough to observe the first step of every effect.
        Moteur.Frame(0.02f);

        // From x = 0 toward the target at x = 10, the linear attractor has moved to 1 and the move
        // attractor to 0.1 in that frame.
        Assert.Equal(1f, Particule(lineaire, 0).x, 4);
        Assert.Equal(0.1f, Particule(mouvement, 0).x, 4);
        Vector3 s = Particule(spherique, 0);
        // The spherical attractor keeps the radius at 10 while turning the particle, giving x =
        // 10·sin(π/20).
        Assert.Equal(10f, s.magnitude, 3);
        Assert.Equal(10f * System.Math.Sin(System.Math.PI / 20), s.x, 3);
        // All three self-attracted particles stay on the radius-10 sphere, each pushed off its own
        // axis.
        Vector3 derniere = Particule(soi, 2);
        Assert.Equal(10f, derniere.magnitude, 3);
        Assert.True(derniere.x > 1f);
        Assert.True(Particule(soi, 0).y > 1f);

        // Holding A for 1 s moves the camera to x = -1, toward PointLeft at x = -5.
        Moteur.Appuyer(KeyCode.A);
        Moteur.Attendre(1f);
        Moteur.Relacher(KeyCode.A);
        Assert.Equal(-1f, camera.transform.position.x, 3);
        Assert.Equal(90f * Moteur.Temps, rotation.transform.eulerAngles.y, 2);
        // 5 units/s over 0.02 + 1 = 1.02 s gives z = 5.1.
        Assert.Equal(5.1f, projectile.transform.position.z, 4);
        // At 2.22 s the camera has returned to its origin after A was released. The 2 s Ephemere
        // is gone, while the projectile is still alive and disappears within the next 8 s.
        Moteur.Attendre(1.2f);
        Assert.True(camera.transform.position == Vector3.zero);
        Assert.True(camera.cameraIsReset);
        Assert.True(ephemere == null);
        Assert.True(projectile);
        Moteur.Attendre(8f);
        Assert.True(projectile == null);
    }
}
