// Stand-in for the Lean touch Unity plug-in, which no registry serves. In place of the touchscreen it takes
// fingers frame by frame from SetFinger, and its behaviour in the scene turns them into finger events.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Lean
{
	public class LeanFinger
	{
		public int Index;
		public float Age;
		public Vector2 StartScreenPosition;
		public Vector2 LastScreenPosition;
		public Vector2 ScreenPosition;

		/// <summary>The pixels from where the finger went down to where it is, or rose.</summary>
		public Vector2 SwipeDelta
		{
			get { return ScreenPosition - StartScreenPosition; }
		}

		/// <summary>The pixels it moved since the last frame.</summary>
		public Vector2 DeltaScreenPosition
		{
			get { return ScreenPosition - LastScreenPosition; }
		}

		public Vector3 GetLastWorldPosition(float distance, Camera camera = null)
		{
			if (camera == null) camera = Camera.main;
			return camera.ScreenToWorldPoint(new Vector3(LastScreenPosition.x, LastScreenPosition.y, distance));
		}
	}

	public class LeanTouch : MonoBehaviour
	{
		/// <summary>A swipe travels at least this many pixels ...</summary>
		public const float SwipeThreshold = 50f;
		/// <summary>... within this many seconds of going down.</summary>
		public const float SwipeTime = 0.5f;

		public static event Action<LeanFinger> OnFingerDown;
		public static event Action<LeanFinger> OnFingerUp;
		public static event Action<LeanFinger> OnFingerDrag;
		public static event Action<LeanFinger> OnFingerSwipe;

		private static readonly List<LeanFinger> fingers = new List<LeanFinger>();
		private static readonly Dictionary<int, (Vector2 position, bool down)> reported = new Dictionary<int, (Vector2, bool)>();

		/// <summary>Where finger index is in the coming frame, and whether it touches the screen.</summary>
		public static void SetFinger(int index, Vector2 screenPosition, bool down)
		{
			reported[index] = (screenPosition, down);
		}

		private void Update()
		{
			foreach (LeanFinger finger in fingers)
			{
				finger.LastScreenPosition = finger.ScreenPosition;
				finger.Age += Time.deltaTime;
			}
			foreach (var (index, (position, down)) in reported)
			{
				LeanFinger finger = fingers.Find(f => f.Index == index);
				if (finger == null)
				{
					if (!down) continue;
					finger = new LeanFinger { Index = index, StartScreenPosition = position, LastScreenPosition = position, ScreenPosition = position };
					fingers.Add(finger);
					OnFingerDown?.Invoke(finger);
					continue;
				}
				finger.ScreenPosition = position;
				if (finger.DeltaScreenPosition.magnitude > 0f) OnFingerDrag?.Invoke(finger);
				if (down) continue;
				fingers.Remove(finger);
				if (finger.Age <= SwipeTime && finger.SwipeDelta.magnitude >= SwipeThreshold) OnFingerSwipe?.Invoke(finger);
				OnFingerUp?.Invoke(finger);
			}
			reported.Clear();
		}

		/// <summary>Moves the transform by the world distance that the screen delta spans through the camera.</summary>
		public static void MoveObject(Transform transform, Vector2 deltaScreenPosition, Camera camera = null)
		{
			if (camera == null) camera = Camera.main;
			Vector3 screen = camera.WorldToScreenPoint(transform.position);
			screen.x += deltaScreenPosition.x;
			screen.y += deltaScreenPosition.y;
			transform.position = camera.ScreenToWorldPoint(screen);
		}
	}
}
