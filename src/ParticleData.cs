using UnityEngine;
using System;
/// <summary>
/// Particle size settings. The parameterless constructor gives the values used when no data is
/// loaded.
/// </summary>
[Serializable]
public class ParticleData
{
    /// The minimum of particles size.
    public float MinSize;
    /// The maximum of particles size.
    public float MaxSize;
    /// <summary>
    /// The length scale.
    /// </summary>
    public int LengthScale;

    public ParticleData()
    {
        // Both sizes start at 0.2, so particles start with one fixed size.
        MinSize = 0.2f;
        MaxSize = 0.2f;
        LengthScale = 4;
    }
}
