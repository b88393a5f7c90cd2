// Stand-in for the engine's UI, TextMesh Pro text, UI Extensions' circle and the event system.
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : MonoBehaviour
	{
		public Color color { get; set; } = Color.white;

		public RectTransform rectTransform => transform as RectTransform;
	}

	public class Image : Graphic
	{
		public Sprite sprite { get; set; }
	}
}

namespace UnityEngine.UI.Extensions
{
	public class UICircle : Graphic
	{
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		/// <summary>The last event system that awoke.</summary>
		public static EventSystem current { get; set; }

		/// <summary>Host API: whether the pointer is over a UI object.</summary>
		public bool PointerOverUI { get; set; }

		void Awake() => current = this;

		public bool IsPointerOverGameObject() => PointerOverUI;
	}
}

namespace TMPro
{
	public class TextMeshProUGUI : Graphic
	{
		public string text { get; set; } = "";

		public float fontSize { get; set; } = 36;

		/// <summary>
		/// A size measure with no font: the longest line's visible characters (rich-text tags
		/// stripped) times fontSize * 0.5, by the line count times fontSize * 1.2.
		/// </summary>
		public Vector2 GetRenderedValues()
		{
			if (string.IsNullOrEmpty(text))
				return Vector2.zero;
			string[] lines = Regex.Replace(text, "<[^>]*>", "").Replace("\r", "").Split('\n');
			int longest = 0;
			foreach (string line in lines)
				longest = Math.Max(longest, line.Length);
			return new Vector2(longest * fontSize * 0.5f, lines.Length * fontSize * 1.2f);
		}
	}
}
