/*
 * Draws each live particle toward target along a curved path.
 */
using UnityEngine;
[RequireComponent(typeof(ParticleSystem))]
public class particleAttractorSpherical : MonoBehaviour {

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
            // Slerp treats both positions as vectors from the world origin and blends their
            // direction and length. Paths therefore curve around the origin instead of running
            // straight to target.
            m_Particles[i].position = Vector3.SlerpUnclamped(m_Particles[i].position, target.position,move);

        }

        ps.SetParticles(m_Particles, numParticlesAlive);

    }
}
