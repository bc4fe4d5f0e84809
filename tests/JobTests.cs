/*
 * Drives the game end to end: each test loads the scene through GameTest, sends it commands such
 * as "button N", "swipe", "click", "theme", "tiles" and "wait", and then checks GameManager and
 * GameData state, the texts and toggles found by name, and what the stubs printed. Output()
 * empties the captured text on every call. A call just before a step therefore leaves the next
 * Output() holding only that step's lines. Put and Surround lay tiles through reflection on
 * GameManager, and the test then calls OnPutTile or swipes so the game reacts to the new layout.
 * Store and sign-in answers come after scene time passes, so purchases and sign-in are followed by
 * waits.
 */
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using CodeStage.AntiCheat.Examples;
using CodeStage.AntiCheat.ObscuredTypes;
using Lean;
using SVGImporter;
using UnityEngine;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;
using Xunit;

/// <summary>One test for each thing the game offers a player, through the example's scene and commands.</summary>
public class JobTests : GameTest
{
	/// <summary>
	/// GameObject.Find skips inactive objects, so the toggle's panel must be open; otherwise Find
	/// gives null and GetComponent throws.
	/// </summary>
	private static Toggle ToggleOf(string name)
	{
		return GameObject.Find(name).GetComponent<Toggle>();
	}

	/// <summary>
	/// Only children of boardParent that carry a Tile count, so an empty result means every laid
	/// tile was removed.
	/// </summary>
	private GameObject[] BoardTiles()
	{
		return GameScene.Children(Manager.boardParent).Where(go => go.GetComponent<Tile>() != null).ToArray();
	}

	[Fact]
	public void StartFitsTheCameraColoursTheSavedThemeAndOpensHome()
	{
		// Set before Start so the loaded scene colours itself from this saved theme;
		// PreferencesSurviveARestart saves theme 2 through the settings and expects the same
		// background colour.
		GameData.themeSelected = 2;
		Start();
		// With the stub screen width of 1080, the expected size is 25 / 1080 * 960, about 22.222,
		// compared to three decimal places.
		Assert.Equal(25f / 1080 * 960, Camera.main.orthographicSize, 3);
		Assert.Equal(GameManager.HexToColor("326178FF"), Manager.background.GetComponent<SVGRenderer>().color);
		Assert.Equal(GameManager.HexToColor("326178FF"), Manager.mask.GetComponent<SVGRenderer>().color);
		Assert.Equal(GameManager.HexToColor("44758DFF"), Manager.szachownicaBoard.GetComponent<SVGRenderer>().color);
		Assert.True(Manager.HomePanelGUI.activeSelf);
		Assert.False(Manager.mask.activeSelf);
	}

	[Fact]
	public void PlayOpensTheHelpFirstThenStartsAGame()
	{
		// Seeds the saved best score so bestText must read "40" at the end.
		GameData.bestScore = 40;
		Start();
		// The first press of button 1 lands while the help panel covers the board, so the scene
		// reports it and the pause panel stays shut; "help off" clears the saved help flag without
		// closing the open panel.
		Run("button 0", "button 1", "help off");
		Assert.True(Manager.HelpPanelGUI.activeSelf && Manager.BoardPanelGUI.activeSelf && !Manager.PausePanelGUI.activeSelf);
		Assert.Contains("button 1 is under the help panel", Output());
		Assert.False(GameData.help);
		// Button 13 closes help and button 12 opens it again, within the same game.
		Run("button 13");
		Assert.False(Manager.HelpPanelGUI.activeSelf);
		Run("button 12");
		Assert.True(Manager.HelpPanelGUI.activeSelf);

		Assert.True(Manager.gameStart);
		// The player starts moving one cell along one axis: |x| + |y| = 1, as with (0, -1).
		Assert.Equal(1f, Mathf.Abs(Player.directionMove.x) + Mathf.Abs(Player.directionMove.y));
		Assert.NotEqual(0, Board[(int)Player.posInBoard.x][(int)Player.posInBoard.y]);
		// Only one tile is on the board at the start, the one under the player.
		Assert.Equal(1, Board.Sum(column => column.Count(v => v > 0)));
		Assert.Equal(4, scene.Board().Count(c => c == '+'));
		// Score 0, the seeded best of 40, and 10 bombs for a new install.
		Assert.Equal(new[] { "0", "40", "10" }, new[] { "scoreText", "bestText", "bombText" }.Select(TextOf));
	}

