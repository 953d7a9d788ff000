using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using State = Element.myState;

public class FieldTests {
	/// <summary>The source image in allImgHold of what an opened cell shows.</summary>
	static GameObject ImageOf(Element cell) {
		// The clone's name without (Clone) is the name of its source under allImgHold, which this
		// looks up by path.
		var clone = cell.transform.Cast<Transform>().First(t => t.name.EndsWith("(Clone)"));
		return GameObject.Find("allImgHold/" + clone.name.Replace("(Clone)", ""));
	}

	static void AssertInHelpSquare(GameObject image) {
		// Checks the source image in allImgHold, not the clone on the cell: it must stand on
		// posHlpSqu at order 4.
		Assert.Equal(GameObject.Find("posHlpSqu").transform.position, image.transform.position);
		Assert.Equal(4, image.GetComponent<SpriteRenderer>().sortingOrder);
	}

	[Fact]
	public void TappingACoveredCellOpensItSpendsATryAndShowsItsHint() {
		var game = Play.Saved(0);
		var cell = game.Find(e => e.State() == State.Col);
		game.Tap(cell);
		Assert.False(cell.Covered());
		// One try spent: 14 becomes 13.
		Assert.Equal("13", main.tryText.text);
		Assert.Equal("ball in this column", main.textHlpDn.text);
		AssertInHelpSquare(ImageOf(cell));
		Assert.EndsWith("hint.mp3", AndroidNativeAudio.played.Last().file);

		int sounds = AndroidNativeAudio.played.Count;
		// A second tap on the opened cell and a touch elsewhere must spend no try and play no
		// sound. With the camera at the origin, pixel (540, 1700) is world (0, about 3.85), since
		// (1700 / 1920 * 2 - 1) * 5 = 3.85.
		game.Tap(cell);
		game.Do("touch 540 1700");
		Assert.Equal(13, main.cnTry);
		Assert.Equal(sounds, AndroidNativeAudio.played.Count);
		Assert.Single(game.Cells(), e => !e.Covered());
	}

	[Fact]
	public void ABallGivesCoinsAndItsStarWithoutSpendingATry() {
		var game = Play.Saved(0);
		var ball = Play.Balls()[0];
		game.Tap(ball);
		Assert.Equal("14", main.tryText.text);
		Assert.Equal("10", main.textCoin.text);
		// The colour's number picks from red, green, blue, pink, an order other than Game's stars
		// list; the star must stand on the second point4G marker.
		string star = new[] { "redSS", "greenSS", "blueSS", "pinkSS" }[(int)ball.getColor()];
		Assert.Equal(game.main.point4G[1].transform.position, GameObject.Find("allImgHold/" + star).transform.position);
	}

	static bool InLine(Element hint, Element ball) {
		// dx and dy run from the hint to the ball, with y growing upward, so Up needs dy > 0.
		int dx = ball.myXY.x - hint.myXY.x, dy = ball.myXY.y - hint.myXY.y;
		switch (hint.State()) {
			case State.Point: return dx == 0 || dy == 0;
			case State.Col: return dx == 0;
			case State.Str: return dy == 0;
			case State.Up: return dx == 0 && dy > 0;
			case State.Down: return dx == 0 && dy < 0;
			case State.Left: return dy == 0 && dx < 0;
			case State.Right: return dy == 0 && dx > 0;
			case State.UpL: return dx < 0 && dy == -dx;
			case State.UpR: return dx > 0 && dy == dx;
			case State.DownR: return dx > 0 && dy == -dx;
			case State.DownL: return dx < 0 && dy == dx;
			case State.Dig1: return dx == dy;
			case State.Dig2: return dx == -dy;
			default:
				// Number hints: N1 gives distance 1, N3 gives 3, exactly that far along the row or
				// the column; a hint at (2, 2) as N3 accepts (2, 5) or (5, 2) but not (3, 4).
				int distance = hint.State() - State.N1 + 1;
				return (dx == 0 && Math.Abs(dy) == distance) || (dy == 0 && Math.Abs(dx) == distance);
		}
	}

