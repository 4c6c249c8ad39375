// Part of the stand-in for the engine: Transform (hierarchy, local and world placement).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;
		public Transform parent
		{
			get { return parentT; }
			set
			{
				if (value == parentT) return;
				Vector3 p = position, s = lossyScale; Quaternion r = rotation;
				parentT?.children.Remove(this);
				parentT = value;
				value?.children.Add(this);
				position = p; rotation = r;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				localScale = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
			}
		}
		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }
		public Vector3 position
		{
			get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
			set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
			set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Transform root { get { return parentT == null ? this : parentT.root; } }
		public int childCount { get { return children.Count; } }
		/// <summary>
		/// The point is scaled by lossyScale and then rotated, which matches Unity's full matrix
		/// only while no rotated ancestor has non-uniform scale; with one, Unity's result includes
		/// a skew this leaves out.
		/// </summary>
		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
			return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }
		public void Rotate(Vector3 euler) { localRotation = localRotation * Quaternion.Euler(euler); }
		public void LookAt(Vector3 target) { Vector3 d = target - position; if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d); }
		public void DetachChildren() { foreach (Transform c in children.ToArray()) c.parent = null; }
		public Transform Find(string name)
		{
			Transform t = this;
			if (name == null) return null;
			foreach (string part in name.Split('/'))
			{
				t = t.children.Find(c => !c.destroyed && c.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}
}
