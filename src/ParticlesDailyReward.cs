/*
 * Plays three particle systems as one effect; if smoke is still running, all three are stopped
 * first so a repeated call restarts them from the beginning.
 */
using UnityEngine;

public class ParticlesDailyReward : MonoBehaviour
{
    public ParticleSystem smoke;
    public ParticleSystem halo;
    public ParticleSystem ball; 
    // Use this for initialization
    void Start()
    {
    }

    public void playParticles()
    {
        if (!smoke.isStopped)
        {
            smoke.Stop();
            halo.Stop();
            ball.Stop();
        }
        smoke.Play();
        halo.Play();
        ball.Play();

        Debug.Log("Particles");
    }
}
