// Stand-in for the engine's particle types, state only (nothing is drawn): an emitter holds its particles, which live out their energy on the scaled clock.
namespace UnityEngine
{
	public struct Particle
	{
		public Vector3 position, velocity;
		public float energy;
		public Color color;
	}

	public class ParticleEmitter : Component
	{
		const float life = 3;
		bool emitting = true;
		public float minEmission = 50, maxEmission = 50;
		public Vector3 localVelocity;
		// the particle array is replaced, never changed in place, so a clone may share it
		Particle[] ps = new Particle[0];
		float synced, owed;
		int syncedFor;
		// when each emitter was made; a clone (whose fields are the original's) starts its clock at its own making
		static System.Runtime.CompilerServices.ConditionalWeakTable<ParticleEmitter, object> made = new System.Runtime.CompilerServices.ConditionalWeakTable<ParticleEmitter, object>();
		public ParticleEmitter() { made.Add(this, Time.time); }
		public bool emit { get { return emitting; } set { Advance(); emitting = value; } }
		public Particle[] particles { get { Advance(); return (Particle[])ps.Clone(); } set { Advance(); ps = (Particle[])value.Clone(); } }
		public int particleCount { get { Advance(); return ps.Length; } }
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
			if (!emitting) return;
			owed += Random.Range(minEmission, maxEmission) * Mathf.Min(dt, life);
			int n = (int)owed; owed -= n;
			Add(n, Mathf.Min(dt, life));
		}
		bool Age(ref Particle p, float dt) { p.energy -= dt; p.position += p.velocity * dt; return p.energy > 0; }
		// new particles, each emitted at a random moment of the last `window` seconds
		void Add(int count, float window)
		{
			System.Collections.Generic.List<Particle> l = new System.Collections.Generic.List<Particle>(ps);
			for (int i = 0; i < count; i++)
			{
				Particle p = new Particle { position = transform.position, velocity = transform.TransformDirection(localVelocity), energy = life };
				if (window <= 0 || Age(ref p, Random.value * window)) l.Add(p);
			}
			ps = l.ToArray();
		}
	}

	public class ParticleAnimator : Component
	{
		public Vector3 worldRotationAxis, localRotationAxis;
	}
}
