// Stand-in for the Unity engine: the UI components that the scripts use; nothing is drawn.
using System;

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Image : Behaviour
	{
		public Color color = Color.white;

		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	// The host sets onClick and calls it for a click.
	public class Button : Behaviour
	{
		public Action onClick;
	}
}
