// The example does the engine's part: it builds the scene that the scripts look up, runs the frames, turns
// what a player does into touches, button clicks and the back key, and prints what the screen shows.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;

public class Game {
	/// <summary>
	/// Each name is made once per colour under allImgHold as colour_name; white gets only entries 1
	/// to 13, podskazka_stroka_sto to podskazka_diagonal2, so no ball and no digits.
	/// </summary>
	static readonly string[] colourImages = { "ball", "podskazka_stroka_sto", "podskazka_stol", "podskazka_stroka", "arrow_up", "arrow_down",
		"arrow_left", "arrow_right", "arrow_left_up", "arrow_right_up", "arrow_right_down", "arrow_left_down", "podskazka_diagonal1",
		"podskazka_diagonal2", "1", "2", "3", "4", "5", "6", "7" };
	static readonly string[] otherImages = { "popitka_minus", "popitka_plus", "figure_1", "figure_2", "figure_3", "x2", "smile", "coin" };
	/// <summary>
	/// Parked at (-40, -40); Show counts one as shown once its x is above -30.
	/// </summary>
	static readonly string[] stars = { "redSS", "pinkSS", "blueSS", "greenSS" };

	public readonly main main;
	public readonly winScnManager manager;
	public readonly creator creator;
	/// <summary>
	/// How many entries of AndroidNativeAudio.played Show has already printed; it prints only later
	/// ones.
	/// </summary>
	int soundsShown;

	/// <summary>Builds the scene, with the save file in saveFolder, and lets it start.</summary>
	public Game(string saveFolder) {
		// Set before any script is added: AddComponent on an object in the scene runs Awake at
		// once, so Awake already sees this path.
		Directory.CreateDirectory(saveFolder);
		Application.persistentDataPath = saveFolder;
		// Made first, since the first camera constructed becomes Camera.main.
		Make("Main Camera", 0, 0, null).AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);

		var emp = Make("emp", 0, 0, null);
		// Both scripts share one object; their Awake runs here, before the fields below are
		// filled, while Start waits for the first frame.
		main = emp.AddComponent<main>();
		manager = emp.AddComponent<winScnManager>();
		// point3G0 to point3G3 stand at x -0.7, 0, 0.7, 1.4; point4G at -1.05, -0.35, 0.35, 1.05;
		// the four whiteSS, with step 0, all at (-40, -40).
		main.point3G = Row("point3G", -0.7f, 3.6f, 0.7f);
		main.point4G = Row("point4G", -1.05f, 3.6f, 0.7f);
		main.whiteSS = Row("whiteSS", -40, -40, 0);
		manager.toChooseLev = Make("toChooseLev", -10, 0, null);
		// With no parent, position is localPosition, so this keeps x and y and adds z = -10, the
		// camera's depth.
		manager.toChooseLev.transform.position = new Vector3(-10, 0, -10);
		// Each public field of winScnManager whose name begins with ind gets a picture named as
		// the field, at the origin.
		foreach (var f in typeof(winScnManager).GetFields().Where(f => f.Name.StartsWith("ind")))
			f.SetValue(manager, Picture(f.Name, 0, 0, null));

		var images = Make("allImgHold", 0, 0, null);
		foreach (var colour in new[] { "orange", "green", "blue", "violet" })
			foreach (var image in colourImages) Picture(colour + "_" + image, 30, 30, images);
		foreach (var image in colourImages.Skip(1).Take(13)) Picture("white_" + image, 30, 30, images);
		foreach (var image in otherImages) Picture(image, 30, 30, images);
		foreach (var star in stars) Picture(star, -40, -40, images);

		// The field: WorkFieldPos, and fieldCreator placed so that a cell built at WorkFieldPos's first scale
		// is one unit wide and the first cell's left edge lies on WorkFieldPos.
		var workField = Make("WorkFieldPos", 0, -4.4f, null);
		workField.AddComponent<scaler>();
		workField.AddComponent<moveField>();
		var field = Make("fieldCreator", 1.837f, 1.837f, workField.transform);
		field.transform.localScale = new Vector3(3.6743f, 3.6743f, 1);
		creator = field.AddComponent<creator>();
		creator.prefElem = CellPrefab();
		// Each public Sprite field of the two scripts gets a blank Sprite named as the field.
		foreach (var script in new MonoBehaviour[] { manager, creator })
			foreach (var f in script.GetType().GetFields().Where(f => f.FieldType == typeof(Sprite)))
				f.SetValue(script, new Sprite { name = f.Name });

