// Stand-in for the Unity engine's particle system (ParticleSystem, its modules, Particle, Burst,
// ParticleSystemRenderer). Nothing is simulated: there are never live particles; the system holds its values.
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		float systemDuration = 1f;
		Vector3 shapeScale = Vector3.one;
		Burst[] bursts = new Burst[0];

		public Color startColor { get; set; } = Color.white;
		public float duration { get { return systemDuration; } }
		/// <summary>
		/// Always 0 in this stub, unlike Unity, where it counts the live particles.
		/// </summary>
		public int particleCount { get { return 0; } }

		public void Play() { }
		public void Play(bool withChildren) { }
		public void Stop() { }
		public void Stop(bool withChildren) { }

		/// <summary>
		/// Writes nothing and returns 0 here, unlike Unity, which copies the live particles into
		/// the array.
		/// </summary>
		public int GetParticles(Particle[] particles) { return 0; }
		public void SetParticles(Particle[] particles, int size) { }

		public MainModule main { get { return new MainModule(this); } }
		public ShapeModule shape { get { return new ShapeModule(this); } }
		public EmissionModule emission { get { return new EmissionModule(this); } }

		public struct MainModule
		{
			readonly ParticleSystem system;
			internal MainModule(ParticleSystem system) { this.system = system; }
			public float duration { get { return system.systemDuration; } }
		}

		public struct ShapeModule
		{
			readonly ParticleSystem system;
			internal ShapeModule(ParticleSystem system) { this.system = system; }
			public Vector3 scale { get { return system.shapeScale; } set { system.shapeScale = value; } }
		}

		public struct EmissionModule
		{
			readonly ParticleSystem system;
			internal EmissionModule(ParticleSystem system) { this.system = system; }
			public void SetBursts(Burst[] bursts) { system.bursts = bursts; }
		}

		public struct Particle
		{
			public Color startColor { get; set; }
		}

		public struct Burst
		{
			readonly float time;
			readonly short minCount, maxCount;
			public Burst(float time, short minCount, short maxCount) { this.time = time; this.minCount = minCount; this.maxCount = maxCount; }
		}
	}

	public sealed class ParticleSystemRenderer : Renderer { }
}
