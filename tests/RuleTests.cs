/*
 * These tests check a board game's rules through the GameTest base class. They cover how runs are
 * matched and scored, how moves wrap around the edges, how swipes are read and when they are
 * dropped, where previews and bombs reach, when new tile kinds unlock, and how the store, game
 * services, preferences and colour parsing behave. Private members are reached through Call, Field
 * and SetField. scene.Wait moves time forward, so delayed store and service callbacks can be
 * checked.
 */
using System;
using Lean;
using UnityEngine;
using VoxelBusters.NativePlugins;
using Xunit;

/// <summary>GameManager.TestBoard on lines laid across an emptied board.</summary>
public class MatchingTests : GameTest
{
	/// <summary>
	/// xUnit builds a fresh instance for each test, so every case starts on a played, emptied board
	/// with score and hits at zero.
	/// </summary>
	public MatchingTests()
	{
		Play();
		ClearBoard();
		GameData.score = 0;
		GameData.hits = 0;
	}

	/// <summary>line gives the kinds along column 3 (or row 3), from cell 0, with . for an empty cell.</summary>
	[Theory]
	[InlineData(".....111", false, "........", 6)]
	[InlineData(".....111", true, "........", 6)]
	[InlineData("111222..", false, "........", 12)]
	[InlineData("11.1....", true, "11.1....", 0)]
	[InlineData("11....11", false, "11....11", 0)]
	public void RunsOfThreeOrMoreClearWithinTheirLine(string line, bool row, string left, int score)
	{
		for (int i = 0; i < 8; i++)
		{
			// Board is indexed [x][y]. For a row the line runs along x at y = 3; for a column it
			// runs along y at x = 3. Subtracting '0' turns a digit into its kind.
			if (line[i] != '.') Put(row ? i : 3, row ? 3 : i, line[i] - '0');
		}
		Call("TestBoard");
		char[] remaining = new char[8];
		for (int i = 0; i < 8; i++)
		{
			int value = row ? Board[i][3] : Board[3][i];
			remaining[i] = value == 0 ? '.' : (char)('0' + value);
		}
		Assert.Equal(left, new string(remaining));
		// Each cleared cell scores 2. For example, "111222.." clears two runs of three, which is
		// six cells and 12 points. "11....11" stays as it is, which shows runs do not join across
		// the edge even though moves wrap.
		Assert.Equal(score, (int)GameData.score);
	}

	[Fact]
	public void ACrossScoresItsSharedCellTwiceButCountsItOnceInHits()
	{
		// This lays a plus shape centred on (4, 3): a row run from x 3 to 5 and a column run from
		// y 2 to 4.
		foreach (var (x, y) in new[] { (3, 3), (4, 3), (5, 3), (4, 2), (4, 4) }) Put(x, y, 2);
		Assert.True((bool)Call("TestBoard"));
		// The centre belongs to both runs, so 3 + 3 = 6 cells score at 2 each, giving 12. Only
		// five distinct cells are counted in hits.
		Assert.Equal(12, (int)GameData.score);
		Assert.Equal(5, (int)GameData.hits);
		Assert.Equal(0, Board[4][3] + Board[3][3] + Board[4][4]);
	}
}

/// <summary>Moves, swipes, previews, bombs and unlocks during a game.</summary>
public class BoardRuleTests : GameTest
{
	public BoardRuleTests()
	{
		Play();
	}

	[Theory]
	[InlineData(7, 3, 1, 0, 0, 3)]
	[InlineData(0, 3, -1, 0, 7, 3)]
	[InlineData(3, 7, 0, 1, 3, 0)]
	[InlineData(3, 0, 0, -1, 3, 7)]
	public void MovesWrapAtEachEdge(int x, int y, int dx, int dy, int toX, int toY)
	{
		Player.posInBoard = new Vector2(x, y);
		Player.SetDirectionMove(new Vector2(dx, dy));
		Assert.Equal(new Vector2(toX, toY), Player.GetNextPosInBoard());
		// GetNextPosInBoard only computes the target. The position changes only after
		// TranslatePlayer.
		Assert.Equal(new Vector2(x, y), Player.posInBoard);
		Player.TranslatePlayer();
		Assert.Equal(new Vector2(toX, toY), Player.posInBoard);
	}