	[Fact]
	public void SwipeMovesOneCellAndScoresTwoOrBumpsIntoAFilledCell()
	{
		Play();
		Vector2 from = Player.posInBoard;
		Run("swipe right");
		Vector2 to = Player.posInBoard;
		// Moves wrap at the edge: from column 7 a right swipe lands on column 0, hence the % 8.
		Assert.Equal(new Vector2(((int)from.x + 1) % 8, from.y), to);
		Assert.NotEqual(0, Board[(int)to.x][(int)to.y]);
		// A move into a free cell leaves a tile in the new cell and scores 2.
		Assert.Equal(2, (int)GameData.score);
		Assert.Equal("2", TextOf("scoreText"));
		// Drops the first swipe's output so only the second swipe's sound is checked.
		Output();
		// The cell just left now holds a tile, so swiping back is blocked: the player stays and
		// lockAudio plays.
		Run("swipe left");
		Assert.Equal(to, Player.posInBoard);
		Assert.Contains("sound: lockAudio", Output());
	}

	[Fact]
	public void ThreeEqualTilesClearScoreAndAnotherTileIsLaid()
	{
		Play();
		int x = (int)Player.posInBoard.x, y = (int)Player.posInBoard.y;
		// dir keeps x + 3 * dir on the board: x of at most 4 gives at most 7, and x of 5 or more
		// gives at least 2.
		int dir = x <= 4 ? 1 : -1;
		// The test expects the swipe to lay this previewed kind at x + dir, which with the two
		// tiles Put beyond it makes three in a row.
		int kind = Field<GameObject[]>("tilesView")[dir == 1 ? 1 : 3].GetComponent<Tile>().value;
		// The cell being left gets the other kind so it cannot join the line.
		Board[x][y] = kind == 1 ? 2 : 1;
		Put(x + 2 * dir, y, kind);
		Put(x + 3 * dir, y, kind);
		Output();
		Run(dir == 1 ? "swipe right" : "swipe left");
		// 8 is 2 for the move plus 2 for each of the 3 cleared tiles; x + dir is still filled
		// afterwards because another tile is laid after the clear.
		Assert.Equal(2 + 3 * 2, (int)GameData.score);
		Assert.Equal(3, (int)GameData.hits);
		Assert.Equal(0, Board[x + 2 * dir][y] + Board[x + 3 * dir][y]);
		Assert.NotEqual(0, Board[x + dir][y]);
		// Either of the two success clips may play, hence the character class.
		Assert.Matches("sound: succesAudio[01]", Output());

		Vector2 at = Player.posInBoard;
		// Three kind-1 tiles are laid four rows away without a move; after OnPutTile reacts to
		// them, a swipe up leaves the player where it was.
		for (int a = 0; a < 3; a++) Put(a, (y + 4) % 8, 1);
		Manager.OnPutTile();
		Run("swipe up");
		Assert.Equal(at, Player.posInBoard);
	}

	[Fact]
	public void BombClearsTheSquareAroundThePlayerAndWithNoneLeftOffersToBuy()
	{
		Play();
		int x = (int)Player.posInBoard.x, y = (int)Player.posInBoard.y;
		// dx and dy pick a diagonal neighbour that stays on the board: at x = 7 the neighbour is
		// at 6.
		int dx = x < 7 ? 1 : -1, dy = y < 7 ? 1 : -1;
		Put(x + dx, y + dy, 3);
		// Button 6 fires a bomb: one of the 10 is spent, and the player's cell and the diagonal
		// one, both inside the 3 by 3 square, are emptied.
		Run("button 6");
		Assert.Equal(9, GameData.bombs);
		Assert.Equal("9", TextOf("bombText"));
		Assert.Equal(0, Board[x][y] + Board[x + dx][y + dy]);
		// 4 fits 2 points for each of the two cleared tiles, the rate seen in the line test.
		Assert.Equal(4, (int)GameData.score);

		SVGFrameAnimator icon = GameObject.Find("bombBBP").GetComponent<SVGFrameAnimator>();
		// With one bomb left, using it sets the icon to frame 1; pressing again with none opens
		// the buy window.
		GameData.bombs = 1;
		Run("button 6");
		Assert.Equal(1, icon.frameIndex);
		Run("button 6");
		Assert.True(Manager.windowBuyBombs.activeSelf);
		Run("click cancelBBP");
		Assert.False(Manager.windowBuyBombs.activeSelf || Manager.windowEndGame.activeSelf);
	}

