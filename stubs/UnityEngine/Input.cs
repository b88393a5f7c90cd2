// Stand-in for the game engine: input that the host sets, the screen and quality settings.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276
	}

	/// <summary>
	/// Held state as the host sets it; Down/Up are true during the frame that follows the change.
	/// "Mouse X"/"Mouse Y" are the mouse movement since the previous frame times 0.1.
	/// </summary>
	public static class Input
	{
		sealed class Switches<T>
		{
			readonly HashSet<T> held = new HashSet<T>(), down = new HashSet<T>(), up = new HashSet<T>(), nextDown = new HashSet<T>(), nextUp = new HashSet<T>();

			internal void Set(T key, bool pressed)
			{
				if (pressed ? held.Add(key) : held.Remove(key))
					(pressed ? nextDown : nextUp).Add(key);
			}

			internal bool Held(T key) => held.Contains(key);
			internal bool Down(T key) => down.Contains(key);
			internal bool Up(T key) => up.Contains(key);

			internal void Begin()
			{
				down.UnionWith(nextDown);
				up.UnionWith(nextUp);
				nextDown.Clear();
				nextUp.Clear();
			}

			internal void End()
			{
				down.Clear();
				up.Clear();
			}

			internal void Reset()
			{
				End();
				held.Clear();
				nextDown.Clear();
				nextUp.Clear();
			}
		}

		static readonly Switches<int> buttons = new Switches<int>();
		static readonly Switches<KeyCode> keys = new Switches<KeyCode>();
		static Vector2 lastMouse, mouseDelta;

		public static Vector3 mousePosition { get; private set; }

		public static bool GetMouseButton(int button) => buttons.Held(button);
		public static bool GetMouseButtonDown(int button) => buttons.Down(button);
		public static bool GetMouseButtonUp(int button) => buttons.Up(button);
		public static bool GetKey(KeyCode key) => keys.Held(key);
		public static bool GetKeyDown(KeyCode key) => keys.Down(key);
		public static bool GetKeyUp(KeyCode key) => keys.Up(key);

		public static float GetAxis(string axisName)
		{
			switch (axisName)
			{
				case "Mouse X":
					return mouseDelta.x * 0.1f;
				case "Mouse Y":
					return mouseDelta.y * 0.1f;
			}
			throw new ArgumentException("Input axis '" + axisName + "' is not set up.", nameof(axisName));
		}

		/// <summary>Host API: the mouse position in screen pixels (origin bottom left).</summary>
		public static void SetMousePosition(Vector2 position) => mousePosition = position;

		/// <summary>Host API: 0 left, 1 right, 2 middle.</summary>
		public static void SetMouseButton(int button, bool pressed) => buttons.Set(button, pressed);

		/// <summary>Host API.</summary>
		public static void SetKey(KeyCode key, bool pressed) => keys.Set(key, pressed);

		internal static void BeginFrame()
		{
			buttons.Begin();
			keys.Begin();
			mouseDelta = (Vector2)mousePosition - lastMouse;
			lastMouse = mousePosition;
		}

		internal static void EndFrame()
		{
			buttons.End();
			keys.End();
		}

		internal static void Reset()
		{
			buttons.Reset();
			keys.Reset();
			mousePosition = Vector3.zero;
			lastMouse = mouseDelta = Vector2.zero;
		}
	}

	public static class Screen
	{
		/// <summary>Settable by the host; 1280x720 by default.</summary>
		public static int width { get; set; } = 1280;

		public static int height { get; set; } = 720;

		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class QualitySettings
	{
		internal const int DefaultLevel = 5;
		static int level = DefaultLevel;

		public static int GetQualityLevel() => level;

		/// <summary>Set by the host (the level's effects are what the scripts make of it).</summary>
		public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) => level = index;
	}
}