	private void Swipe(float dx, float dy)
	{
		// The start point is fixed, so the swipe vector is exactly (dx, dy).
		Manager.OnFingerSwipe(new LeanFinger { StartScreenPosition = new Vector2(500f, 500f), ScreenPosition = new Vector2(500f + dx, 500f + dy) });
	}

	[Theory]
	[InlineData(100f, -60f, 1f, 0f)]
	[InlineData(30f, -90f, 0f, -1f)]
	[InlineData(-80f, 80f, 0f, 1f)]
	public void ASwipeGoesAlongItsDominantAxisATieVertically(float dx, float dy, float x, float y)
	{
		Swipe(dx, dy);
		// For (100, -60), x dominates and gives (1, 0). For (-80, 80), the tie goes vertical and
		// takes the sign of dy, giving (0, 1).
		Assert.Equal(new Vector2(x, y), Player.directionMove);
	}

	[Fact]
	public void SwipesAreDroppedWhileTheMaskRunsOrATileIsLaidForAtMostTwoSeconds()
	{
		Vector2 at = Player.posInBoard;
		Manager.maskVisible = true;
		Swipe(100f, 0f);
		Assert.Equal(at, Player.posInBoard);
		Manager.maskVisible = false;
		SetField("isTilePut", true);
		SetField("tilePutTime", Time.fixedTime);
		// At 1.9 s after the tile was laid, a swipe is still ignored. At 2.1 s it moves the
		// player.
		scene.Wait(1.9f);
		Swipe(100f, 0f);
		Assert.Equal(at, Player.posInBoard);
		scene.Wait(0.2f);
		Swipe(100f, 0f);
		Assert.NotEqual(at, Player.posInBoard);
	}

	[Fact]
	public void PreviewsGoOnlyOnFreeNeighboursAcrossTheEdges()
	{
		ClearBoard();
		Player.SetStartPosition(new Vector2(0f, 0f));
		Put(0, 0, 1);
		Put(1, 0, 2);
		// With the player at (0, 0) and a tile to its right at (1, 0), only three previews are
		// placed. The bottom and left previews wrap to (0, 7) and (7, 0), and the right slot stays
		// null with its arrow hidden.
		Assert.True((bool)Call("PutViewTiles"));
		GameObject[] views = Field<GameObject[]>("tilesView");
		Assert.Equal(new Vector2(0f, 1f), views[0].GetComponent<Tile>().posInBoard);
		Assert.Null(views[1]);
		Assert.Equal(new Vector2(0f, 7f), views[2].GetComponent<Tile>().posInBoard);
		Assert.Equal(new Vector2(7f, 0f), views[3].GetComponent<Tile>().posInBoard);
		Assert.False(Manager.playerArrowR.activeSelf);
		Assert.True(Manager.playerArrowT.activeSelf && Manager.playerArrowB.activeSelf && Manager.playerArrowL.activeSelf);
	}

	[Fact]
	public void TheBombZoneSkipsCellsPastTheEdges()
	{
		ClearBoard();
		Player.SetStartPosition(new Vector2(0f, 0f));
		GameData.score = 0;
		// Kinds alternate between 1 and 2 with the parity of x + y. Only (0, 0) and (1, 1) lie in
		// the zone, so the wrapped corners and (2, 0) survive, and the two cleared cells give 4
		// points.
		foreach (var (x, y) in new[] { (0, 0), (1, 1), (7, 0), (0, 7), (7, 7), (2, 0) }) Put(x, y, 1 + (x + y) % 2);
		Manager.TestBombZone();
		Assert.Equal(0, Board[0][0] + Board[1][1]);
		Assert.True(Board[7][0] > 0 && Board[0][7] > 0 && Board[7][7] > 0 && Board[2][0] > 0);
		Assert.Equal(4, (int)GameData.score);
	}

	[Theory]
	[InlineData(98, 2)]
	[InlineData(99, 3)]
	[InlineData(198, 3)]
	[InlineData(199, 4)]
	public void MoreTileKindsUnlockAbove100AndAbove200(int score, int kinds)
	{
		GameData.score = score;
		// The call passes 2, so the cases reach totals of 100, 101, 200 and 201. A total of
		// exactly 100 or 200 keeps the lower count of kinds.
		Call("SetScore", 2);
		Assert.Equal(kinds, GameData.tilesAvail);
	}
}

