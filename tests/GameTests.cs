/*
 * Runs the game headlessly through Program's typed commands and checks menu, board, save, rating
 * and ad behaviour against the scene and the captured console log. The Play helper starts a game
 * on a save folder and sends console output into a fresh writer. It finds scene objects by type,
 * sorting order and sprite name, so tests can tap and drag them by world position. Tests share
 * static state (the save folder, the log, the console and CGame.Instance), so parallel runs are
 * turned off and each test begins with Play.Start.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the scene that the start builds, with the start's typed commands.</summary>
static class Play
{
	/// <summary>
	/// Save folder of the latest start; Settings reads from it, and a restart on it shows what
	/// persists.
	/// </summary>
	public static string dir;

	/// <summary>
	/// Replaced at every start, so log asserts only see output since the latest Play.Start.
	/// </summary>
	public static StringWriter log;

	/// <summary>A start on a new save folder, or on folder again; the splash is over when it returns.</summary>
	public static CGame Start(string folder = null, int height = 1920)
	{
		// A null folder gives a fresh temporary directory, so progress from earlier tests never
		// carries over.
		dir = folder ?? Directory.CreateTempSubdirectory().FullName;
		log = new StringWriter();
		Console.SetOut(log);
		Program.Start(dir, 1080, height);
		Program.Command("wait 5");
		return CGame.Instance;
	}

	public static void Tap(GameObject o)
	{
		Vector3 p = o.transform.position;
		// Sends the object's world position unchanged, formatted with the invariant culture so a
		// decimal comma from the current culture cannot break the command.
		Program.Command(FormattableString.Invariant($"tap {p.x} {p.y}"));
	}

	public static GameObject MenuButton(int i) => CGame.Instance.pMainMenu.GetComponent<CMenu>().pButtons[i];

	public static GameObject HudButton(int i) => Hud().pButtons[i];

	public static CHud Hud() => Board().pHud.GetComponent<CHud>();

	public static CBoard Board() => CGame.Instance.pInGame.GetComponent<CInGame>().pBoard.GetComponent<CBoard>();

	public static CIcon[] Icons() => UnityEngine.Object.FindObjectsOfType<CIcon>();

	/// <summary>
	/// Shadows are told apart from tiles only by sorting order 5; every other CItem counts as a
	/// tile.
	/// </summary>
	public static CItem[] Shadows() => Items().Where(i => i.GetComponent<SpriteRenderer>().sortingOrder == 5).ToArray();

	public static CItem[] Tiles() => Items().Where(i => i.GetComponent<SpriteRenderer>().sortingOrder != 5).ToArray();

	/// <summary>
	/// A tile on the board shows a tile_big sprite while a tray tile shows tile_small, so this
	/// counts placed tiles.
	/// </summary>
	public static int Placed() => Tiles().Count(t => t.GetComponent<SpriteRenderer>().sprite.name.StartsWith("tile_big"));

	static CItem[] Items() => UnityEngine.Object.FindObjectsOfType<CItem>();

	/// <summary>Drags a tile onto its shadow; a held tile is drawn a tile's height above the finger.</summary>
	public static void DragHome(CItem tile)
	{
		Vector3 from = tile.GetPosition();
		// Matches the shadow by tile ID; First throws if no shadow shares it.
		Vector3 to = Shadows().First(s => s.GetTileID() == tile.GetTileID()).GetPosition();
		// With a tile 2 units tall whose shadow is at y 3, the drag ends at y 1, so the drawn tile
		// lands on the shadow.
		Program.Command(FormattableString.Invariant($"drag {from.x} {from.y} {to.x} {to.y - tile.GetSize().y}"));
	}

	/// <summary>Plays the actual level from the menu, dragging every tile still in the tray home.</summary>
	public static void Level()
	{
		// The menu is tapped only when it is showing, so Level also works on a level that is
		// already open, as after a hint.
		if (CGame.Instance.pMainMenu.activeSelf)
			Tap(MenuButton(0));
		// Only tray tiles are dragged; tiles already placed, such as by a hint, are left alone.
		foreach (CItem tile in Tiles().Where(t => t.GetComponent<SpriteRenderer>().sprite.name.StartsWith("tile_small")))
			DragHome(tile);
	}

	/// <summary>
	/// Joins each sprite name with its position in the order FindObjectsOfType returns them, so
	/// equal strings mean the same sprites at the same places.
	/// </summary>
	public static string Layout() => string.Join(" ", Items().Select(i => i.GetComponent<SpriteRenderer>().sprite.name + i.GetPosition()));

	public static byte[] Settings() => File.ReadAllBytes(Path.Combine(dir, "ta_mp3s.dat"));
}

public class StartTests
{
	[Fact]
	public void StartFadesToTheMenuPlaysMusicAndWritesTheSaveFiles()
	{
		CGame game = Play.Start();
		Assert.False(game.pFader.activeSelf);
		Assert.False(game.pSplash.activeSelf);
		Assert.NotNull(GameObject.FindGameObjectWithTag("MainMenu"));
		Assert.Equal(20, Play.Icons().Length);
		Assert.Contains("AudioSource.Play music", Play.log.ToString());
		Assert.Equal(10, Play.Settings().Length);
		Assert.Equal(204, new FileInfo(Path.Combine(Play.dir, "ta_mp3l.dat")).Length);
	}

	[Fact]
	public void ScreenAspectPicksTheCameraSize()
	{
		// Same width, taller screen, larger orthographic size.
		Assert.Equal(11.36f, Play.Start(null, 1920).cam.orthographicSize);
		Assert.Equal(14.1f, Play.Start(null, 2340).cam.orthographicSize);
	}

	[Fact]
	public void EscapeAtTheMainMenuQuits()
	{
		Play.Start();
		Program.Command("key escape");
		Assert.True(Application.isQuitCalled);
	}
}

public class BoardTests
{
	[Fact]
	public void LevelPlayedToTheEndSavesStarsAndOpensTheNext()
	{
		CGame game = Play.Start();
		Play.Level();
		Assert.Equal(3, game.GetStars(1));
		Assert.Equal(2, game.GetActualLevelID());
		Assert.True(game.pMainMenu.activeSelf);
		Assert.False(game.pInGame.activeSelf);
		Assert.Equal("icon_played", Play.Icons()[0].GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal("icon_open", Play.Icons()[1].GetComponent<SpriteRenderer>().sprite.name);
	}

	[Fact]
	public void DropOffEverySlotSendsTheTileBackToItsTrayPlace()
	{
		Play.Start();
		Play.Tap(Play.MenuButton(0));
		CItem tile = Play.Tiles()[0];
		Vector3 rest = tile.GetPosition();
		// The drop point is taken to lie off every slot, so the tile must return to its rest
		// position and nothing counts as placed.
		Program.Command(FormattableString.Invariant($"drag {rest.x} {rest.y} 0 -9"));
		Assert.Equal(rest, tile.GetPosition());
		Assert.Equal(0, Play.Placed());
	}

	[Fact]
	public void HintPlacesOneTileAndTheLevelEndsWithTwoStars()
	{
		CGame game = Play.Start();
		Play.Tap(Play.MenuButton(0));
		// HUD button 0 gives the hint; using it costs a star, so the finished level scores two
		// instead of three.
		Play.Tap(Play.HudButton(0));
		Assert.Equal(1, Play.Placed());
		Play.Level();
		Assert.Equal(2, game.GetStars(1));
	}

	[Fact]
	public void RestartLaysTheSameLevelOutAfreshWithThreeStars()
	{
		Play.Start();
		Play.Tap(Play.MenuButton(0));
		string layout = Play.Layout();
		Play.Tap(Play.HudButton(0));
		Play.Tap(Play.HudButton(1));
		Assert.Equal(0, Play.Placed());
		Assert.Equal(3, Play.Hud().GetStars());
		Assert.Equal(layout, Play.Layout());
	}

	[Fact]
	public void ExitAndEscapeLeaveTheLevelForResume()
	{
		CGame game = Play.Start();
		// Resume stays hidden until a level has been left.
		Assert.False(Play.MenuButton(1).activeSelf);
		Play.Tap(Play.MenuButton(0));
		Play.DragHome(Play.Tiles()[0]);
		Play.Tap(Play.HudButton(2));
		Assert.True(game.pMainMenu.activeSelf);
		Assert.False(game.pInGame.activeSelf);
		Play.Tap(Play.MenuButton(1));
		Assert.Equal(1, Play.Placed());
		// Escape inside a level leaves to the menu without quitting, unlike at the main menu, and
		// resume still keeps the one placed tile.
		Program.Command("key escape");
		Assert.False(game.pInGame.activeSelf);
		Assert.False(Application.isQuitCalled);
		Play.Tap(Play.MenuButton(1));
		Assert.Equal(1, Play.Placed());
	}
}

public class MenuTests
{
	[Fact]
	public void PagesTurnAndAnOpenIconPlaysItsLevel()
	{
		CGame game = Play.Start();
		Play.Tap(Play.MenuButton(4));
		Assert.Equal("level_21", Play.Icons()[0].pIcon.GetComponent<SpriteRenderer>().sprite.name);
		Play.Tap(Play.MenuButton(3));
		Play.Tap(Play.Icons()[0].gameObject);
		Assert.True(game.pInGame.activeSelf);
		Assert.Equal(3, Play.Tiles().Length);
	}

	[Fact]
	public void LockedIconDoesNothing()
	{
		CGame game = Play.Start();
		Play.Tap(Play.Icons()[1].gameObject);
		Assert.True(game.pMainMenu.activeSelf);
		Assert.Equal(1, game.GetActualLevelID());
	}

	[Fact]
	public void SoundButtonTurnsMusicOffAndOnAcrossStarts()
	{
		Play.Start();
		Play.Tap(Play.MenuButton(2));
		Assert.Contains("AudioSource.Pause music", Play.log.ToString());
		Assert.Equal("button_sound_off", Play.MenuButton(2).GetComponent<SpriteRenderer>().sprite.name);
		// A restart on the same folder reads the saved sound setting, and its fresh log shows
		// music was not started.
		CGame game = Play.Start(Play.dir);
		Assert.False(game.GetSoundActive());
		Assert.DoesNotContain("AudioSource.Play music", Play.log.ToString());
		Play.Tap(Play.MenuButton(2));
		Assert.Contains("AudioSource.Play music", Play.log.ToString());
		// The first settings byte is 1 once sound is turned back on.
		Assert.Equal(1, Play.Settings()[0]);
	}

	[Fact]
	public void SameLevelNumberGivesTheSameLayout()
	{
		Play.Start();
		Play.Tap(Play.MenuButton(0));
		string layout = Play.Layout();
		Play.Start();
		Play.Tap(Play.MenuButton(0));
		Assert.Equal(layout, Play.Layout());
	}
}

public class RateAndAdsTests
{
	[Fact]
	public void RateOpensTheStorePageAndTheDialogNeverReturns()
	{
		CGame game = Play.Start();
		// Three finished levels bring up the rate dialog.
		for (int i = 0; i < 3; i++)
			Play.Level();
		Assert.True(game.pRate.activeSelf);
		Play.Tap(game.pRate.GetComponent<CRate>().pButtons[0]);
		Assert.False(game.pRate.activeSelf);
		Assert.Equal(new[] { game.RateAndroidUrl }, Application.openedURLs);
		// After rating, a restart on the same folder and three more levels do not bring the dialog
		// back, so the choice is saved.
		game = Play.Start(Play.dir);
		for (int i = 0; i < 3; i++)
			Play.Level();
		Assert.False(game.pRate.activeSelf);
	}

	[Fact]
	public void LaterPutsTheDialogOffForThreeMoreLevels()
	{
		CGame game = Play.Start();
		for (int i = 0; i < 3; i++)
			Play.Level();
		// With the dialog up, tapping an icon leaves the main menu in place instead of starting a
		// level.
		Play.Tap(Play.Icons()[0].gameObject);
		Assert.True(game.pRate.activeSelf);
		Assert.True(game.pMainMenu.activeSelf);
		Play.Tap(game.pRate.GetComponent<CRate>().pButtons[1]);
		Assert.False(game.pRate.activeSelf);
		// Button 1 puts the dialog off: two levels pass without it, the third brings it back, and
		// no URL is opened.
		Play.Level();
		Play.Level();
		Assert.False(game.pRate.activeSelf);
		Play.Level();
		Assert.True(game.pRate.activeSelf);
		Assert.Empty(Application.openedURLs);
	}

	[Fact]
	public void AdsShowAfterTheSplashUntilTheyAreRemoved()
	{
		CGame game = Play.Start();
		string log = Play.log.ToString();
		Assert.Contains("Advertisement.Initialize", log);
		// Exactly one log line starts an ad show after the splash.
		Assert.Single(log.Split('\n'), l => l.StartsWith("Advertisement.Show "));
		game.SetNoAdsFlag(true);
		Assert.Contains("Advertisement.Banner.Hide", Play.log.ToString());
		// The no-ads flag is saved, so a restart on the same folder logs no Advertisement calls at
		// all.
		Play.Start(Play.dir);
		Assert.DoesNotContain("Advertisement.", Play.log.ToString());
	}
}

public class ScoreTests
{
	[Fact]
	public void HScoreSumsTheFirstAndLastLevelsAndSkipsUnplayedOnes()
	{
		CGame game = Play.Start();
		// Three stars on level 1 plus two on the last level gives an HScore of 5.
		game.SetStars(1, 3);
		game.SetStars(game.GetMaxLevel(), 2);
		game.SetHScore();
		Assert.Equal(5, game.GetHScore());
		// Setting -1 does not lower the stored three stars.
		game.SetStars(1, -1);
		Assert.Equal(3, game.GetStars(1));
	}
}
