// Stand-in for Unity's UI button and text, and the UnityEvent their scripts listen to.
using System.Collections.Generic;

namespace UnityEngine.Events {
	public delegate void UnityAction();

	public class UnityEvent {
		private List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
	}
}

namespace UnityEngine.UI {
	public class Button : Behaviour {
		public class ButtonClickedEvent : Events.UnityEvent {}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Text : Behaviour {
		public string text = "";
	}
}