	[Fact]
	public void StuckWithBombsLeftBlinksTheBombFiveTimes()
	{
		Play();
		// Surround blocks every neighbour with tiles that make no line, and OnPutTile then finds
		// the player stuck; with bombs left, hitBombAudio plays five times within 3 s and the game
		// does not end.
		Surround();
		Output();
		Manager.OnPutTile();
		Run("wait 3");
		Assert.Equal(5, Regex.Matches(Output(), "sound: hitBombAudio").Count);
		Assert.False(Manager.windowEndGame.activeSelf);
	}

	[Fact]
	public void StuckWithoutBombsEndsTheGameThroughTheEndWindow()
	{
		// A best of 1 lets the score of 2 from one swipe beat it, so the new-best sound and the
		// reported 2 can be checked.
		GameData.bestScore = 1;
		Play();
		Run("swipe right");
		// Bombs are emptied after the swipe so the stuck check has none to offer.
		GameData.bombs = 0;
		Surround();
		Manager.OnPutTile();
		// The end window is still shut at 1.9 s and is open once "wait 0" has run.
		scene.Wait(1.9f);
		Assert.False(Manager.windowEndGame.activeSelf);
		Run("wait 0");
		Assert.True(Manager.windowEndGame.activeSelf);
		// From the end window, button 7 opens the buy window and cancel goes back to the end
		// window, unlike the in-game cancel of the bomb test.
		Run("button 7");
		Assert.True(Manager.windowBuyBombs.activeSelf && !Manager.windowEndGame.activeSelf);
		Run("click cancelBBP");
		Assert.True(Manager.windowEndGame.activeSelf && !Manager.windowBuyBombs.activeSelf);
		Output();
		// Button 10 ends the game: the score goes to the game services stub's high_scores board
		// and becomes the new best, the game-over panel shows both, and the board is emptied of
		// values and tile objects.
		Run("button 10");
		string output = Output();
		Assert.Contains("sound: bestScoreAudio", output);
		Assert.Contains("game services: score 2 reported to high_scores", output);
		Assert.Equal(2, GameData.bestScore);
		Assert.True(Manager.GameOverPanelGUI.activeSelf);
		Assert.Equal(new[] { "2", "2" }, new[] { "scoreGameOvetText", "bestGameOverText" }.Select(TextOf));
		Assert.Equal(0, Board.Sum(column => column.Sum()));
		Assert.Empty(BoardTiles());
	}

	[Fact]
	public void MenuBackExitBestAndSettingsSwapThePanels()
	{
		Play();
		// Buttons 1 and 2 open and close the pause panel over the board.
		Run("button 1");
		Assert.True(Manager.PausePanelGUI.activeSelf && !Manager.BoardPanelGUI.activeSelf);
		Run("button 2");
		Assert.True(Manager.BoardPanelGUI.activeSelf && !Manager.PausePanelGUI.activeSelf);
		// Settings opened from pause with button 5 go back to pause through menuBSP; opened from
		// home, they go back to home.
		Run("button 13", "button 1", "button 5");
		Assert.True(Manager.SettingsPanelGUI.activeSelf);
		Run("click menuBSP");
		Assert.True(Manager.PausePanelGUI.activeSelf);
		// Button 3 quits to home, which ends the game and removes every tile.
		Run("button 3");
		Assert.True(Manager.HomePanelGUI.activeSelf);
		Assert.False(Manager.gameStart);
		Assert.Empty(BoardTiles());
		Run("button 4");
		Assert.True(Manager.BestPanelGUI.activeSelf);
		Run("button 3", "button 5", "click menuBSP");
		Assert.True(Manager.HomePanelGUI.activeSelf);
	}

	[Fact]
	public void MenuRestylesEveryTileWhenTheStyleWasChanged()
	{
		Play();
		// Choosing tiles 2 inside settings leaves the laid tiles at frame 0; they take frame 2
		// only when leaving through menuBSP.
		Run("button 1", "button 5");
		BuyThemes();
		Run("tiles 2");
		Assert.All(BoardTiles(), tile => Assert.Equal(0, tile.GetComponent<SVGFrameAnimator>().frameIndex));
		Run("click menuBSP");
		Assert.True(Manager.PausePanelGUI.activeSelf);
		Assert.All(BoardTiles(), tile => Assert.Equal(2, tile.GetComponent<SVGFrameAnimator>().frameIndex));
	}

