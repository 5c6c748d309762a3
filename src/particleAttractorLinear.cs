/*
 * Pulls each live particle toward target every frame by closing a fraction of its remaining gap,
 * so particles slow as they approach.
 */
using UnityEngine;
[RequireComponent(typeof(ParticleSystem))]
public class particleAttractorLinear : MonoBehaviour {

    private ParticleSystem ps;
    private ParticleSystem.Particle[] m_Particles;

    public Transform target;
    int numParticlesAlive;

    public float speed = 5f;

    void Start()
    {

        ps = GetComponent<ParticleSystem>();

    }

    void Update()
    {
        m_Particles = new ParticleSystem.Particle[ps.main.maxParticles];
        numParticlesAlive = ps.GetParticles(m_Particles);
        float move = speed * Time.deltaTime;
        for (int i = 0; i < numParticlesAlive; i++)
        {
           // With speed 5 at 60 fps, move is about 0.083. If speed * deltaTime exceeds 1,
           // LerpUnclamped carries particles past target.
           m_Particles[i].position = Vector3.LerpUnclamped(m_Particles[i].position, target.position, move);

        }

        ps.SetParticles(m_Particles, numParticlesAlive);

    }
}
