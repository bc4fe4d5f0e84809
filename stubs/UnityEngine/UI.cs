// Stand-in for the Unity engine's UI, event system and scene management (UnityEngine.UI, .EventSystems and
// .SceneManagement), which no registry serves. Nothing is drawn: the components hold what the scripts set.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text { get; set; } = "";
	}

	public class Button : MonoBehaviour
	{
		public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

		public class ButtonClickedEvent
		{
			private readonly List<Action> listeners = new List<Action>();

			public void AddListener(Action call)
			{
				listeners.Add(call);
			}

			public void RemoveAllListeners()
			{
				listeners.Clear();
			}

			public void Invoke()
			{
				foreach (Action call in listeners.ToArray())
				{
					call();
				}
			}
		}
	}

	public class ToggleGroup : MonoBehaviour
	{
		internal readonly List<Toggle> toggles = new List<Toggle>();
	}

	/// <summary>Toggles in one group are exclusive: turning one on turns the others off.</summary>
	public class Toggle : MonoBehaviour
	{
		private bool on;
		private ToggleGroup toggleGroup;

		public ToggleGroup group
		{
			get { return toggleGroup; }
			set
			{
				toggleGroup?.toggles.Remove(this);
				toggleGroup = value;
				toggleGroup?.toggles.Add(this);
			}
		}

		public bool isOn
		{
			get { return on; }
			set
			{
				on = value;
				if (!value || toggleGroup is null) return;
				foreach (Toggle other in toggleGroup.toggles)
				{
					if (other != this) other.on = false;
				}
			}
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current { get; set; }

		private void OnEnable()
		{
			current = this;
		}

		private void OnDisable()
		{
			if (current == this) current = null;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
	}
}
