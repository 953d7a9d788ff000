// Stand-in for the Unity engine's components that src/ uses (SpriteRenderer, Sprite, Canvas, Camera) and the
// UI's Text and Image: they keep what the scripts set on them; nothing is drawn.
namespace UnityEngine {
	public class Sprite : Object {
	}

	public class SpriteRenderer : Component {
		public int sortingOrder;
		public Color color = Color.white;
		public Sprite sprite;
	}

	public class Canvas : Behaviour {
		public int sortingOrder;
	}

	/// <summary>Orthographic, as the game's camera; it maps the screen's pixels to the world and back.</summary>
	public class Camera : Behaviour {
		public float orthographicSize = 5f;

		public static Camera main { get; private set; }

		public Camera() {
			if (main == null) main = this;
		}

		public Vector3 ScreenToWorldPoint(Vector3 p) {
			Vector3 c = transform.position;
			float halfWidth = orthographicSize * Screen.width / Screen.height;
			return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * halfWidth, c.y + (p.y / Screen.height * 2 - 1) * orthographicSize, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 w) {
			Vector3 c = transform.position;
			float halfWidth = orthographicSize * Screen.width / Screen.height;
			return new Vector3(((w.x - c.x) / halfWidth + 1) / 2 * Screen.width, ((w.y - c.y) / orthographicSize + 1) / 2 * Screen.height, w.z - c.z);
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Component {
		public string text = "";
		public Color color = Color.white;
	}

	public class Image : Component {
		public Sprite sprite;
	}
}
