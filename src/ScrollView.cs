/*
 * Drags its transform up and down with the LeanTouch finger that last went down, ignoring
 * horizontal motion.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Lean;

// This script will move its transform to simulate a scroll view
public class ScrollView : MonoBehaviour {
    Lean.LeanFinger  draggingFinger;

	protected virtual void OnEnable() {
        LeanTouch.OnFingerDown += OnFingerDown;
        LeanTouch.OnFingerUp   += OnFingerUp;
    }
    protected virtual void OnDisable() {
        LeanTouch.OnFingerDown -= OnFingerDown;
        LeanTouch.OnFingerUp   -= OnFingerUp;
    }

	/// <summary>
	/// Any vertical delta turns off useGUILayout on the current EventSystem before the object is
	/// moved.
	/// </summary>
	protected virtual void LateUpdate() {

		if( draggingFinger != null ) {
        
			Vector2 vec = draggingFinger.DeltaScreenPosition;

			if( vec.y != 0f ) {
				EventSystem.current.useGUILayout = false;
			}

		    vec.x = 0f;
	        LeanTouch.MoveObject(transform, vec, null);
		}

	}

	/// <summary>
	/// A new finger replaces the tracked one; lifting any other finger leaves the drag running.
	/// </summary>
	public void OnFingerDown( Lean.LeanFinger finger ) {
		draggingFinger = finger;
	}

	public void OnFingerUp( Lean.LeanFinger finger ) {
		if( finger == draggingFinger ) {
			draggingFinger = null;
		}
	}
}
