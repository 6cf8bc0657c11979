// Stand-in for Unity's Transform: local pose, parent, and world pose through the parents
// (rotation and translation).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Transform parent
		{
			get => parentTransform;
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				Detach();
				Attach(value);
				position = p;
				rotation = r;
				gameObject.Refresh();
			}
		}
		public Vector3 position
		{
			// World position here ignores the parents' localScale, unlike Unity, which scales the
			// local position by it.
			get => parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition;
			set => localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
		}
		public Quaternion rotation
		{
			get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
			set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
		}
		public void Translate(Vector3 translation) => position += rotation * translation;
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];

		internal void Detach()
		{
			parentTransform?.children.Remove(this);
			parentTransform = null;
		}
		internal void Attach(Transform newParent)
		{
			parentTransform = newParent;
			newParent?.children.Add(this);
		}
		// This transform and all below it.
		internal List<Transform> Tree()
		{
			var all = new List<Transform> { this };
			for (int i = 0; i < all.Count; i++) all.AddRange(all[i].children);
			return all;
		}
	}
}
