/*
 * Tests how objects are placed and scaled against the screen's edges at several screen sizes.
 * Screen points are turned into world points through the camera with World. Arranged adds an
 * arrangUni object at (1, 2) so that a move is easy to see. The tests check that each object
 * reaches its edge, that an arrangement waits for the one it depends on, and that the field fits
 * between its markers and takes touches on the right cell.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Location = arrangUni.Location;

public class ScreenTests {
	static Vector3 World(float x, float y) {
		return Camera.main.ScreenToWorldPoint(new Vector3(x, y, 0));
	}

	/// <summary>
	/// The object starts at (1, 2); an arrangement that has not run leaves it there.
	/// </summary>
	static arrangUni Arranged(Location location, GameObject afterArranged = null, GameObject afterScaled = null, GameObject follows = null) {
		var go = new GameObject(location.ToString());
		go.transform.position = new Vector3(1, 2);
		var a = go.AddComponent<arrangUni>();
		(a.pos, a.mustBeforeAU, a.mustBeforeSU, a.position) = (location, afterArranged, afterScaled, follows);
		return a;
	}

	[Fact]
	public void TheLanguageButtonShowsOnceItsCornerIsArranged() {
		// A tall 1080 by 2400 screen puts lnpos0 in the right upper corner at z 1.
		Play.New(width: 1080, height: 2400);
		var corner = GameObject.Find("lnpos0");
		Assert.True(corner.GetComponent<arrangUni>().Done);
		Assert.Equal(new Vector3(World(1080, 0).x, World(0, 2400).y, 1), corner.transform.position);
		var button = GameObject.Find("CanvasStartE/ButLang");
		// ButLang is shown once that corner is done, at langPos's place.
		Assert.True(button.activeSelf);
		Assert.Equal(GameObject.Find("langPos").transform.position, button.transform.position);
	}

	[Theory]
	[InlineData(1080, 2400)]
	[InlineData(1920, 1080)]
	public void EachLocationPutsItsObjectOnThatEdgeOfTheScreen(int width, int height) {
		var game = Play.New(width: width, height: height);
		// One object for each location but None, in the enum's order, which expected below
		// follows.
		var arranged = Enum.GetValues<Location>().Where(l => l != Location.None).Select(l => Arranged(l)).ToArray();
		// A short wait lets the new objects arrange.
		game.Do("wait 0.1");
		float left = World(0, 0).x, right = World(width, 0).x, top = World(0, height).y, bottom = World(0, 0).y;
		// The first four go to the corners. The fifth sets x to 0 and keeps y at 2. The sixth sets
		// y to 0 and keeps x at 1. The last two move to the top and bottom edges and keep x at 1.
		var expected = new[] { (left, top), (right, top), (left, bottom), (right, bottom), (0, 2), (1, 0), (1, top), (1, bottom) };
		for (int i = 0; i < arranged.Length; i++) {
			Assert.True(arranged[i].Done);
			Assert.Equal(new Vector3(expected[i].Item1, expected[i].Item2, 1), arranged[i].transform.position);
		}
	}

	[Fact]
	public void AnArrangementWaitsForTheOneBeforeItAndOneWithAPositionFollowsIt() {
		// afterHelp waits for toHelpEn's scaling, afterThat waits for afterHelp's arrangement, and
		// follower takes target's place.
		var game = Play.Saved(0, width: 1080, height: 2400);
		var afterHelp = Arranged(Location.LeftDown, afterScaled: GameObject.Find("toHelpEn"));
		var afterThat = Arranged(Location.RightDown, afterArranged: afterHelp.gameObject);
		var target = new GameObject("target");
		var follower = Arranged(Location.None, follows: target);
		// target moves after follower was made, so follower must read its place later, during the
		// wait.
		target.transform.position = new Vector3(3, 4);
		game.Do("wait 1");
		// Until the help page has scaled, neither waiting object moves.
		Assert.Equal(new Vector3(1, 2), afterHelp.transform.position);
		Assert.Equal(new Vector3(1, 2), afterThat.transform.position);
		Assert.Equal(new Vector3(3, 4), follower.transform.position);
		Assert.True(follower.Done);

		// Opening the help scales its page, which sets off both arrangements in turn.
		game.Do("press onBtnHelp");
		Assert.Equal(new Vector3(World(0, 0).x, World(0, 0).y, 1), afterHelp.transform.position);
		Assert.Equal(new Vector3(World(1080, 0).x, World(0, 0).y, 1), afterThat.transform.position);
	}

	[Fact]
	public void TheHelpPageScalesUntilItsLeftMarkerMeetsTheScreensLeftEdge() {
		var game = Play.Saved(0, width: 1080, height: 2400);
		game.Do("press onBtnHelp");
		var help = GameObject.Find("toHelpEn");
		Assert.True(help.GetComponent<scaleUni>().completed);
		// After scaling, leftPos lies within 0.005 right of the screen's left edge.
		float gap = help.transform.Find("leftPos").position.x - World(0, 0).x;
		Assert.InRange(gap, 0, 0.005f);
	}

	[Fact]
	public void TheTournamentStartScalesUntilItsLowMarkerMeetsTheScreensBottom() {
		var game = Play.New(width: 720, height: 1280);
		game.Do("press onNewGame");
		var start = GameObject.Find("toStartT");
		Assert.True(start.GetComponent<scalerVerticUni>().completed);
		// At 720 by 1280, downPos lies within 0.007 above the screen's bottom.
		float gap = start.transform.Find("downPos").position.y - World(0, 0).y;
		Assert.InRange(gap, 0, 0.007f);
	}

	[Theory]
	[InlineData(3, 1080, 2400)]
	[InlineData(22, 1200, 1600)]
	[InlineData(0, 1920, 1080)]
	public void TheFieldFitsTheScreenAndATouchReachesTheCellUnderIt(int level, int width, int height) {
		var game = Play.Saved(0, width: width, height: height);
		// Six seconds let the field finish moving into place.
		game.Do($"press toLevN {level}", 6);
		var field = GameObject.Find("WorkFieldPos").transform;
		var last = game.Cell(main.N - 1, main.M - 1);
		Assert.True(moveField.completed);
		// The last cell's upper-left corner lies between y -5 and the marker dnPosOfUp.
		Assert.InRange(last.getLeftUp().transform.position.y, -5, GameObject.Find("dnPosOfUp").transform.position.y);
		// The last cell's right x and the field's x add up to about 0.
		Assert.InRange(last.getRightDown().transform.position.x + field.position.x, -0.001f, 0.001f);
		Assert.InRange(last.getRightDown().transform.position.x, 0, World(width, 0).x + 0.003f);
		// A tap on (2, 3) uncovers that cell and no other.
		game.Do("tap 2 3");
		Assert.Equal(new[] { game.Cell(2, 3) }, game.Cells().Where(e => !e.Covered()));
	}
}
