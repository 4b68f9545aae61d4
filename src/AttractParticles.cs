/*
 * Pulls the particles of the attached ParticleSystem toward the coin icon each frame, then signals
 * once when the effect has mostly drained. Update steers velocities, writes the particles back,
 * and checks the live count against the peak count it has seen.
 */
using UnityEngine;

public class AttractParticles : MonoBehaviour
{
    public delegate void NotifyEventHandler();
    public NotifyEventHandler OnEffectFinish;

    private ParticleSystem pSys;
    private ParticleSystem.Particle[] particles;
    private Transform target;
    private bool playedEffect;
    private int numParticles;

    void Start()
    {
        pSys = this.GetComponent<ParticleSystem>();
        target = CoinCurrency.instance.coinIcon;
    }

    void Update()
    {
        if (target == null)
            return;

        // numParticles keeps the peak live count, so the half-way check below compares against the
        // largest burst and not the shrinking current count.
        if (pSys.particleCount > numParticles)
            numParticles = pSys.particleCount;

        particles = new ParticleSystem.Particle[pSys.particleCount];

        pSys.GetParticles(particles);

        for (int i = 0; i < particles.Length; i++)
        {
            // The first factor equals elapsed time minus 0.6 × startLifetime plus 0.3, clamped at
            // zero. With startLifetime 2.5, steering starts after 1.2 s, and the speed then grows
            // with both time and distance to the target.
            float speed = Mathf.Max(particles[i].startLifetime / 2.5f - particles[i].remainingLifetime + 0.3f, 0)
                            * (20f * Vector3.Distance(target.position, particles[i].position));
            if (speed > 0.01f)
            {
                particles[i].velocity =
                    Vector3.MoveTowards(particles[i].velocity, (target.position - particles[i].position).normalized * speed,
                                        Time.deltaTime * 500f);
            }
        }

        pSys.SetParticles(particles, particles.Length);

        // This fires once, when fewer than half of the peak particles remain. For example, with a
        // peak of 30 it fires at 14 live particles. Before any emission, 0 < 0 is false.
        if (!playedEffect && particles.Length < numParticles / 2f)
        {
            playedEffect = true;
            CoinCurrency.instance.IncrementDisplayWallet();
            CoinCurrency.instance.BulgeCoin();
            if (OnEffectFinish != null)
            {
                OnEffectFinish();
            }
        }
    }
}
