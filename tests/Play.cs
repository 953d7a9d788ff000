// The tests' one helper: each test starts from a new scene that the example builds, a new save folder and the
// static fields of the game and of the engine's stand-in at their first values.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play {
	/// <summary>A new game; before runs after the reset and before the scene starts (to write a save or set the screen).</summary>
	public static Game New(Action before = null, string culture = "en-US", int width = 1080, int height = 1920) {
		foreach (var type in typeof(main).Assembly.GetTypes().Concat(typeof(GameObject).Assembly.GetTypes())) {
			if (type.IsGenericTypeDefinition || type.Name.StartsWith("<")) continue;
			foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsInitOnly && !f.IsLiteral))
				f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			if (type.TypeInitializer == null) continue;
			// Reflection does not run a type initializer twice: a dynamic method calls it again.
			var again = new DynamicMethod("", null, null, type.Module, true);
			var il = again.GetILGenerator();
			il.Emit(OpCodes.Call, type.TypeInitializer);
			il.Emit(OpCodes.Ret);
			again.Invoke(null, null);
		}
		CultureInfo.CurrentUICulture = new CultureInfo(culture);
		Screen.width = width;
		Screen.height = height;
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString());
		Directory.CreateDirectory(Application.persistentDataPath);
		before?.Invoke();
		return new Game(Application.persistentDataPath);
	}

	/// <summary>A saved game, written by the game's own saveFileStt, and the scene started from it with its start window closed.</summary>
	public static Game Saved(int level, int score = 0, bool levels = false, float volume = 1, main.GameLang lang = main.GameLang.EN, int width = 1080, int height = 1920) {
		var game = New(() => {
			main.sumCoin = score;
			main.fastGame = levels;
			main.volume = volume;
			main.Lang = lang;
			main.saveFileStt(level);
		}, width: width, height: height);
		game.Do("press hideStartWin");
		return game;
	}

	/// <summary>The state the game gave a cell, which it keeps private.</summary>
	public static Element.myState State(this Element e) {
		return (Element.myState)typeof(Element).GetField("stt", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(e);
	}

	/// <summary>A covered cell that fits, the field dealt again (creator.updateBonuses) until one does.</summary>
	public static Element Find(this Game game, Func<Element, bool> fits) {
		for (int deal = 0; deal < 200; deal++) {
			var cell = game.Cells().FirstOrDefault(e => !e.isOpend && fits(e));
			if (cell != null) return cell;
			game.creator.updateBonuses();
		}
		throw new InvalidOperationException("no such cell was dealt");
	}

	public static void Tap(this Game game, Element e, float seconds = 2f) {
		game.Do($"tap {e.myXY.x} {e.myXY.y}", seconds);
	}

	public static float CoverAlpha(this Element e) {
		return e.transform.Find("sqCover").GetComponent<SpriteRenderer>().color.a;
	}

	public static bool Covered(this Element e) {
		return e.CoverAlpha() > 0;
	}

	public static bool IsHint(this Element e) {
		return e.State() > Element.myState.Ball && e.State() < Element.myState.Plus;
	}

	/// <summary>A touch at a point of the world, as the camera shows it.</summary>
	public static void Touch(this Game game, float x, float y) {
		var p = Camera.main.WorldToScreenPoint(new Vector3(x, y) + Camera.main.transform.position);
		game.Do(FormattableString.Invariant($"touch {p.x} {p.y}"));
	}

	public static Element[] Balls() {
		return creator.balls.Select(b => b.GetComponent<Element>()).ToArray();
	}

	/// <summary>Whether the camera is on that marker's place.</summary>
	public static bool CameraOn(string marker) {
		return CameraAt(GameObject.Find(marker).transform.position);
	}

	public static bool CameraAt(Vector3 place) {
		var camera = Camera.main.transform.position;
		return Mathf.Abs(place.x - camera.x) < 0.01f && Mathf.Abs(place.y - camera.y) < 0.01f;
	}
}
