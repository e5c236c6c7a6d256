// Stand-in for the Unity engine's UI (UnityEngine.UI): graphics hold what is shown, buttons hold
// their listeners; the host clicks them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class RectTransformUtility
	{
		public static Vector2 PixelAdjustPoint(Vector2 point, Transform elementTransform, UI.Canvas canvas)
		{
			// Returns the point unchanged in this stub; Unity snaps it to whole pixels on a
			// pixel-perfect canvas.
			return point;
		}
	}
}

namespace UnityEngine.UI
{
	public class Canvas : Behaviour
	{
	}

	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
		public Font font;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;
	}

	public class Outline : Behaviour
	{
		public Color effectColor = Color.black;
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public class ButtonClickedEvent
		{
			readonly List<Action> m_listeners = new List<Action>();

			public void AddListener(Action listener)
			{
				m_listeners.Add(listener);
			}

			public void Invoke()
			{
				foreach (Action listener in m_listeners.ToArray())
					listener();
			}
		}
	}
}
