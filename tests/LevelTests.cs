/*
 * Tests how finishing, choosing and unlocking levels moves the game and its save file. Each test
 * starts from a save written by Play.Saved and taps every ball with FindAllBalls to finish a
 * level. It then drives the game's buttons with "press" commands. It checks the static fields of
 * main and creator, the scene's texts, and the save as read back through Saved.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests {
	/// <summary>
	/// Play.Balls copies creator.balls into an array before the loop, so balls the game removes or
	/// adds while being tapped do not disturb it; each tap waits two seconds by default.
	/// </summary>
	static void FindAllBalls(Game game) {
		foreach (var ball in Play.Balls()) game.Tap(ball);
	}

	/// <summary>The save file read back by the game's own readFileStt.</summary>
	static (int level, int score, bool levels) Saved() {
		// readFileStt loads into main's static fields, so after this call curLev, sumCoin and
		// fastGame hold the file's values, not the running game's.
		main.readFileStt();
		return (main.curLev, main.sumCoin, main.fastGame);
	}

	[Fact]
	public void FinishingALevelSavesTheNextAndShowsItsStartThenItsField() {
		// A save at index 2 with score 520; finishing it stores index 3 with the score back at 0
		// and levels mode still off.
		var game = Play.Saved(2, score: 520);
		FindAllBalls(game);
		Assert.Equal(main.sttBtnNext.FinLev, main.sBtnNext);
		Assert.Equal(5, GameObject.Find("urProTitle").GetComponent<SpriteRenderer>().sortingOrder);
		Assert.Equal((3, 0, false), Saved());
		game.Do("press onNextBtn");
		// Index 3 shows as "Level 4", since the level text counts from one.
		Assert.Equal(("Goal: 800", "Level 4", "Field is growing"), (main.TextEE.text, main.TextUr.text, main.TextUs.text));
		game.Do("press onNextBtn");
		// Level index 3 deals a 7 by 7 field of 49 cells with 3 balls and 18 tries.
		Assert.Equal(7 * 7, game.Cells().Length);
		Assert.Equal((3, 18, "18"), (creator.balls.Count, main.cnTry, main.tryText.text));
		Assert.Equal("Level 4 / 25", main.textLev.text);
	}

	[Fact]
	public void TheGameResumesFromItsSaveFileFieldByField() {
		// Every field the save holds comes back, and neither the tournament start nor the intro
		// help is shown.
		Play.Saved(2, score: 120, levels: true, volume: 0, lang: main.GameLang.RU);
		Assert.Equal((120, 2, 0f, main.GameLang.RU, true), (main.sumCoin, main.curLev, main.volume, main.Lang, main.fastGame));
		Assert.Equal("Уровень 3 / 25", main.textLev.text);
		Assert.Equal("120 / 700", main.textCoins.text);
		Assert.False(main.startTurnir);
		Assert.False(main.beginHelp);
	}

	[Fact]
	public void ClearAllDeletesTheSaveAndResetsTheProgress() {
		var game = Play.Saved(2, score: 120);
		// clearAll deletes fnbstt.dat and puts the progress back at level 0, score 0, with a
		// tournament pending.
		game.Do("press clearAll");
		Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "fnbstt.dat")));
		Assert.Equal((0, 0, true), (main.curLev, main.sumCoin, main.startTurnir));
	}

	[Fact]
	public void FinishingTheLastLevelOpensTheTrophyAndTheLevelsMode() {
		// Index 24 is the last level, "Level 25 / 25"; finishing it stores level 0 and score 0
		// with levels mode on.
		var game = Play.Saved(24, score: 2490);
		FindAllBalls(game);
		Assert.Equal(main.sttBtnNext.FinLev, main.sBtnNext);
		game.Do("press onNextBtn");
		Assert.True(main.kuboktWin);
		Assert.Equal("You've opened the \"Levels\" mode", GameObject.Find("TextKubok").GetComponent<Text>().text);
		Assert.Equal((0, 0, true), Saved());

		// Hiding the trophy goes to the level selection; toLev5 sets curLev to 4, and the next
		// press starts it with levPar[4, 0] tries.
		game.Do("press hideKuboktWin");
		Assert.True(Play.CameraOn("toChooseLev"));
		game.Do("press toLev5");
		Assert.Equal(("Goal: 1000", "Level 5"), (main.TextEE.text, main.TextUr.text));
		Assert.Equal((4, 7 * 7), (main.curLev, game.Cells().Length));
		game.Do("press onNextBtn");
		Assert.Equal(main.levPar[4, 0], main.cnTry);
	}

	[Fact]
	public void ALevelFinishedInLevelsModeGoesBackToTheSelectionWithItsTitleAtTheTop() {
		// Levels mode at 1920 by 1080, waiting four seconds before tapping.
		var game = Play.Saved(0, score: 290, levels: true, width: 1920, height: 1080);
		game.Do("wait 4");
		FindAllBalls(game);
		game.Do("press onNextBtn");
		Assert.True(Play.CameraOn("toChooseLev"));
		// upTclPos sits on the screen's top edge, taken from the camera's mapping of screen row
		// 1080.
		Assert.Equal(Camera.main.ScreenToWorldPoint(new Vector3(0, 1080, 0)).y, GameObject.Find("upTclPos").transform.position.y);
		// toLevN takes a number counting from one: 25 sets index 24.
		game.Do("press toLevN 25");
		Assert.Equal(24, main.curLev);
	}

	[Fact]
	public void AGameSavedAfterTheLastLevelStartsAgainOnIt() {
		// A save past the last index still shows "Level 25 / 25" and replays with levPar[24, 0]
		// tries and 4 balls.
		var game = Play.Saved(25);
		Assert.Equal("Level 25 / 25", main.textLev.text);
		FindAllBalls(game);
		game.Do("press onNextBtn");
		Assert.Equal(main.levPar[24, 0], main.cnTry);
		Assert.Equal(4, creator.balls.Count);
		Assert.False(main.btnNextActive);
	}

	[Fact]
	public void TheUnlockCodeOpensTheTrophy() {
		var game = Play.Saved(0);
		// Outside levels mode this press does not open the selection, so TCLWin stays false.
		game.Do("press toChooseLevel");
		Assert.False(winScnManager.TCLWin);
		// Six sound presses and then nine selection presses open the trophy and save levels mode
		// on.
		for (int i = 0; i < 6; i++) game.Do("press onBtnSnd");
		for (int i = 0; i < 9; i++) game.Do("press toChooseLevel");
		Assert.True(main.kuboktWin);
		Assert.True(Saved().levels);
	}

	[Fact]
	public void TheHelpButtonStartsTheUnlockCountAgain() {
		var game = Play.Saved(0);
		for (int i = 0; i < 6; i++) game.Do("press onBtnSnd");
		// A help press between the two runs of presses resets the count, so the nine presses
		// unlock nothing.
		game.Do("press onBtnHelp");
		for (int i = 0; i < 9; i++) game.Do("press toChooseLevel");
		Assert.False(main.kuboktWin);
		Assert.False(main.fastGame);
	}
}