	[Fact]
	public void SettingsShowTheSavedChoicesAndSwitchThem()
	{
		// Saved before Start, so the settings open showing music off and the other choices at
		// their defaults.
		GameData.sounds = false;
		Start();
		Run("button 5");
		Assert.Equal(new[] { false, true, true, true, true }, new[] { "musicOnOff", "animationOnOff", "helpOnOff", "buttonSelect1Theme", "buttonSelect1Tile" }.Select(n => ToggleOf(n).isOn));
		// The stub's product request formats each Price with "$0.00", so this reads the price the
		// scene put in the settings.
		Assert.Equal("$1.99", TextOf("PriceTilesThemes"));
		// Button 14 switches sound on and button 15 switches animations off.
		Run("button 14", "button 15", "help off");
		Assert.True(GameData.sounds && ToggleOf("musicOnOff").isOn);
		Assert.False(GameData.animations || ToggleOf("animationOnOff").isOn);
		Assert.False(GameData.help);

		// Without the purchase the theme choice is refused and the saved theme stays 0.
		Run("theme 1");
		Assert.Equal(0, GameData.themeSelected);
		BuyThemes();
		// Commands count from 0 and toggles from 1: "theme 1" turns on buttonSelect2Theme, and the
		// toggle group turns buttonSelect1Theme off.
		Run("theme 1", "tiles 2");
		Assert.Equal(GameManager.HexToColor("1B5FABFF"), Manager.background.GetComponent<SVGRenderer>().color);
		Assert.True(ToggleOf("buttonSelect2Theme").isOn && !ToggleOf("buttonSelect1Theme").isOn);
		// Help was switched off earlier, so Play goes straight to the board.
		Run("click menuBSP", "button 0");
		Assert.False(Manager.HelpPanelGUI.activeSelf);
		Assert.True(Manager.Themes.transform.FindChild("Winter").gameObject.activeSelf);
		Assert.False(Manager.Themes.transform.FindChild("Leaves").gameObject.activeSelf || Manager.snowPar.activeSelf);
		// The tile under the player is drawn with frame 2 from "tiles 2".
		Assert.Equal(2, Field<GameObject[][]>("tiles")[(int)Player.posInBoard.x][(int)Player.posInBoard.y].GetComponent<SVGFrameAnimator>().frameIndex);
	}

	[Fact]
	public void AnUnpaidPurchaseShowsTheSpinnerUntilTheStoreAnswersAndGrantsNothing()
	{
		Play();
		// With no bombs, button 6 opens the buy window and button 9 asks the stub store, which
		// answers FAILED while unpaid.
		GameData.bombs = 0;
		Run("button 6", "button 9");
		// The Wait spinner is found only while the purchase is pending.
		Assert.NotNull(GameObject.Find("Wait"));
		Run("wait 1");
		Assert.Null(GameObject.Find("Wait"));
		Assert.Equal(0, GameData.bombs);
		// This is the stub store's own line for the FAILED transaction; nothing was granted.
		Assert.Contains("omi_bombs_1 FAILED", Output());
	}

	[Fact]
	public void PaidBombsAreAddedAndPaidThemesUnlockUntilRefunded()
	{
		Play();
		GameData.bombs = 0;
		Run("button 6");
		// Paying is switched on after the buy window opens and before button 9, so this purchase
		// succeeds.
		NPBinding.Billing.TakePayment(true);
		Run("button 9", "wait 2");
		// 100 bombs are added to the 0 left.
		Assert.Equal(100, GameData.bombs);
		Assert.Equal("100", TextOf("bombText"));
		Assert.Equal(0, GameObject.Find("bombBBP").GetComponent<SVGFrameAnimator>().frameIndex);
		Assert.False(Manager.windowBuyBombs.activeSelf);

		Run("button 1", "button 5");
		BuyThemes();
		Assert.False(Manager.Lock1Panel.activeSelf || Manager.Lock2Panel.activeSelf || Manager.BuySettingsButon.activeSelf);
		// Bought themes remove the locks and the buy button and move the themes panel to -1120;
		// the refund puts the locks back and returns it to -1304.
		Assert.Equal(-1120f, Manager.ThemesTilesPanel.transform.localPosition.y);
		// Refund is the stub's test-only call; its REFUNDED answer reaches the game only after the
		// wait.
		NPBinding.Billing.Refund(StoreManager.OMI_THEMES_TILES);
		Run("wait 2");
		Assert.False(GameData.buyThemes);
		Assert.True(Manager.Lock1Panel.activeSelf && Manager.Lock2Panel.activeSelf);
		Assert.Equal(-1304f, Manager.ThemesTilesPanel.transform.localPosition.y);
	}

