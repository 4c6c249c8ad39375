// Part of the stand-in for the engine: plain physics (rigidbody motion, trigger overlaps of spheres and boxes).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { VelocityChange = 2 }

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		public void AddForce(Vector3 force, ForceMode mode) { velocity += force; }
		public void AddRelativeForce(Vector3 force, ForceMode mode) { AddForce(transform.TransformDirection(force), mode); }
		public void AddTorque(Vector3 torque, ForceMode mode) { angularVelocity += torque; }
	}

	public class Collider : Component
	{
		public bool isTrigger { get; set; }
		// true for a sphere (radius in half.x), false for a box of these half sizes
		internal virtual bool Sphere(out Vector3 half) { half = Abs(transform.lossyScale) * 0.5f; return false; }
		internal static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }
	}
	public class SphereCollider : Collider
	{
		public float radius { get; set; } = 0.5f;
		internal override bool Sphere(out Vector3 half)
		{
			Vector3 s = Abs(transform.lossyScale);
			half = Vector3.one * (radius * Math.Max(s.x, Math.Max(s.y, s.z)));
			return true;
		}
	}
	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;
		internal override bool Sphere(out Vector3 half) { half = Abs(Vector3.Scale(size, transform.lossyScale)) * 0.5f; return false; }
	}

	public static class Physics
	{
		internal static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>(), touching = new HashSet<(Collider, Collider)>();
		public static void IgnoreCollision(Collider a, Collider b) { ignored.Add((a, b)); ignored.Add((b, a)); }
		static bool Live(Collider c) { return c != null && c.owner.live; }
		static Rigidbody Body(Collider c) { for (Transform t = c.transform; t != null; t = t.parent) { Rigidbody r = t.gameObject.rigidbody; if (r != null) return r; } return null; }
		static bool Overlap(Collider a, Collider b)
		{
			bool sa = a.Sphere(out Vector3 ha), sb = b.Sphere(out Vector3 hb);
			Vector3 ca = a.transform.position, cb = b.transform.position;
			if (sa && sb) return (ca - cb).magnitude < ha.x + hb.x;
			if (!sa && !sb) return Math.Abs(ca.x - cb.x) < ha.x + hb.x && Math.Abs(ca.y - cb.y) < ha.y + hb.y && Math.Abs(ca.z - cb.z) < ha.z + hb.z;
			if (sa) { Vector3 tc = ca, th = ha; ca = cb; ha = hb; cb = tc; hb = th; }
			Vector3 p = new Vector3(Mathf.Clamp(cb.x, ca.x - ha.x, ca.x + ha.x), Mathf.Clamp(cb.y, ca.y - ha.y, ca.y + ha.y), Mathf.Clamp(cb.z, ca.z - ha.z, ca.z + ha.z));
			return (p - cb).magnitude < hb.x;
		}
		internal static void Step(float dt)
		{
			List<GameObject> live = Engine.scene.Where(g => g.live).ToList();
			foreach (Rigidbody rb in live.SelectMany(g => g.GetComponents<Rigidbody>()))
			{
				if (rb.isKinematic) continue;
				if (rb.useGravity) rb.velocity += new Vector3(0, -9.81f, 0) * dt;
				rb.transform.position += rb.velocity * dt;
				// Angular velocity is never damped here, unlike Unity, whose rigidbodies have an
				// angular drag of 0.05 by default.
				Vector3 w = rb.angularVelocity;
				if (w.magnitude > 0) rb.transform.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w.normalized) * rb.transform.rotation;
			}
			touching.RemoveWhere(p => !Live(p.Item1) || !Live(p.Item2));
			List<Collider> cols = live.SelectMany(g => g.GetComponents<Collider>()).ToList();
			bool[] moves = cols.Select(c => Body(c) != null).ToArray();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider a = cols[i], b = cols[j];
					// Pairs in which neither collider is a trigger are skipped, so solid colliders
					// pass through each other and get no collision messages, unlike Unity, which
					// resolves the contact and sends OnCollisionEnter.
					if (a.owner == b.owner || !a.isTrigger && !b.isTrigger || ignored.Contains((a, b)) || !moves[i] && !moves[j]) continue;
					bool o = Overlap(a, b);
					if (o == touching.Contains((a, b))) continue;
					if (o) touching.Add((a, b)); else touching.Remove((a, b));
					string m = o ? "OnTriggerEnter" : "OnTriggerExit";
					if (Live(a) && Live(b)) Engine.Send(a.owner, m, b, true, SendMessageOptions.DontRequireReceiver, false);
					if (Live(a) && Live(b)) Engine.Send(b.owner, m, a, true, SendMessageOptions.DontRequireReceiver, false);
				}
		}
	}
}