	[Fact]
	public void EachHintLiesInLineWithItsBall() {
		var game = Play.Saved(4);
		for (int deal = 0; deal < 20; deal++) {
			foreach (var hint in game.Cells().Where(e => e.IsHint()))
				Assert.Contains(Play.Balls(), ball => (hint.getColor() == Element.myColor.White || ball.getColor() == hint.getColor()) && InLine(hint, ball));
			// Twenty deals in a row, each checked in full.
			game.creator.updateBonuses();
		}
	}

	/// <summary>The engine stand-in's random numbers, given in turn.</summary>
	class Given : System.Random {
		readonly Queue<int> numbers;
		public Given(IEnumerable<int> numbers) { this.numbers = new Queue<int>(numbers); }
		/// <summary>
		/// Ignores min and max and gives the queued numbers in order; Dequeue throws once the queue
		/// is empty.
		/// </summary>
		public override int Next(int min, int max) { return numbers.Dequeue(); }
	}

	[Fact]
	public void AHintsSearchPlacesNothingWhenEveryTryIsTakenAndKeepsAFreeCellFoundOnTheLastTry() {
		var game = Play.Saved(0);
		// The array is shared with creator, so marking every column of row 0 as taken changes what
		// resolvePosition sees.
		var taken = (bool[,])typeof(creator).GetField("activities", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(game.creator);
		for (int x = 0; x < main.N; x++) taken[x, 0] = true;
		// Swaps in a fresh Given for each call, then runs creator's private search for a row hint
		// from (0, 0).
		Func<IEnumerable<int>, Point> rowHint = tries => {
			typeof(UnityEngine.Random).GetField("random", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, new Given(tries));
			return (Point)typeof(creator).GetMethod("resolvePosition", BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(game.creator, new object[] { new Point(0, 0), State.Str });
		};
		var tries = Enumerable.Repeat(1, main.N);
		// Both calls get the same numbers, N ones and then a 2; only freeing (2, 0) turns the
		// answer from (-1, -1) into (2, 0).
		var none = rowHint(tries.Append(2));
		Assert.Equal((-1, -1), (none.x, none.y));
		taken[2, 0] = false;
		var found = rowHint(tries.Append(2));
		Assert.Equal((2, 0), (found.x, found.y));
	}

	[Fact]
	public void AWhiteHintShowsTheWhiteImageAndColourUnknown() {
		var game = Play.Saved(4, lang: main.GameLang.RU);
		var cell = game.Find(e => e.IsHint() && e.getColor() == Element.myColor.White);
		game.Tap(cell);
		Assert.Equal("цвет шара неизвестен", main.textHlpDn.text);
		Assert.StartsWith("white_", ImageOf(cell).name);
		AssertInHelpSquare(ImageOf(cell));
	}

	[Theory]
	[InlineData(0, State.Plus, 1, 0)]
	[InlineData(6, State.Minus, -2, 0)]
	[InlineData(5, State.coin, 0, 10)]
	public void ABonusChangesTriesAndCoins(int level, State bonus, int tries, int coins) {
		var game = Play.Saved(level);
		game.Tap(game.Find(e => e.State() == bonus));
		Assert.Equal(main.TRY + tries, main.cnTry);
		Assert.Equal(coins, main.coin);
	}

	[Fact]
	public void X2DoublesTheCoins() {
		var game = Play.Saved(5);
		var x2 = game.Find(e => e.State() == State.x2);
		// The ball gives 10 coins and no try is spent; the x2 tap spends one try and doubles the
		// coins to 20.
		game.Tap(Play.Balls()[0]);
		game.Tap(x2);
		Assert.Equal(20, main.coin);
		Assert.Equal(main.TRY - 1, main.cnTry);
	}

	[Fact]
	public void ASmileOpensItsColumnOrRowWithoutSpendingTries() {
		var game = Play.Saved(13);
		Func<Element, bool> triesBonus = e => e.State() == State.Plus || e.State() == State.Minus;
		// A smile with no Plus or Minus in its row or column, so only its own tap changes the
		// tries.
		var smile = game.Find(s => s.State() == State.smile
			&& !game.Cells().Any(e => (e.myXY.x == s.myXY.x || e.myXY.y == s.myXY.y) && triesBonus(e)));
		game.Tap(smile);
		Assert.Equal(main.TRY - 1, main.cnTry);
		Assert.True(main.coin >= 10);
		var cells = game.Cells();
		Assert.True(cells.Where(e => e.myXY.x == smile.myXY.x).All(e => !e.Covered())
			|| cells.Where(e => e.myXY.y == smile.myXY.y).All(e => !e.Covered()));
	}

	[Theory]
	[InlineData(State.figStl, true, false)]
	[InlineData(State.figStr, false, true)]
	[InlineData(State.figCross, true, true)]
	public void AFigureOpensTheNextCellsNeighboursNotItsOwn(State figure, bool upDown, bool leftRight) {
		var game = Play.Saved(2);
		var fig = game.Find(e => e.State() == figure);
		Func<Element, int, int, bool> coveredAt = (c, dx, dy) => game.Cell(c.myXY.x + dx, c.myXY.y + dy).Covered();
		game.Tap(fig);
		// Only the neighbours inside the N x M field are checked; a figure opens nothing around
		// itself.
		Assert.All(new[] { (0, 1), (0, -1), (1, 0), (-1, 0) }.Where(d => fig.myXY.x + d.Item1 >= 0 && fig.myXY.x + d.Item1 < main.N
			&& fig.myXY.y + d.Item2 >= 0 && fig.myXY.y + d.Item2 < main.M), d => Assert.True(coveredAt(fig, d.Item1, d.Item2)));

		// An inner cell, not next to the figure, so all four of its neighbours exist and were
		// covered before the tap.
		var next = game.Cells().First(e => (e.State() == State.None || e.IsHint()) && e.myXY.x > 0 && e.myXY.x < main.N - 1
			&& e.myXY.y > 0 && e.myXY.y < main.M - 1 && Math.Abs(e.myXY.x - fig.myXY.x) + Math.Abs(e.myXY.y - fig.myXY.y) > 1);
		game.Tap(next);
		// figStl opens the cells above and below, figStr the cells left and right, figCross all
		// four.
		Assert.Equal(upDown, !coveredAt(next, 0, 1) && !coveredAt(next, 0, -1));
		Assert.Equal(leftRight, !coveredAt(next, 1, 0) && !coveredAt(next, -1, 0));
	}

	[Fact]
	public void WinningAFieldFlashesThenShowsAndSavesTheScore() {
		var game = Play.Saved(0, score: 139);
		var balls = Play.Balls();
		game.Tap(balls[0]);
		// The cell tapped 0.5 s after the last ball, before the flashes end, stays covered.
		game.Tap(balls[1], 0.5f);
		var other = game.Cells().First(e => e.Covered());
		game.Tap(other, 0.5f);
		Assert.True(other.Covered());
		game.Do("wait 1");
		Assert.Equal(main.sttBtnNext.Win, main.sBtnNext);
		Assert.Equal("20", main.textCoins2.text);
		// 139 + 160 = 299; clearing sumCoin and reading the file back shows that 299 was saved.
		Assert.Equal("POINTS: 160", main.textOchki.text);
		Assert.Equal("SCORE: 299", main.textSchet.text);
		main.sumCoin = 0;
		main.readFileStt();
		Assert.Equal(299, main.sumCoin);

		game.Do("press onNextBtn");
		// Next resets to 14 tries, 0 coins and 0 balls, covers the balls again, stands whiteSS[2]
		// on point4G[2] and parks blueSS at -40.
		Assert.Equal((14, 0, 0), (main.cnTry, main.coin, main.cnBall));
		Assert.All(balls, b => Assert.True(b.Covered()));
		Assert.Equal(game.main.point4G[2].transform.position, game.main.whiteSS[2].transform.position);
		Assert.Equal(-40, GameObject.Find("allImgHold/blueSS").transform.position.x);
	}

	[Fact]
	public void TheLastBallWinsOnTheLastTry() {
		var game = Play.Saved(2);
		var fig = game.Find(f => f.State() == State.figStl && Play.Balls().Any(b => Next(game, b, f) != null));
		var last = Play.Balls().First(b => Next(game, b, fig) != null);
		foreach (var ball in Play.Balls().Where(b => b != last)) game.Tap(ball);
		// Balls spend no try, so with 2 left the figure spends one and the plain cell the last;
		// the figure's opening of that cell's upper and lower neighbours uncovers the last ball.
		main.cnTry = 2;
		game.Tap(fig);
		game.Tap(Next(game, last, fig));
		Assert.Equal(0, main.cnTry);
		Assert.Equal(main.sttBtnNext.Win, main.sBtnNext);
	}

	/// <summary>A plain cell above or below the ball, away from the figure and from a Plus, whose opening opens the ball.</summary>
	static Element Next(Game game, Element ball, Element fig) {
		Func<Element, Element, bool> above = (a, b) => a.myXY.x == b.myXY.x && Math.Abs(a.myXY.y - b.myXY.y) == 1;
		// A Plus above or below the chosen cell would also be opened and give a try back, so such
		// cells are left out.
		return game.Cells().FirstOrDefault(e => above(e, ball) && e.State() == State.None
			&& Math.Abs(e.myXY.x - fig.myXY.x) + Math.Abs(e.myXY.y - fig.myXY.y) > 1
			&& !game.Cells().Any(p => above(p, e) && p.State() == State.Plus));
	}

	[Fact]
	public void LosingAFieldShowsTheBallsAndTakesThePenaltyNeverBelowZero() {
		var game = Play.Saved(12, score: 5);
		// Level 12 has 5 tries, so five plain cells use them all; the balls are then shown.
		foreach (var cell in game.Cells().Where(e => e.State() == State.None).Take(5).ToArray()) game.Tap(cell);
		Assert.False(Play.Balls()[0].Covered());
		Assert.Equal(main.sttBtnNext.Lose, main.sBtnNext);
		Assert.Equal("POINTS: -10", main.textOchkiLose.text);
		// 5 - 10 would be -5; the score stops at 0.
		Assert.Equal("SCORE: 0", main.textSchetLose.text);
		game.Do("press onNextBtn");
		Assert.Equal(5, main.cnTry);
		Assert.True(Play.Balls()[0].Covered());
	}

	[Fact]
	public void TheTriesTextNeverGoesBelowZero() {
		var game = Play.Saved(6);
		var minus = game.Find(e => e.State() == State.Minus);
		// The net -2 of Minus would take 1 to -1; the text shows 0.
		main.cnTry = 1;
		game.Tap(minus);
		Assert.Equal("0", main.tryText.text);
	}

	[Fact]
	public void LightModeMakesCoveredCellsSeeThrough() {
		var game = Play.Saved(0);
		var opened = game.Cells()[0];
		game.Tap(opened);
		game.Do("press onLight");
		// Covered cells drop to alpha 145/255 (Show's ~), while the opened cell stays at 0; a
		// second press gives 1 again.
		Assert.All(game.Cells().Where(e => e != opened), e => Assert.Equal(145 / 255f, e.CoverAlpha()));
		Assert.False(opened.Covered());
		game.Do("press onLight");
		Assert.All(game.Cells().Where(e => e != opened), e => Assert.Equal(1f, e.CoverAlpha()));
		game.Do("press onLight");
		// Light mode is switched on again before Restart and still holds for every cell after it,
		// the earlier opened one included.
		game.Do("press Restart");
		Assert.All(game.Cells(), e => Assert.Equal(145 / 255f, e.CoverAlpha()));
	}

	[Fact]
	public void OpenAllUncoversEveryCellWithoutSpendingTries() {
		var game = Play.Saved(0);
		game.Do("press onButton");
		Assert.All(game.Cells(), e => Assert.False(e.Covered()));
		// All cells open and the 14 tries are untouched.
		Assert.Equal(14, main.cnTry);
	}

	[Theory]
	[InlineData(0, 1, 7, "Ольга Смирнова - лучший тестер проекта!")]
	[InlineData(1, 2, 10, "Ivan Examplov is Superhero!")]
	public void TappingTheTestersCellShowsTheirMessage(int level, int fromCorner, int taps, string message) {
		var game = Play.Saved(level);
		// The cell at column N - fromCorner, row M - fromCorner, tapped taps times; with
		// fromCorner 1 it is the cell with the largest column and row.
		for (int i = 0; i < taps; i++) game.Do($"tap {main.N - fromCorner} {main.M - fromCorner}");
		Assert.Equal(message, main.textDeb.text);
		// 2.5 s later the message is gone.
		game.Do("wait 2.5");
		Assert.Equal("", main.textDeb.text);
	}
}
