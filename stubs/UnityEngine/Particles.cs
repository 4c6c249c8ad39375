// Stand-in for the engine's particle types, state only (nothing is drawn): an emitter holds its particles, which live out their energy on the scaled clock.
namespace UnityEngine
{
	public struct Particle
	{
		public Vector3 position, velocity;
		public float energy, startEnergy, size, rotation, angularVelocity;
		public Color color;
	}

	public class ParticleEmitter : Component
	{
		bool emitting = true, on = true;
		public float minSize = 0.1f, maxSize = 0.1f, minEnergy = 3, maxEnergy = 3, minEmission = 50, maxEmission = 50, emitterVelocityScale = 0.05f, angularVelocity, rndAngularVelocity;
		public Vector3 worldVelocity, localVelocity, rndVelocity;
		public bool useWorldSpace = true, rndRotation;
		// the particle array is replaced, never changed in place, so a clone may share it
		Particle[] ps = new Particle[0];
		float synced, owed;
		int syncedFor;
		// when each emitter was made; a clone (whose fields are the original's) starts its clock at its own making
		static System.Runtime.CompilerServices.ConditionalWeakTable<ParticleEmitter, object> made = new System.Runtime.CompilerServices.ConditionalWeakTable<ParticleEmitter, object>();
		public ParticleEmitter() { made.Add(this, Time.time); }
		public bool emit { get { return emitting; } set { Advance(); emitting = value; } }
		public bool enabled { get { return on; } set { Advance(); on = value; } }
		public Particle[] particles { get { Advance(); return (Particle[])ps.Clone(); } set { Advance(); ps = (Particle[])value.Clone(); } }
		public int particleCount { get { Advance(); return ps.Length; } }
		public void ClearParticles() { Advance(); ps = new Particle[0]; }
		public void Emit() { Emit(Mathf.RoundToInt(Random.Range(minEmission, maxEmission))); }
		public void Emit(int count) { Advance(); Add(count, 0); }
		// ages the particles to Time.time, and emits what a running emitter emitted meanwhile
		void Advance()
		{
			if (syncedFor != GetInstanceID()) { object t; synced = made.TryGetValue(this, out t) ? (float)t : Time.time; syncedFor = GetInstanceID(); owed = 0; }
			float dt = Time.time - synced;
			synced = Time.time;
			if (dt <= 0) return;
			System.Collections.Generic.List<Particle> l = new System.Collections.Generic.List<Particle>();
			foreach (Particle p0 in ps) { Particle p = p0; if (Age(ref p, dt)) l.Add(p); }
			ps = l.ToArray();
			if (!emitting || !on) return;
			owed += Random.Range(minEmission, maxEmission) * Mathf.Min(dt, maxEnergy);
			int n = (int)owed; owed -= n;
			Add(n, Mathf.Min(dt, maxEnergy));
		}
		bool Age(ref Particle p, float dt) { p.energy -= dt; p.position += p.velocity * dt; p.rotation += p.angularVelocity * dt; return p.energy > 0; }
		// new particles, each emitted at a random moment of the last `window` seconds
		void Add(int count, float window)
		{
			System.Collections.Generic.List<Particle> l = new System.Collections.Generic.List<Particle>(ps);
			for (int i = 0; i < count; i++)
			{
				Vector3 r = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f));
				Particle p = new Particle
				{
					position = useWorldSpace ? transform.position : Vector3.zero,
					velocity = (useWorldSpace ? transform.TransformDirection(localVelocity) : localVelocity) + worldVelocity + Vector3.Scale(r, rndVelocity),
					energy = Random.Range(minEnergy, maxEnergy), size = Random.Range(minSize, maxSize), color = Color.white,
					rotation = rndRotation ? Random.Range(0f, 360f) : 0, angularVelocity = angularVelocity + Random.Range(-1f, 1f) * rndAngularVelocity
				};
				p.startEnergy = p.energy;
				if (window <= 0 || Age(ref p, Random.value * window)) l.Add(p);
			}
			ps = l.ToArray();
		}
	}

	public class ParticleAnimator : Component
	{
		public bool doesAnimateColor = true, autodestruct;
		public Vector3 worldRotationAxis, localRotationAxis, rndForce, force;
		public float sizeGrow, damping = 1;
	}
}
