// Stand-in for the game engine's transform hierarchy: parents, children, local and world pose.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		Transform parentField;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		// Setting the parent keeps the world pose, as the engine does.
		public Transform parent
		{
			get { return parentField; }
			set
			{
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				SetParentKeepLocal(value);
				position = p;
				rotation = r;
				localScale = parentField == null ? s : Divide(s, parentField.lossyScale, localScale);
			}
		}

		internal void SetParentKeepLocal(Transform value)
		{
			if (parentField != null) parentField.children.Remove(this);
			parentField = value;
			if (value != null) value.children.Add(this);
		}

		public Transform root { get { return parentField == null ? this : parentField.root; } }

		public Vector3 position
		{
			get { return parentField == null ? localPosition : parentField.TransformPoint(localPosition); }
			set { localPosition = parentField == null ? value : parentField.InverseTransformPoint(value, localPosition); }
		}

		public Quaternion rotation
		{
			get { return parentField == null ? localRotation : parentField.rotation * localRotation; }
			set { localRotation = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return parentField == null ? localScale : Vector3.Scale(parentField.lossyScale, localScale); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public void Rotate(float xAngle, float yAngle, float zAngle) { localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle); }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

		// A zero scale on an axis leaves that local coordinate as it was: any value gives the same world point.
		Vector3 InverseTransformPoint(Vector3 p, Vector3 current) { return Divide(Quaternion.Inverse(rotation) * (p - position), lossyScale, current); }

		static Vector3 Divide(Vector3 v, Vector3 s, Vector3 current)
		{
			return new Vector3(s.x == 0 ? current.x : v.x / s.x, s.y == 0 ? current.y : v.y / s.y, s.z == 0 ? current.z : v.z / s.z);
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public Transform Find(string name)
		{
			foreach (Transform child in children)
				if (child.name == name) return child;
			return null;
		}

		// Walks the children by index, as the engine does: a child that leaves while a loop runs
		// shifts the ones after it.
		public IEnumerator GetEnumerator() { for (int i = 0; i < children.Count; i++) yield return children[i]; }
	}
}
