/*
 * Plays the ParticleSystem cached in Awake whenever the object is spawned, and stops it when it is
 * despawned.
 */
using UnityEngine;

public class SpawnedParticleEffect : GameElementTraits
{
    private ParticleSystem particles;

    public void Awake()
    {
        particles = GetComponent<ParticleSystem>();
    }

    public void OnDespawned()
    {
        particles.Stop();
    }

    public void OnSpawned()
    {
        particles.Play();
    }
}
