// Stand-in for the Unity engine's components (Component, Behaviour, MonoBehaviour and Transform), which no
// registry serves. The life-cycle methods are called by the stand-in's Engine.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal bool awoken;
		internal bool started;

		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		internal virtual bool isEnabled
		{
			get { return true; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;

		internal override bool isEnabled
		{
			get { return enabled; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public bool useGUILayout { get; set; } = true;

		/// <summary>Calls the named method after that much game time, unless the object was destroyed.</summary>
		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add((this, methodName, Time.time + time));
		}
	}

	/// <summary>A translation-only hierarchy: a position is the parent's position plus the local one.</summary>
	public class Transform : Component
	{
		private Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);
		public Vector3 eulerAngles { get; set; }

		/// <summary>Setting the parent keeps the world position.</summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position;
				Attach(value);
				position = world;
				Engine.Refresh(gameObject);
			}
		}

		internal void Attach(Transform value)
		{
			parentTransform?.children.Remove(this);
			parentTransform = value;
			value?.children.Add(this);
		}

		public Vector3 position
		{
			get { return parentTransform is null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform is null ? value : value - parentTransform.position; }
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		/// <summary>A direct child by name, active or not.</summary>
		public Transform FindChild(string name)
		{
			return children.Find(child => child.gameObject.name == name);
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			eulerAngles = eulerAngles + new Vector3(xAngle, yAngle, zAngle);
		}

		public void Rotate(Vector3 eulers)
		{
			eulerAngles = eulerAngles + eulers;
		}
	}
}