		var lnpos = Make("lnpos0", 0, 0, null);
		lnpos.AddComponent<arrangUni>().pos = arrangUni.Location.RightUp;
		Make("langPos", -0.5f, -0.5f, lnpos.transform);
		// The help objects start disabled: the frame loop neither starts nor updates a disabled
		// script until enabled is set.
		Fitted<scaleUni>("InterfDnPos", 0, -4.9f, "leftPos", -2.8f, 0, true);
		Fitted<scaleUni>("toHelpRu", 10, 0, "leftPos", -2.8f, 0, false);
		Fitted<scaleUni>("toHelpEn", 20, 0, "leftPos", -2.8f, 0, false);
		Make("toStartTur", 0, 20, null).transform.position = new Vector3(0, 20, -10);
		Fitted<scalerVerticUni>("toStartT", 0, 20, "downPos", 0, -4.95f, false);
		Make("toAYSwin", 0, -15, null).transform.position = new Vector3(0, -15, -10);

		// The top strip (play, sound, help), the help pages' touch border and the field's upper limit.
		Make("upDownPos", -2.82f, 5, null);
		Make("dnDownPos", 0, 4.2f, null);
		Make("upDown1", -1.4f, 4.6f, null);
		Make("upDown2", 0, 4.6f, null);
		Make("upDown3", 1.4f, 4.6f, null);
		Make("upDown4", 2.82f, 4.6f, null);
		Make("helpTouchBord", 0, -3, null);
		Make("dnPosOfUp", 0, 3.2f, null);

