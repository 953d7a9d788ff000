/*
 * Checks a first start with no save: the start window opens, the level text is in the culture's
 * language, a 6 by 7 field is dealt with 2 balls, the banner loads and 14 sounds load.
 */
using System.Linq;
using GoogleMobileAds.Api;
using Xunit;

public class StartTests {
	[Theory]
	[InlineData("en-US", "Level 1 / 25")]
	[InlineData("ru-RU", "Уровень 1 / 25")]
	public void NewUserGetsTheStartWindowAndLevelOne(string culture, string levelText) {
		var game = Play.New(culture: culture);
		Assert.True(main.levStartWin);
		Assert.Equal(levelText, main.textLev.text);
		var cells = game.Cells();
		Assert.Equal(6 * 7, cells.Length);
		// Cell coordinates count from 0, so x runs to 5 and y to 6.
		Assert.Equal(5, cells.Max(c => c.myXY.x));
		Assert.Equal(6, cells.Max(c => c.myXY.y));
		Assert.Equal(2, creator.balls.Count);
		Assert.True(BannerView.last.loaded);
		Assert.Equal(14, AndroidNativeAudio.loaded.Count);
	}
}
