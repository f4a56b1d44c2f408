/*
 * Runs only when the engine version string is exactly "5.6.4f1". It gives every listed particle
 * system the same burst list: one single-particle burst for each entry in time.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapParticleEmissionFix : MonoBehaviour {
    public List<ParticleSystem> systems;
    public List<float> time;

	void Start () {
        if (Application.unityVersion.Equals("5.6.4f1"))
        {
            foreach (ParticleSystem system in systems)
            {
                ParticleSystem.Burst[] bursts = new ParticleSystem.Burst[time.Count];

                for (int i = 0; i < time.Count; i++)
                {
                    // Minimum and maximum counts of 1 make each burst emit exactly one particle at
                    // that time.
                    bursts[i] = new ParticleSystem.Burst(time[i], 1, 1);
                }
                system.emission.SetBursts(bursts);
            }
        }
	}

}
