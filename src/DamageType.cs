/*
 * Attack kinds and their settings: power and a particle pool for single hits, plus an area for
 * splash hits.
 */
using System;

public enum DamageType
{
    Single,
    Splash
}

[Serializable]
public class SingleAttackInfo
{
    public float Power;
    public ParticlePoolManager myParticlePool;
}

[Serializable]
public class SplashAttackInfo
{
    public float Power;
    public float Area;
    public ParticlePoolManager myParticlePool;
}
