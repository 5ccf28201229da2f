// A plain stand-in for the Unity engine, so that the scripts run here: its immediate GUI, which draws
// nothing and keeps the frame's draws as text lines (kind, rect in screen pixels, text, style or texture).
using System.Collections.Generic;

namespace UnityEngine {
	public static class GUI {
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static GUISkin skin;
		public static List<string> draws = new List<string>();

		public static void DrawTexture(Rect position, Texture2D image) { Draw("DrawTexture", position, "", image ? image.name : ""); }

		public static void Label(Rect position, string text, GUIStyle style) { Draw("Label", position, text, style.name); }

		// True once, when the host's pending click lies in the button.
		public static bool Button(Rect position, string text, GUIStyle style) {
			Rect r = Draw("Button", position, text, style.name);
			Vector2? click = Engine.click;
			if (click == null || click.Value.x < r.x || click.Value.y < r.y || click.Value.x > r.x + r.width || click.Value.y > r.y + r.height)
				return false;
			Engine.click = null;
			return true;
		}

		static Rect Draw(string kind, Rect position, string text, string style) {
			Vector3 a = matrix.MultiplyPoint(new Vector3(position.x, position.y, 0));
			Vector3 b = matrix.MultiplyPoint(new Vector3(position.x + position.width, position.y + position.height, 0));
			Rect r = new Rect(a.x, a.y, b.x - a.x, b.y - a.y);
			draws.Add(string.Format("{0} {1:0.##},{2:0.##},{3:0.##},{4:0.##} \"{5}\" {6}", kind, r.x, r.y, r.width, r.height, text, style));
			return r;
		}
	}

	public class GUIStyle {
		public string name = "";
		public GUIStyleState normal = new GUIStyleState();

		public GUIStyle() {}
		public GUIStyle(GUIStyle other) { name = other.name; normal.textColor = other.normal.textColor; }

		public static implicit operator GUIStyle(string name) { return new GUIStyle { name = name }; }
	}

	public class GUIStyleState {
		public Color textColor;
	}

	public class GUISkin : Object {}
}
