/*
 * Tests the start window, the new-game question, the intro help, the help pages, language and
 * sound switching, the back key and quitting. Each test builds a game with Play.New or Play.Saved.
 * It acts through game.Do commands or Touch at world points measured from the camera. It checks
 * scene objects found by name, sprite names, and what BannerView.last, AndroidNativeAudio.played
 * and Engine.quit recorded.
 */
using System.IO;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests {
	/// <summary>
	/// The six buttons on CanvasStartE that the start window shows and hides together.
	/// </summary>
	static readonly string[] startButtons = { "ButtonSnd", "ButtonRet", "ButtonHlp", "ButtonExit", "ButReset", "ButLevel" };

	/// <summary>
	/// The sprite's name on a scene object, found by name or by path.
	/// </summary>
	static string SpriteOn(string name) {
		return GameObject.Find(name).GetComponent<SpriteRenderer>().sprite.name;
	}

	/// <summary>
	/// The sprite name on a UI Image of a button under CanvasStartE.
	/// </summary>
	static string ImageOn(string button) {
		return GameObject.Find("CanvasStartE/" + button).GetComponent<Image>().sprite.name;
	}

	[Fact]
	public void TheStartWindowOpensFromThePlayAreaAndHidesTheBanner() {
		var game = Play.Saved(0);
		Assert.True(BannerView.last.showing);
		// Touch adds the camera's position, so this point is relative to what the camera shows;
		// here it opens the start window.
		game.Touch(-2.1f, 4.6f);
		Assert.True(main.levStartWin);
		Assert.All(startButtons, b => Assert.True(GameObject.Find("CanvasStartE/" + b).activeSelf));
		// The banner is hidden while the start window is open and shown again once it closes.
		Assert.False(BannerView.last.showing);
		game.Do("press hideStartWin");
		Assert.False(main.levStartWin);
		Assert.All(startButtons, b => Assert.False(GameObject.Find("CanvasStartE/" + b).activeSelf));
		Assert.True(BannerView.last.showing);
	}

	[Fact]
	public void TheStartWindowStaysWhileATournamentIsPending() {
		// No save means a tournament is pending, and hideStartWin does not close the window then.
		var game = Play.New();
		game.Do("press hideStartWin");
		Assert.True(main.levStartWin);
		Assert.False(BannerView.last.showing);
	}

	[Fact]
	public void ANewGameWithNoProgressGoesToTheTournamentStart() {
		var game = Play.New();
		// With no progress there is no question: the camera goes to the tournament start and
		// win.mp3 plays.
		game.Do("press onNewGame");
		Assert.True(Play.CameraOn("toStartTur"));
		Assert.True(GameObject.Find("toStartT").GetComponent<scalerVerticUni>().enabled);
		Assert.EndsWith("win.mp3", AndroidNativeAudio.played.Last().file);
		game.Do("press StartTour");
		Assert.False(main.levStartWin);
		// Starting the tournament sets level 0 on an N by M field of 6 by 7.
		Assert.Equal((0, 6, 7), (main.curLev, main.N, main.M));
	}

	[Fact]
	public void ANewGameWithProgressAsksFirst() {
		var game = Play.Saved(3, score: 50);
		game.Do("press onNewGame");
		// The question window is shown at y 0; hideAYS moves it to y -15 and keeps the level.
		Assert.Equal(0, GameObject.Find("toAYSwin").transform.position.y);
		Assert.Equal("START THE NEW TOURNAMENT?", GameObject.Find("TextAYS").GetComponent<Text>().text);
		Assert.Equal(("Yes", "No"), (GameObject.Find("ButAysY/Text").GetComponent<Text>().text, GameObject.Find("ButAysN/Text").GetComponent<Text>().text));
		game.Do("press hideAYS");
		Assert.Equal(-15, GameObject.Find("toAYSwin").transform.position.y);
		Assert.Equal(3, main.curLev);

		game.Do("press onNewGame");
		// restartTour deletes the save and resets the progress as clearAll does, then shows the
		// tournament start.
		game.Do("press restartTour");
		Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "fnbstt.dat")));
		Assert.Equal((0, 0, true), (main.curLev, main.sumCoin, main.startTurnir));
		Assert.True(Play.CameraOn("toStartTur"));
	}

	[Fact]
	public void TheIntroHelpTurnsItsPagesThenShowsTheLevelStart() {
		var game = Play.New();
		game.Do("press onNewGame");
		game.Do("press StartTour");
		// The intro pages come from row 1 of begHelpText, starting at column 0, and fff1 is placed
		// on cell (1, M - 2).
		Assert.Equal(main.begHelpText[1, 0], main.TextBegH.text);
		Assert.Equal(game.Cell(1, main.M - 2).transform.position, GameObject.Find("fff1").transform.position);
		// Four presses turn pages 1 to 4; the fifth leaves the help and shows the level start.
		for (int page = 1; page <= 4; page++) {
			game.Do("press onNextBtn");
			Assert.Equal(main.begHelpText[1, page], main.TextBegH.text);
		}
		game.Do("press onNextBtn");
		Assert.Equal(("Goal: 300", "Level 1", "Study, student!"), (main.TextEE.text, main.TextUr.text, main.TextUs.text));
		// strLev's sorting order is 4 while the level start shows and -2 once the next press
		// closes it.
		Assert.Equal(4, GameObject.Find("strLev").GetComponent<SpriteRenderer>().sortingOrder);
		game.Do("press onNextBtn");
		Assert.False(main.btnNextActive);
		Assert.Equal(-2, GameObject.Find("strLev").GetComponent<SpriteRenderer>().sortingOrder);
		game.Do("tap 0 0");
		// After the help, a tap on cell (0, 0) removes its cover.
		Assert.False(game.Cell(0, 0).Covered());
	}

	[Fact]
	public void TheHelpPagesCycleAndGoBackToTheField() {
		var game = Play.Saved(0);
		// This point opens the English help page.
		game.Touch(2.1f, 4.6f);
		Assert.True(Play.CameraOn("toHelpEn"));
		Assert.Equal(4, game.manager.indGreen1.GetComponent<SpriteRenderer>().sortingOrder);
		// Each touch turns a page, 1 to 2, 3, 4 and back to 1; the current page's green mark gets
		// order 4 and its grey mark -3.
		foreach (int page in new[] { 2, 3, 4, 1 }) {
			game.Touch(0, 0);
			Assert.Equal(page, winScnManager.helpWin);
			// The marks are fields named indGreen1 to indGreen4 and indGrey1 to indGrey4, read by
			// name through reflection.
			Assert.Equal(4, ((GameObject)typeof(winScnManager).GetField("indGreen" + page).GetValue(game.manager)).GetComponent<SpriteRenderer>().sortingOrder);
			Assert.Equal(-3, ((GameObject)typeof(winScnManager).GetField("indGrey" + page).GetValue(game.manager)).GetComponent<SpriteRenderer>().sortingOrder);
		}
		// Page 5 is out of the cycle and lights page 1's green mark again.
		game.Do("press sethelpPage 5");
		Assert.Equal(4, game.manager.indGreen1.GetComponent<SpriteRenderer>().sortingOrder);
		// toBasePos brings the camera back to the origin and ends the help state.
		game.Do("press toBasePos");
		Assert.True(Play.CameraAt(new Vector3(0, 0)));
		Assert.False(winScnManager.sttHelp);
	}

	[Fact]
	public void SwitchingTheLanguageChangesEveryTextAndPicture() {
		var game = Play.Saved(2);
		// The first switch turns English into Russian; the second turns it back.
		game.Do("press switchLang");
		Assert.Equal(main.GameLang.RU, main.Lang);
		Assert.Equal("Уровень 3 / 25", main.textLev.text);
		// Button pictures swap between names prefixed "rus" and "eng".
		Assert.Equal(("rusBRet_a", "rusBLev_p", "rus", "rusRes"), (ImageOn("ButtonRet"), ImageOn("ButLevel"), ImageOn("ButLang"), ImageOn("ButReset")));
		// The objects keep their names in both languages; only their sprites change, with an "en_"
		// prefix in English.
		Assert.Equal("urv dobro pridy viigr kubok", string.Join(" ", new[] { "ru_urovni", "ru_dobro", "ru_proydi", "ru_viigray", "ru_kubok" }.Select(SpriteOn)));
		Assert.Equal("loseR winR helpR levR finR", string.Join(" ", new[] { "proigr", "Pobeda", "pomosh", "upTclPos/levelsTCL", "urProTitle" }.Select(SpriteOn)));
		// creator.toHelp points at the help page of the current language.
		Assert.Equal("toHelpRu", creator.toHelp.name);

		game.Do("press switchLang");
		Assert.Equal("Level 3 / 25", main.textLev.text);
		Assert.Equal(("engBRet_a", "engBLev_p", "eng", "engRes"), (ImageOn("ButtonRet"), ImageOn("ButLevel"), ImageOn("ButLang"), ImageOn("ButReset")));
		Assert.Equal("en_urv en_dobro en_pridy en_viigr en_kubok", string.Join(" ", new[] { "ru_urovni", "ru_dobro", "ru_proydi", "ru_viigray", "ru_kubok" }.Select(SpriteOn)));
		Assert.Equal("loseE winE helpE levE finE", string.Join(" ", new[] { "proigr", "Pobeda", "pomosh", "upTclPos/levelsTCL", "urProTitle" }.Select(SpriteOn)));
		Assert.Equal("toHelpEn", creator.toHelp.name);
	}

	[Fact]
	public void TheSoundButtonSwitchesSoundOffAndOnAndSavesIt() {
		var game = Play.Saved(0);
		// A ball tap plays ball.mp3 at volume 0.245, checked to 3 decimal places.
		game.Tap(Play.Balls()[0]);
		Assert.EndsWith("ball.mp3", AndroidNativeAudio.played.Last().file);
		Assert.Equal(0.245f, AndroidNativeAudio.played.Last().volume, 3);

		// This point is the sound button; it sets volume 0 and swaps both pictures.
		game.Touch(-0.7f, 4.6f);
		Assert.Equal(0, main.volume);
		Assert.Equal(("s2", "s12"), (GameObject.Find("ButtonSnd").GetComponent<Image>().sprite.name, SpriteOn("btnSnd")));
		// With sound off, a tap adds nothing to the played list.
		int sounds = AndroidNativeAudio.played.Count;
		game.Tap(Play.Balls()[1]);
		Assert.Equal(sounds, AndroidNativeAudio.played.Count);
		// Setting volume to 1 before reading the save shows that the 0 comes from the file.
		main.volume = 1;
		main.readFileStt();
		Assert.Equal(0, main.volume);

		game.Do("press onBtnSnd");
		Assert.Equal(1, main.volume);
		Assert.Equal(("s1", "s11"), (GameObject.Find("ButtonSnd").GetComponent<Image>().sprite.name, SpriteOn("btnSnd")));
		Assert.EndsWith("empty.mp3", AndroidNativeAudio.played.Last().file);
		// Turning sound back on plays empty.mp3 at 0.51 × 0.62 = 0.3162, checked to 4 decimal
		// places.
		Assert.Equal(0.51f * 0.62f, AndroidNativeAudio.played.Last().volume, 4);
	}

	[Fact]
	public void TheBackKeyLeadsFromTheTournamentStartToQuitting() {
		var game = Play.New();
		// First back ends the pending tournament and starts the intro help; second puts the next
		// button at StrLev.
		game.Do("back");
		Assert.False(main.startTurnir);
		Assert.True(main.beginHelp);
		game.Do("back");
		Assert.Equal(main.sttBtnNext.StrLev, main.sBtnNext);
		game.Do("press onNextBtn");
		// After the level starts, back opens the start window, and back on that window quits.
		game.Do("back");
		Assert.True(main.levStartWin);
		game.Do("back");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void TheBackKeyLeavesTheHelpAndTheLevelSelection() {
		var game = Play.Saved(0, levels: true);
		// Back from the help puts the camera at the origin.
		game.Do("press onBtnHelp");
		game.Do("back");
		Assert.True(Play.CameraAt(new Vector3(0, 0)));
		game.Do("press toChooseLevel");
		Assert.True(Play.CameraOn("toChooseLev"));
		// Back from the level selection opens the start window with the camera at the origin.
		game.Do("back");
		Assert.True(main.levStartWin);
		Assert.True(Play.CameraAt(new Vector3(0, 0)));
	}

	[Fact]
	public void QuitSavesTheLevelAndEndsTheGame() {
		var game = Play.Saved(3, score: 50);
		// The save is deleted first, so the file read later can only come from Quit.
		File.Delete(Path.Combine(Application.persistentDataPath, "fnbstt.dat"));
		game.Do("press Quit");
		Assert.True(Engine.quit);
		// curLev is reset, so the 3 afterward must come from the file.
		main.curLev = 0;
		main.readFileStt();
		Assert.Equal((3, 50), (main.curLev, main.sumCoin));
	}
}
