/*
 * Moves each live particle toward target by a fixed distance per frame.
 */
using UnityEngine;
[RequireComponent(typeof(ParticleSystem))]
public class particleAttractorMove : MonoBehaviour {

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
            // The step is speed * deltaTime, for example 5 * 0.02 = 0.1 units. MoveTowards stops
            // exactly on target without overshooting.
            m_Particles[i].position = Vector3.MoveTowards(m_Particles[i].position, target.position, move);

        }

        ps.SetParticles(m_Particles, numParticlesAlive);

    }
}
