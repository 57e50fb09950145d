// Stand-in for the Unity engine's Transform and RectTransform (no renderer): position, scale and rotation of a
// GameObject; a parent only offsets the position (the game places its sprites itself, without parenting).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal List<Transform> m_children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		/// <summary>
		/// Unity reads localEulerAngles back from the rotation, within 0 to 360; this field keeps
		/// any angle as set.
		/// </summary>
		public Vector3 localEulerAngles;

		public Vector3 position
		{
			get { return m_parent == null ? localPosition : m_parent.position + localPosition; }
			set { localPosition = m_parent == null ? value : value - m_parent.position; }
		}
		public Quaternion localRotation
		{
			get { Quaternion q = Quaternion.identity; q.eulerAngles = localEulerAngles; return q; }
			set { localEulerAngles = value.eulerAngles; }
		}
		/// <summary>
		/// Unlike Unity, which includes the parents' rotations in rotation, this stub reads and
		/// sets only the local rotation.
		/// </summary>
		public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }
		public Vector3 eulerAngles { get { return localEulerAngles; } set { localEulerAngles = value; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Transform parent { get { return m_parent; } set { SetParent(value); } }
		public void SetParent(Transform parent)
		{
			Vector3 keep = position;
			if (m_parent != null) m_parent.m_children.Remove(this);
			m_parent = parent;
			if (parent != null) parent.m_children.Add(this);
			position = keep;
		}
		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

		// turns +Z toward the target (no roll)
		public void LookAt(Transform target)
		{
			Vector3 d = target.position - position;
			float degrees = 180f / (float)Math.PI;
			float yaw = (float)Math.Atan2(d.x, d.z) * degrees;
			float pitch = -(float)Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * degrees;
			localEulerAngles = new Vector3((pitch + 360) % 360, (yaw + 360) % 360, 0);
		}
		public IEnumerator GetEnumerator() { return new List<Transform>(m_children).GetEnumerator(); }
	}

	public class RectTransform : Transform
	{
		public Vector2 pivot = new Vector2(0.5f, 0.5f);
		public Vector2 sizeDelta;
	}
}