	[Fact]
	public void GameServicesSignInAfterTwoSecondsAndShowTheBoardAndAchievements()
	{
		// Start(1.9f) runs the scene for 1.9 s, which is too early for the sign-in line; 0.2 s
		// more brings it. The stub signs in within its own call, so the delay is the game's.
		Start(1.9f);
		Assert.DoesNotContain("Sign-In", Output());
		scene.Wait(0.2f);
		Assert.Contains("Sign-In Successfully", Output());
		// One swipe up scores 2, and GameOver reports it, so the leaderboard lists 2.
		Run("button 0", "button 13", "swipe up");
		Manager.GameOver();
		Run("wait 0");
		// Progress is reported straight through ServiceManager; the achievements line lists what
		// the stub kept.
		ServiceManager.instance.CheckAchievements(21);
		Run("button 3", "button 4");
		Output();
		// Buttons 19 and 20 on the best panel make the stub print the leaderboard and the
		// achievements.
		Run("button 19", "button 20");
		string output = Output();
		Assert.Contains("leaderboard high_scores: 2", output);
		Assert.Contains("achievements: tiles_20 20%", output);
	}

	[Fact]
	public void RateAsksTheStoreForAReview()
	{
		Start();
		// Button 18 reaches the stub's review prompt, which prints a line.
		Run("button 18");
		Assert.Contains("review prompt", Output());
	}

	[Theory]
	[InlineData(RuntimePlatform.Android, "open URL: market://search?q=pub:norrovio.net")]
	[InlineData(RuntimePlatform.IPhonePlayer, "open URL: itms-apps://itunes.com/apps/ixsatia")]
	[InlineData(RuntimePlatform.LinuxPlayer, null)]
	public void ExtraGamesOpensThePublishersPageOnPhonesOnly(RuntimePlatform platform, string line)
	{
		// Set before Start; the two phone platforms each open their store page, and on LinuxPlayer
		// no page opens.
		Application.platform = platform;
		Start();
		Output();
		Run("button 21");
		string output = Output();
		if (line == null) Assert.DoesNotContain("open URL", output);
		else Assert.Contains(line, output);
	}

	[Fact]
	public void MovesPlayOneOfTheirClipsAtARandomPitchAndNothingPlaysWithSoundsOff()
	{
		Play();
		Output();
		Run("swipe right");
		// The stub AudioSource prints the pitch with two decimals in invariant culture, so it is
		// parsed back with the same culture.
		Match move = Regex.Match(Output(), @"sound: moveAudio[01] at pitch (\S+)");
		Assert.True(move.Success);
		Assert.InRange(float.Parse(move.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture), 0.95f, 1.05f);
		// With sounds off, a move, a bomb and the menu play nothing.
		GameData.sounds = false;
		Run("swipe right", "button 6", "button 1");
		Assert.DoesNotContain("sound:", Output());
	}