		// What the scripts find under two names is one object.
		Make("ButtonSnd", 0, 0, Make("CanvasStartE", 0, 0, null, typeof(Canvas)).transform, typeof(Image));
		var cup = Make("CanvasKubokE", 0, 0, null, typeof(Canvas)).transform;
		Make("TextKubok", 0, 0, cup, typeof(RectTransform), typeof(Text));
		Make("ButtonKubE", 0, 0, cup, typeof(RectTransform));
		Picture("levelsTCL", 0, 0, Make("upTclPos", 0, 0, null));
		// Forty frames of 0.05 s; the first runs Start of every enabled script, in the order they
		// were added.
		Frames(2f);
	}

	/// <summary>
	/// The object is in the scene before the listed components are added, so a script among them
	/// gets Awake at once; z is always 0.
	/// </summary>
	static GameObject Make(string name, float x, float y, Transform parent, params Type[] components) {
		var go = new GameObject(name, components);
		go.transform.SetParent(parent);
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	static GameObject Picture(string name, float x, float y, GameObject parent) {
		// Show lists only sprites of order 4 or more outside the field, and Shows reads order 2 on
		// a cell overlay as a raised bonus.
		var go = Make(name, x, y, parent == null ? null : parent.transform, typeof(SpriteRenderer));
		go.GetComponent<SpriteRenderer>().sortingOrder = 2;
		return go;
	}

	static GameObject[] Row(string name, float x, float y, float step) {
		return Enumerable.Range(0, 4).Select(i => Make(name + i, x + step * i, y, null)).ToArray();
	}

	/// <summary>An object that a fitting script scales until its child marker meets the screen's edge.</summary>
	static void Fitted<T>(string name, float x, float y, string marker, float mx, float my, bool enabled) where T : MonoBehaviour {
		// Awake runs before enabled is set and before the marker child exists; Start, if it ever
		// runs, comes later.
		var go = Make(name, x, y, null);
		go.AddComponent<T>().enabled = enabled;
		Make(marker, mx, my, go.transform);
	}

	/// <summary>The cell prefab, kept outside the scene.</summary>
	static GameObject CellPrefab() {
		// Made in the scene, so Element's Awake runs; Unload then takes the whole hierarchy out,
		// and Instantiate loads each copy back in.
		var cell = Make("cell", 0, 0, null);
		var element = cell.AddComponent<Element>();
		// Orders: overlays 0, block_phone 1, sqCover 5; Show reads sqCover's alpha to tell covered
		// from opened.
		Picture("block_phone", 0, 0, cell).GetComponent<SpriteRenderer>().sortingOrder = 1;
		Picture("sqCover", 0, 0, cell).GetComponent<SpriteRenderer>().sortingOrder = 5;
		Make("LU", -0.5f, 0.5f, cell.transform);
		Make("RD", 0.5f, -0.5f, cell.transform);
		// When a cell is copied, Remap points the copy's general at the copy's own overlays.
		element.general = new[] { "Plus", "Minus", "figCross", "figStl", "figStr", "x2", "coin", "smile" }.Select(n => Picture(n, 0, 0, cell)).ToArray();
		foreach (var overlay in element.general) overlay.GetComponent<SpriteRenderer>().sortingOrder = 0;
		Engine.Unload(cell);
		return cell;
	}

	void Frames(float seconds) {
		// Without the 0.001 slack, a float sum a hair short of seconds would add a frame; 2 s
		// gives 40 frames.
		for (float t = 0; t < seconds - 0.001f && !Engine.quit; t += Engine.frameTime) Engine.Frame();
	}

	public Element[] Cells() {
		// Every direct child of fieldCreator is taken as a cell.
		return GameObject.Find("fieldCreator").transform.Cast<Transform>().Select(t => t.GetComponent<Element>()).ToArray();
	}

	public Element Cell(int column, int row) {
		// First throws InvalidOperationException when no cell has these coordinates.
		return Cells().First(e => e.myXY.x == column && e.myXY.y == row);
	}

	/// <summary>
	/// Plays one command: tap COLUMN ROW, touch X Y, press METHOD [NUMBER], back or wait SECONDS; then lets the
	/// frames run until the flashes are over, or for the seconds given.
	/// </summary>
	public void Do(string command, float seconds = 2f) {
		string[] w = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (w[0]) {
			case "tap":
				var e = Cell(int.Parse(w[1]), int.Parse(w[2]));
				// With the camera at the origin, a 1080 x 1920 screen and orthographicSize 5,
				// world (1, -2) becomes pixel (732, 576); the touch lasts one frame, as Frame
				// clears Input.
				Input.Press(Camera.main.WorldToScreenPoint((e.getLeftUp().transform.position + e.getRightDown().transform.position) * 0.5f));
				break;
			case "touch":
				Input.Press(new Vector2(Number(w[1]), Number(w[2])));
				break;
			case "press":
				// Every argument after the method name must parse as an int.
				Press(w[1], w.Skip(2).Select(a => (object)int.Parse(a)).ToArray());
				break;
			case "back":
				Input.Release(KeyCode.Escape);
				break;
			case "wait":
				// wait runs its own seconds and skips the run below; an unknown command runs no
				// frame.
				Frames(Number(w[1]));
				return;
			default:
				Console.WriteLine("unknown command: " + command);
				return;
		}
		Frames(seconds);
	}

	static float Number(string s) {
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	/// <summary>What a UI button of the scene does: calls that public method of the scene's scripts.</summary>
	static void Press(string method, object[] args) {
		// Only the first script, in scene order, with a public method of that name and that many
		// parameters is called; overloads of the name make GetMethod throw
		// AmbiguousMatchException.
		foreach (var script in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>()) {
			var m = script.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance);
			if (m == null || m.GetParameters().Length != args.Length) continue;
			try {
				m.Invoke(script, args);
			} catch (TargetInvocationException e) {
				UnityEngine.Debug.Log(e.InnerException);
			}
			return;
		}
		Console.WriteLine("no button calls " + method);
	}

	/// <summary>What the screen shows now, and the sounds played since it was last shown.</summary>
	public string Show() {
		var s = new StringBuilder();
		Vector3 camera = Camera.main.transform.position;
		// A later match overwrites an earlier one and the origin beats every marker; a camera at
		// (-10, 0, -10) gives the level selection.
		string screen = "elsewhere";
		foreach (var (marker, name) in new[] { ("toHelpRu", "the help pages"), ("toHelpEn", "the help pages"),
			("toChooseLev", "the level selection"), ("toStartTur", "the tournament start") })
			if (Near(GameObject.Find(marker).transform.position, camera)) screen = name;
		if (Near(camera, new Vector3(0, 0))) screen = "the field";
		if (Near(GameObject.Find("toAYSwin").transform.position, camera)) screen += ", with the dialog over it";
		s.AppendLine("screen: " + screen);

		var cells = Cells();
		// Coordinates are taken to start at 0; a missing pair makes First throw.
		int columns = cells.Max(e => e.myXY.x) + 1, rows = cells.Max(e => e.myXY.y) + 1;
		var opened = new StringBuilder();
		for (int row = rows - 1; row >= 0; row--) {
			// Row labels take four characters, as the column line's lead does; cells take two, so
			// labels align below column 10.
			s.Append(row.ToString().PadLeft(3) + " ");
			for (int column = 0; column < columns; column++) {
				var e = cells.First(c => c.myXY.x == column && c.myXY.y == row);
				float cover = e.transform.Find("sqCover").GetComponent<SpriteRenderer>().color.a;
				// Alpha 0 is o, between 0 and 1 is ~ (light mode gives 145/255), 1 or more is #.
				s.Append(cover == 0 ? " o" : cover < 1 ? " ~" : " #");
				if (cover == 0) opened.Append($" {column},{row} {Shows(e)};");
			}
			s.AppendLine();
		}
		s.AppendLine("    " + string.Concat(Enumerable.Range(0, columns).Select(c => " " + c)));
		s.AppendLine("opened:" + opened);
		foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.text != ""))
			s.AppendLine($"{PathOf(text.transform)}: {text.text.Replace("\n", " ")}");
		var field = GameObject.Find("fieldCreator").transform;
		// Order 4 or more outside the field, which leaves out each cell's sqCover at 5, then
		// enabled canvases above order 0.
		s.AppendLine("in front:" + string.Concat(UnityEngine.Object.FindObjectsOfType<SpriteRenderer>()
			.Where(r => r.sortingOrder >= 4 && !Inside(r.transform, field)).Select(r => $" {r.name}({r.sortingOrder})"))
			+ string.Concat(UnityEngine.Object.FindObjectsOfType<Canvas>().Where(c => c.enabled && c.sortingOrder > 0)
			.Select(c => $" {c.name}({c.sortingOrder})")));
		s.AppendLine("stars:" + string.Concat(stars.Select(n => GameObject.Find("allImgHold/" + n)).Concat(main.whiteSS)
			.Where(g => g.transform.position.x > -30).Select(g => " " + g.name)));
		s.AppendLine("next: " + (GameObject.Find("ButtonNext").activeSelf ? "shows" : "hidden")
			+ "; banner: " + (BannerView.last != null && BannerView.last.showing ? "shows" : "hidden"));
		// The left volume, with up to three decimals.
		s.AppendLine("sounds:" + string.Concat(AndroidNativeAudio.played.Skip(soundsShown)
			.Select(p => $" {Path.GetFileNameWithoutExtension(p.file)} {p.volume.ToString("0.###", CultureInfo.InvariantCulture)}")));
		soundsShown = AndroidNativeAudio.played.Count;
		return s.ToString();
	}

	/// <summary>What an uncovered cell shows: its hint or ball image, else its raised bonus, else nothing.</summary>
	static string Shows(Element e) {
		// Copies are named with (Clone), so such a child is an image put on the cell.
		var image = e.transform.Cast<Transform>().FirstOrDefault(t => t.name.EndsWith("(Clone)"));
		if (image != null) return image.name.Replace("(Clone)", "");
		var bonus = e.general.FirstOrDefault(g => g.GetComponent<SpriteRenderer>().sortingOrder == 2);
		return bonus != null ? bonus.name : "empty";
	}

	static string PathOf(Transform t) {
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}

	static bool Inside(Transform t, Transform ancestor) {
		// t itself counts; a null parent ends the search with false.
		return t != null && (t == ancestor || Inside(t.parent, ancestor));
	}

	static bool Near(Vector3 a, Vector3 b) {
		// z is ignored, so markers at z = -10 match the camera at any depth.
		return Mathf.Abs(a.x - b.x) < 0.01f && Mathf.Abs(a.y - b.y) < 0.01f;
	}
}
