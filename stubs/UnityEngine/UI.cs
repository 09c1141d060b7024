// Stand-in for the engine (UnityEngine): UI controls, events and the event system.
// Controls keep their state; the host clicks a Button by invoking its onClick.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase { }

	public class UnityEvent : UnityEventBase
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void RemoveListener(UnityAction call) { listeners.Remove(call); }
		public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in listeners.ToArray()) a(arg0); }
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : Behaviour
	{
		static EventSystem m_Current;

		/// <summary>The scene's event system; one is made when the scene has none.</summary>
		public static EventSystem current
		{
			get
			{
				if (!m_Current) m_Current = UnityEngine.Object.FindObjectOfType<EventSystem>() ?? new GameObject("EventSystem").AddComponent<EventSystem>();
				return m_Current;
			}
		}

		/// <summary>Whether the pointer (a touch's finger id) is on the UI.</summary>
		public bool IsPointerOverGameObject(int pointerId) { return Input.TouchOverUI(pointerId); }
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		float fill = 1f;
		public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
		public Image image { get { return GetComponent<Image>(); } }
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		public ToggleGroup group;
		[SerializeField] bool m_IsOn;

		/// <summary>In a group, turning one on turns the others off, and the one on stays on.</summary>
		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value || (!value && group != null)) return;
				if (value && group != null)
				{
					foreach (Toggle t in Object.FindObjectsOfType<Toggle>())
						if (t != this && t.group == group && t.m_IsOn) { t.m_IsOn = false; t.onValueChanged.Invoke(false); }
				}
				m_IsOn = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	public class ToggleGroup : Behaviour { }

	public class InputField : Selectable
	{
		public string text = "";
	}
}