	[Fact]
	public void PreferencesSurviveARestart()
	{
		// GameTest points the prefs file at one temp path, and Engine.Reset followed by a new
		// Start keeps that file, so the reload sees this test's saves.
		Play();
		Assert.Equal("10", TextOf("bombText"));
		Run("swipe up", "button 6");
		// Best is the score after one swipe and one bomb; GameOver saves it.
		int best = GameData.score;
		Manager.GameOver();
		Run("wait 0");
		Run("button 3", "button 5", "button 14", "button 15", "help off");
		BuyThemes();
		// Commands count from 0, so the toggles checked after the restart are buttonSelect3Theme
		// and buttonSelect2Tile; theme 2 gives the same background colour as in the start test.
		Run("theme 2", "tiles 1");

		Engine.Reset();
		Start();
		Assert.Equal(GameManager.HexToColor("326178FF"), Manager.background.GetComponent<SVGRenderer>().color);
		Run("button 5");
		// Music, animation and help were all switched off before the restart.
		Assert.Equal(new[] { false, false, false, true, true }, new[] { "musicOnOff", "animationOnOff", "helpOnOff", "buttonSelect3Theme", "buttonSelect2Tile" }.Select(n => ToggleOf(n).isOn));
		Assert.False(Manager.Lock1Panel.activeSelf);
		Run("click menuBSP", "button 0");
		Assert.False(Manager.HelpPanelGUI.activeSelf);
		// 9 bombs remain after the one used.
		Assert.Equal(new[] { best.ToString(), "9" }, new[] { "bestText", "bombText" }.Select(TextOf));
	}

	[Fact]
	public void ClearedTilesBurstAndBombsLeaveAZoneEffectThatRemoveThemselves()
	{
		Play();
		Output();
		// Fires the bomb through GameManager directly, without a scene command.
		Manager.OnButtonClick(6);
		scene.Wait(0.2f);
		// The particle stub prints its object's name and position with two decimals when it wakes.
		Assert.Matches(@"particles: BombZone at \(-?\d+\.\d\d, -?\d+\.\d\d\)", Output());
		Assert.NotNull(GameObject.Find("ParticleBoom"));
		Assert.NotNull(GameObject.Find("BombZone"));
		// By 1.7 s both effect objects are gone.
		scene.Wait(1.5f);
		Assert.Null(GameObject.Find("ParticleBoom"));
		Assert.Null(GameObject.Find("BombZone"));
	}

	private void Finger(int index, float y, bool down)
	{
		// x is fixed at 300, so only y changes; one frame is run so LeanTouch sees the new state.
		LeanTouch.SetFinger(index, new Vector2(300f, y), down);
		Engine.RunFrame(GameScene.FrameTime);
	}

	[Fact]
	public void DraggingScrollsTheSettingsVerticallyAndAnotherFingerRisingDoesNotStopIt()
	{
		Start();
		Run("button 5");
		Vector3 start = scene.content.transform.position;
		scene.Finger(new Vector2(500f, 900f), new Vector2(700f, 1200f), 20);
		Vector3 dragged = scene.content.transform.position;
		// A drag up and to the right moves the content up only.
		Assert.Equal(start.x, dragged.x);
		Assert.True(dragged.y > start.y);

		// Finger 1 lifts while finger 0 stays down; finger 0 then rises to 600 and the content
		// keeps scrolling.
		Finger(1, 500f, true);
		Finger(0, 500f, true);
		Finger(1, 500f, false);
		Finger(0, 600f, true);
		Assert.True(scene.content.transform.position.y > dragged.y);
		Finger(0, 600f, false);
	}

	[Fact]
	public void ATamperedObscuredValueCallsTheGameManagersHandler()
	{
		Start();
		// Held as object, the struct is boxed, so reflection changes that box, which is then
		// stored back in GameData.score; setting the field on an unboxed copy would be lost.
		object score = GameData.score;
		typeof(ObscuredInt).GetField("fakeValue", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(score, 999);
		typeof(GameData).GetField("score").SetValue(null, score);
		Output();
		// Reading the tampered value gives 0, and the game manager's handler prints ".|..".
		Assert.Equal(0, (int)GameData.score);
		Assert.Contains(".|..", Output());
	}

	[Fact]
	public void TheRotatorTurnsAtSpeedDegreesASecondWhateverTheFrameRate()
	{
		GameObject rotator = null;
		// LoadScene builds the rotator as part of the scene load.
		Engine.LoadScene(() => rotator = new GameObject("rotator"));
		rotator.AddComponent<ActRotatorExample>().speed = 30f;
		// 10 frames of 0.1 s make 1 s, which at 30 degrees a second gives 30 degrees; 60 frames of
		// 1/60 s add another second, giving 60.
		for (int i = 0; i < 10; i++) Engine.RunFrame(0.1f);
		Assert.Equal(30f, rotator.transform.eulerAngles.y, 3);
		for (int i = 0; i < 60; i++) Engine.RunFrame(1f / 60f);
		Assert.Equal(60f, rotator.transform.eulerAngles.y, 3);
	}
}