/// <summary>The store, the game services, the preferences and the colours.</summary>
public class ServiceRuleTests : GameTest
{
	[Theory]
	[InlineData(1003, "tiles_1000")]
	[InlineData(1005, null)]
	[InlineData(20005, "tiles_20000")]
	public void AchievementsReportOnlyInTheirWindowJustAboveTheThreshold(int hits, string achievement)
	{
		Start();
		// Output is read first so that the assertion sees only the text CheckAchievements writes.
		Output();
		ServiceManager.instance.CheckAchievements(hits);
		// 1003 falls just above the 1000 threshold and reports. 1005 reports nothing.
		Assert.Equal(achievement == null ? "" : "game services: progress 30% reported for " + achievement + Environment.NewLine, Output());
	}

	[Fact]
	public void LeaderboardsSignInInsteadWhenNotSignedIn()
	{
		Start(1f);
		ServiceManager.instance.Leaderboards("high_scores");
		string output = Output();
		Assert.Contains("Sign-In Successfully", output);
		Assert.DoesNotContain("leaderboard", output);
	}

	[Fact]
	public void PricesAreEmptyUntilTheStoreAnswersAndForAnUnknownProduct()
	{
		Start(0.5f);
		Assert.Equal("", StoreManager.instance.getProductPrice(StoreManager.OMI_BOMBS_1));
		scene.Wait(1f);
		Assert.Equal("$0.99", StoreManager.instance.getProductPrice(StoreManager.OMI_BOMBS_1));
		Assert.Equal("", StoreManager.instance.getProductPrice("omi_unknown"));
	}

	[Fact]
	public void ARestoreWithNothingBoughtOnlyHidesTheSpinnerAndARestoredPurchaseUnlocks()
	{
		Start();
		StoreManager.instance.Restore();
		Assert.NotNull(GameObject.Find("Wait"));
		scene.Wait(4.1f);
		// The Wait spinner is gone after 4.1 s, and with nothing bought no unlock takes place.
		Assert.Null(GameObject.Find("Wait"));
		Assert.False(GameData.buyThemes);

		NPBinding.Billing.TakePayment(true);
		StoreManager.instance.Purchase_OMI_THEMES_TILES();
		scene.Wait(4.1f);
		// clearPrefs wipes buyThemes, so it only comes back true through the restore.
		GameData.clearPrefs();
		StoreManager.instance.Restore();
		scene.Wait(4.1f);
		Assert.True(GameData.buyThemes);
	}

	[Fact]
	public void WebGlWipesThePreferencesAtEveryStart()
	{
		GameData.bestScore = 50;
		// The platform is set before Start, because the wipe happens while starting.
		Application.platform = RuntimePlatform.WebGLPlayer;
		Start();
		Assert.Equal(0, GameData.bestScore);
	}

	[Fact]
	public void PreferencesHaveDefaultsUntilFirstWrittenAndAgainAfterClearPrefs()
	{
		Assert.True(GameData.sounds && GameData.animations && GameData.help && GameData.helpVisible);
		Assert.False(GameData.buyThemes);
		Assert.Equal(new[] { 0, 0, 0, 10 }, new[] { GameData.tileSelected, GameData.themeSelected, GameData.bestScore, GameData.bombs });
		GameData.sounds = false;
		GameData.bombs = 0;
		Assert.False(GameData.sounds);
		Assert.Equal(0, GameData.bombs);
		GameData.clearPrefs();
		Assert.True(GameData.sounds);
		Assert.Equal(10, GameData.bombs);
	}

	[Fact]
	public void HexToColorReadsRrGgBbAaAndRejectsAShorterString()
	{
		// Each pair of hex digits is divided by 255. A six-digit string lacks the alpha pair and
		// throws.
		Assert.Equal(new Color(0x2C / 255f, 0x4A / 255f, 0x87 / 255f, 1f), GameManager.HexToColor("2C4A87FF"));
		Assert.Throws<ArgumentOutOfRangeException>(() => GameManager.HexToColor("2C4A87"));
	}
}
