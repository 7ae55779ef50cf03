// Stand-in for UnityEngine.Input, Touch and TouchPhase: one finger, mouse button 0 and keys, set by the host frame by frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static bool touching;
		static Touch touch;
		static Vector3 mouse;
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

		public static int touchCount { get { return touching ? 1 : 0; } }

		public static Touch GetTouch(int index)
		{
			if (index < 0 || index >= touchCount) throw new ArgumentException("Index out of bounds.");
			return touch;
		}

		public static Vector3 mousePosition { get { return mouse; } }

		// The finger doubles as mouse button 0: down when it begins, held until it ends, up when it ends.
		public static bool GetMouseButtonDown(int button) { return button == 0 && touching && touch.phase == TouchPhase.Began; }
		public static bool GetMouseButton(int button) { return button == 0 && touching && touch.phase != TouchPhase.Ended; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && touching && touch.phase == TouchPhase.Ended; }

		// A key from the host is pressed and released within its frame.
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return keys.Contains(key); }

		// Host hook: the finger touches screenPos in the coming frame. It begins there, or, if the finger
		// was down in the last frame, moves there (stationary if it stays). Without another call it ends
		// in the frame after.
		public static void HostTouch(Vector2 screenPos)
		{
			bool held = touching && heldLastFrame;
			touch.phase = !held ? TouchPhase.Began : (screenPos == touch.position ? TouchPhase.Stationary : TouchPhase.Moved);
			touch.position = screenPos;
			touching = true;
			mouse = screenPos;
		}

		public static void HostKey(KeyCode key) { keys.Add(key); }

		// Host hook: a click on go: OnMouseDown, OnMouseUp, OnMouseUpAsButton to its enabled components.
		public static void HostTap(GameObject go)
		{
			HostMessages.Send(go, "OnMouseDown", null);
			HostMessages.Send(go, "OnMouseUp", null);
			HostMessages.Send(go, "OnMouseUpAsButton", null);
		}

		static bool heldLastFrame;

		// Called by the frame loop after each frame: keys are released; a finger that was down is
		// released in the next frame (phase Ended) unless the host touches again; an ended finger is gone.
		public static void EndFrame()
		{
			keys.Clear();
			heldLastFrame = touching && touch.phase != TouchPhase.Ended;
			if (heldLastFrame) touch.phase = TouchPhase.Ended;
			else touching = false;
		}
	}
}
