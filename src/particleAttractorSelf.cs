using UnityEngine;
[RequireComponent(typeof(ParticleSystem))]
public class particleAttractorSelf : MonoBehaviour {

    private ParticleSystem ps;
    private ParticleSystem.Particle[] m_Particles;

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
            // Each particle bends toward the next live particle, the last one toward the first, so
            // no target Transform is needed.
            m_Particles[i].position = Vector3.SlerpUnclamped(m_Particles[i].position, m_Particles[(i + 1) % numParticlesAlive].position, move);

        }

        ps.SetParticles(m_Particles, numParticlesAlive);

    }
}
