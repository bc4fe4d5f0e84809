// The Unity player's part: builds the scene that the editor held, with blank placeholders for art, runs it
// at 30 frames a second of game time, clicks what a typed command names and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Lean;
using SVGImporter;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;

public class GameScene
{
	/// <summary>
	/// Each frame that Wait and Finger run advances game time by this much, so the 3 s that Run
	/// waits after a command comes to 90 frames.
	/// </summary>
	public const float FrameTime = 1f / 30f;

	public GameManager manager;
	public GameObject canvas;
	public GameObject content;
	public Toggle settingsHelp;
	public Toggle helpPanelHelp;
	/// <summary>
	/// Buttons are keyed by the number that GameManager.OnButtonClick receives, and one number can
	/// belong to several buttons: 3 is EXIT on the Pause, GameOver and Best panels, and 5 is
	/// SETTINGS on both Home and Pause. Run clicks the first of these that is active in the
	/// hierarchy.
	/// </summary>
	private readonly Dictionary<int, List<Button>> buttons = new Dictionary<int, List<Button>>();
	/// <summary>
	/// Show prints the texts that are active in the hierarchy, in the order they were added here.
	/// </summary>
	private readonly List<Text> texts = new List<Text>();
	private readonly List<Toggle> toggles = new List<Toggle>();

	/// <summary>Builds the scene and brings it alive: Awake, OnEnable, then Start with the first frame.</summary>
	public static GameScene Load()
	{
		var scene = new GameScene();
		// LoadScene runs Build while refreshes are held back, so no Awake or OnEnable fires
		// halfway through. Every GameManager field is therefore set before any script comes alive.
		Engine.LoadScene(scene.Build);
		return scene;
	}

	/// <summary>
	/// The order of steps matters. Panel parents each panel to canvas, and Switch puts its toggle
	/// under content, so both objects must exist before those calls. The billing products are set
	/// before LoadScene wakes the scene.
	/// </summary>
	private void Build()
	{
		GameObject camera = Make("Main Camera", null);
		camera.transform.position = new Vector3(0f, 0f, -10f);
		camera.AddComponent<Camera>();
		camera.AddComponent<CameraCorrect>();

		// Prefabs are assets, out of the scene: an inactive holder keeps them from coming alive.
		GameObject assets = Make("Assets", null, false);
		var tiles = new GameObject[4];
		for (int i = 0; i < tiles.Length; i++)
		{
			tiles[i] = Make("Tile" + (i + 1), assets);
			tiles[i].AddComponent<Tile>();
			tiles[i].AddComponent<SVGFrameAnimator>();
		}

		// The button listeners read this field when a click happens, not when they are registered.
		GameManager gm = manager = Make("GameManager", null).AddComponent<GameManager>();
		gm.tilesPref = tiles;
		gm.particleBoom = Particles("ParticleBoom", assets, 1f);
		gm.bombZone = Particles("BombZone", assets, 1.5f);
		gm.background = Svg("Background", null);
		gm.mask = Svg("Mask", null);
		gm.mask.transform.localScale = new Vector3(240f, 240f, 1f);
		// BoardPlace is made inactive. Show prints the board only when BoardPlace is active in the
		// hierarchy.
		gm.BoardPlace = Make("BoardPlace", null, false);
		gm.szachownicaBoard = Svg("szachownicaBoard", gm.BoardPlace);
		gm.boardParent = Make("Board", gm.BoardPlace);
		gm.playerPref = Make("Player", gm.boardParent);
		gm.playerPref.AddComponent<Player>();
		gm.playerPref.AddComponent<Renderer>().bounds = new Bounds { size = new Vector3(2.56f, 2.56f, 0f) };
		gm.playerArrowT = Make("ArrowT", gm.playerPref);
		gm.playerArrowB = Make("ArrowB", gm.playerPref);
		gm.playerArrowL = Make("ArrowL", gm.playerPref);
		gm.playerArrowR = Make("ArrowR", gm.playerPref);
		gm.Themes = Make("Themes", null);
		// Each theme is a holder under Themes with one particle object inside it. Show reads this
		// two-level shape to print a name such as "Leaves with particles".
		gm.leavesPar = Make("LeavesParticles", Make("Leaves", gm.Themes));
		gm.snowPar = Make("SnowParticles", Make("Winter", gm.Themes));
		gm.elementsPar = Make("ElementsParticles", Make("Elements", gm.Themes));
		gm.swipePref = Make("SwipeMarker", null);

		gm.moveAudio = new[] { Clip("moveAudio0"), Clip("moveAudio1") };
		gm.lockAudio = Clip("lockAudio");
		gm.succesAudio = new[] { Clip("succesAudio0"), Clip("succesAudio1") };
		gm.bestScoreAudio = Clip("bestScoreAudio");
		gm.bombAudio = Clip("bombAudio");
		gm.buttonAudio = Clip("buttonAudio");
		gm.hitBombAudio = Clip("hitBombAudio");

		canvas = Make("Canvas", null);
		gm.szachownicaGUI = Svg("szachownicaGUI", canvas);
		// Show also leaves szachownicaGUI out of the panel list by name.
		gm.szachownicaGUI.SetActive(false);

		// In each pair, the number goes to OnButtonClick and the label becomes the button object's
		// name, which "click LABEL" finds.
		gm.HomePanelGUI = Panel("HomePanel", (0, "PLAY"), (4, "BEST"), (5, "SETTINGS"), (18, "RATE"), (21, "EXTRA GAMES"));

		gm.BoardPanelGUI = Panel("BoardPanel", (1, "MENU"), (12, "HELP"));
		// HELP now has two listeners. Invoking it calls OnButtonClick(12) first, then
		// gm.HelpPanel, in the order they were added.
		gm.BoardPanelGUI.transform.FindChild("HELP").GetComponent<Button>().onClick.AddListener(gm.HelpPanel);
		// Show finds this icon by name with FindChild, so the name must stay bombBBP.
		GameObject bomb = Make("bombBBP", gm.BoardPanelGUI);
		bomb.AddComponent<SVGImage>();
		bomb.AddComponent<SVGFrameAnimator>();
		Register(6, bomb.AddComponent<Button>());
		gm.scoreText = AddText("scoreText", gm.BoardPanelGUI);
		AddText("bestText", gm.BoardPanelGUI);
		AddText("bombText", gm.BoardPanelGUI);

		gm.PausePanelGUI = Panel("PausePanel", (2, "BACK"), (3, "EXIT"), (5, "SETTINGS"));
		gm.GameOverPanelGUI = Panel("GameOverPanel", (3, "EXIT"));
		AddText("scoreGameOvetText", gm.GameOverPanelGUI);
		AddText("bestGameOverText", gm.GameOverPanelGUI);
		gm.BestPanelGUI = Panel("BestPanel", (19, "LEADERBOARDS"), (20, "ACHIEVEMENTS"), (3, "EXIT"));
		gm.bestScoreText = AddText("bestScoreText", gm.BestPanelGUI);

		// SettingsPanel registers no buttons directly: its controls sit under Content. Show
		// reports where Content has scrolled.
		gm.SettingsPanelGUI = Panel("SettingsPanel");
		content = Make("Content", gm.SettingsPanelGUI);
		content.AddComponent<ScrollView>();
		Make("menuBSP", content).AddComponent<Button>();
		Switch("musicOnOff", 14);
		Switch("animationOnOff", 15);
		// This toggle gets no Button. Run's "help on|off" sets it and calls GameManager itself.
		settingsHelp = AddToggle("helpOnOff", content, null);
		Register(16, Make("RESTORE", content).AddComponent<Button>());
		gm.BuySettingsButon = Make("BuySettingsButon", content);
		Register(17, gm.BuySettingsButon.AddComponent<Button>());
		// The price text lives inside BuySettingsButon, so it shows and hides together with that
		// button.
		gm.PriceTilesThemes = AddText("PriceTilesThemes", gm.BuySettingsButon).gameObject;
		// The locks lie over the second and third choices: the first theme and tile style are free.
		gm.ThemesTilesPanel = Make("ThemesTilesPanel", content);
		gm.ThemesTilesPanel.transform.localPosition = new Vector3(0f, -1304f, 0f);
		// These loops make six toggles, buttonSelect1Theme to buttonSelect3Theme and
		// buttonSelect1Tile to buttonSelect3Tile. Each set shares one ToggleGroup, and Choose
		// finds them by these names.
		foreach (string kind in new[] { "Theme", "Tile" })
		{
			ToggleGroup group = Make(kind + "s", gm.ThemesTilesPanel).AddComponent<ToggleGroup>();
			for (int i = 1; i <= 3; i++) AddToggle("buttonSelect" + i + kind, gm.ThemesTilesPanel, group);
		}
		// Run treats Lock1Panel as the lock over the themes and Lock2Panel as the lock over the
		// tiles.
		gm.Lock1Panel = Make("Lock1Panel", gm.ThemesTilesPanel);
		gm.Lock2Panel = Make("Lock2Panel", gm.ThemesTilesPanel);

		gm.HelpPanelGUI = Panel("HelpPanel", (13, "CLOSE"));
		// While the help panel is active, UnderHelpPanel blocks every click on a control outside
		// it.
		gm.HelpPanelGUI.SetActive(false);
		// This toggle has the same name as the one in Settings, so a lookup by name cannot tell
		// them apart. That is why both references are kept.
		helpPanelHelp = AddToggle("helpOnOff", gm.HelpPanelGUI, null);

		gm.windowEndGame = Panel("windowEndGame", (7, "BUY BOMBS"), (10, "CANCEL"));
		gm.windowBuyBombs = Panel("windowBuyBombs", (9, "BUY"));
		Make("cancelBBP", gm.windowBuyBombs).AddComponent<Button>();
		gm.PriceBombs = AddText("PriceBombs", gm.windowBuyBombs).gameObject;
		gm.BuyPanelGUI = Panel("BuyPanel");
		gm.BuyPanelGUI.SetActive(false);

		Make("StoreManager", null).AddComponent<StoreManager>().wait = Make("Wait", canvas);
		Make("ServiceManager", null).AddComponent<ServiceManager>();
		GameObject sound = Make("SoundManager", null);
		SoundManager soundManager = sound.AddComponent<SoundManager>();
		// The first AudioSource becomes the effects source and the second the music source.
		soundManager.efxSource = sound.AddComponent<AudioSource>();
		soundManager.musicSource = sound.AddComponent<AudioSource>();
		Make("EventSystem", null).AddComponent<EventSystem>();
		// LeanTouch's Update turns the positions that Finger reports into finger events, so
		// without this object a swipe or drag does nothing.
		Make("LeanTouch", null).AddComponent<LeanTouch>();

		NPSettings.Billing.Products = new[]
		{
			new BillingProduct { ProductIdentifier = StoreManager.OMI_BOMBS_1, Price = 0.99f, IsConsumable = true },
			new BillingProduct { ProductIdentifier = StoreManager.OMI_THEMES_TILES, Price = 1.99f, IsConsumable = false }
		};
	}

	/// <summary>
	/// The parent is set through transform.parent, which keeps the world position. Setting active
	/// to false also makes the object's whole subtree inactive in the hierarchy.
	/// </summary>
	private static GameObject Make(string name, GameObject parent, bool active = true)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.SetActive(active);
		return go;
	}

	private static GameObject Svg(string name, GameObject parent)
	{
		GameObject go = Make(name, parent);
		go.AddComponent<SVGRenderer>();
		return go;
	}

	private static GameObject Particles(string name, GameObject parent, float duration)
	{
		GameObject go = Make(name, parent);
		go.AddComponent<ParticleSystem>().duration = duration;
		go.AddComponent<ParticleDead>();
		return go;
	}

	private static AudioClip Clip(string name)
	{
		return new AudioClip { name = name };
	}

	/// <summary>A panel of the canvas with its buttons.</summary>
	private GameObject Panel(string name, params (int nr, string label)[] panelButtons)
	{
		GameObject panel = Make(name, canvas);
		foreach (var (nr, label) in panelButtons)
		{
			Register(nr, Make(label, panel).AddComponent<Button>());
		}
		return panel;
	}

	/// <summary>Wires the button to GameManager.OnButtonClick with its number.</summary>
	private void Register(int nr, Button button)
	{
		if (!buttons.ContainsKey(nr)) buttons[nr] = new List<Button>();
		buttons[nr].Add(button);
		button.onClick.AddListener(() => manager.OnButtonClick(nr));
	}

	/// <summary>A settings toggle that flips as it is clicked, then calls OnButtonClick with its number.</summary>
	private void Switch(string name, int nr)
	{
		Toggle toggle = AddToggle(name, content, null);
		Button button = toggle.gameObject.AddComponent<Button>();
		button.onClick.AddListener(() => toggle.isOn = !toggle.isOn);
		Register(nr, button);
	}

	private Text AddText(string name, GameObject parent)
	{
		Text text = Make(name, parent).AddComponent<Text>();
		texts.Add(text);
		return text;
	}

	private Toggle AddToggle(string name, GameObject parent, ToggleGroup group)
	{
		Toggle toggle = Make(name, parent).AddComponent<Toggle>();
		toggle.group = group;
		toggles.Add(toggle);
		return toggle;
	}

	public void Wait(float seconds)
	{
		// Stopping half a frame early keeps float drift from adding a frame. For 3 s, t reaches
		// 2.9667 < 2.9833 and the 90th frame runs; at 3.0 the loop stops. An argument of half a
		// frame or less runs no frames.
		for (float t = 0f; t < seconds - FrameTime / 2; t += FrameTime)
		{
			Engine.RunFrame(FrameTime);
		}
	}

	/// <summary>One finger through the touch stand-in: down at from, moved to to in steps frames, then lifted.</summary>
	public void Finger(Vector2 from, Vector2 to, int steps)
	{
		LeanTouch.SetFinger(0, from, true);
		Engine.RunFrame(FrameTime);
		for (int i = 1; i <= steps; i++)
		{
			LeanTouch.SetFinger(0, new Vector2(from.x + (to.x - from.x) * i / steps, from.y + (to.y - from.y) * i / steps), i < steps);
			Engine.RunFrame(FrameTime);
		}
	}

	/// <summary>Clicks what the command names and runs 3 s; false for quit.</summary>
	public bool Run(string command)
	{
		// Words after the second one are ignored.
		string[] words = command.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string verb = words.Length > 0 ? words[0] : "";
		string arg = words.Length > 1 ? words[1] : "";
		var center = new Vector2(Screen.width / 2f, Screen.height / 2f);
		switch (verb)
		{
			case "quit":
				return false;
			// A when clause that fails falls through to default. For example, "button x" prints
			// the usage and does not wait.
			case "button" when int.TryParse(arg, out int nr):
				Click(buttons.ContainsKey(nr) ? buttons[nr].FirstOrDefault(b => b.gameObject.activeInHierarchy) : null, "button " + nr);
				break;
			case "click":
				Click(GameObject.Find(arg)?.GetComponent<Button>(), arg);
				break;
			case "theme" when int.TryParse(arg, out int theme):
				// Numbers are counted from zero: "theme 0" selects buttonSelect1Theme and calls
				// OnThemeClick(0).
				Choose("buttonSelect" + (theme + 1) + "Theme", manager.Lock1Panel, () => manager.OnThemeClick(theme));
				break;
			case "tiles" when int.TryParse(arg, out int style):
				Choose("buttonSelect" + (style + 1) + "Tile", manager.Lock2Panel, () => manager.OnTilesClick(style));
				break;
			case "help" when arg == "on" || arg == "off":
				// The help panel's toggle is used while that panel is open; otherwise the Settings
				// toggle is used.
				Toggle help = manager.HelpPanelGUI.activeInHierarchy ? helpPanelHelp : settingsHelp;
				if (!help.gameObject.activeInHierarchy)
				{
					Console.WriteLine("helpOnOff is not on the screen");
					break;
				}
				help.isOn = arg == "on";
				manager.OnButtonClicHelp(help.isOn);
				break;
			case "swipe" when Directions.ContainsKey(arg):
				Vector2 d = Directions[arg];
				// The finger moves 300 pixels from the screen centre, with up as +y. This is well
				// over the 50 px that a swipe needs.
				Finger(center, new Vector2(center.x + d.x * 300f, center.y + d.y * 300f), 3);
				break;
			// The invariant culture makes "1.5" parse the same way in every locale.
			case "drag" when float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float dy):
				Finger(center, new Vector2(center.x, center.y + dy), 20);
				break;
			case "wait" when float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
				Wait(seconds);
				break;
			default:
				Console.WriteLine("commands: button N, click NAME, theme N, tiles N, help on|off, swipe up|down|left|right, drag DY, wait S, quit");
				// Returning here skips Wait(3f), so an unknown command does not advance game time.
				return true;
		}
		// Every handled command, even one that reports "not on the screen", is followed by 90
		// frames.
		Wait(3f);
		return true;
	}

	private static readonly Dictionary<string, Vector2> Directions = new Dictionary<string, Vector2>
	{
		{ "up", new Vector2(0f, 1f) }, { "down", new Vector2(0f, -1f) }, { "left", new Vector2(-1f, 0f) }, { "right", new Vector2(1f, 0f) }
	};

	private void Click(Button button, string what)
	{
		if (button == null) Console.WriteLine(what + " is not on the screen");
		else if (!UnderHelpPanel(button.gameObject, what)) button.onClick.Invoke();
	}

	/// <summary>True, saying so, when the open help panel lies over the control and takes the click.</summary>
	private bool UnderHelpPanel(GameObject control, string what)
	{
		if (!manager.HelpPanelGUI.activeInHierarchy) return false;
		for (Transform t = control.transform; t != null; t = t.parent)
		{
			if (t == manager.HelpPanelGUI.transform) return false;
		}
		Console.WriteLine(what + " is under the help panel");
		return true;
	}

	/// <summary>Turns on a theme or tile toggle; a lock lying over it takes the click instead.</summary>
	private void Choose(string toggleName, GameObject lockPanel, Action choose)
	{
		GameObject toggle = GameObject.Find(toggleName);
		if (toggle == null) Console.WriteLine(toggleName + " is not on the screen");
		else if (UnderHelpPanel(toggle, toggleName)) return;
		else if (!toggleName.StartsWith("buttonSelect1") && lockPanel.activeInHierarchy) Console.WriteLine(toggleName + " is locked: buy themes and tiles first");
		else
		{
			toggle.GetComponent<Toggle>().isOn = true;
			choose();
		}
	}

	/// <summary>What the screen shows, read from the scene alone.</summary>
	public string Show()
	{
		var s = new StringBuilder();
		s.AppendLine(string.Format(CultureInfo.InvariantCulture, "--- screen at {0:0.0} s ---", Time.time));
		// Panels are filtered by activeSelf, so a panel whose own flag is on is listed even if
		// something above it is off. Texts and toggles are filtered by activeInHierarchy instead.
		s.AppendLine("panels: " + string.Join(", ", Children(canvas).Where(p => p.activeSelf && p.name != "Wait" && p.name != "szachownicaGUI").Select(p => p.name)));
		if (GameObject.Find("Wait") != null) s.AppendLine("wait spinner turning");
		Color c = manager.background.GetComponent<SVGRenderer>().color;
		s.AppendLine("background: " + Hex(c));
		if (manager.Themes.activeInHierarchy)
		{
			s.AppendLine("decoration: " + string.Join(", ", Children(manager.Themes).Where(t => t.activeSelf)
				.Select(t => t.name + (Children(t).Any(p => p.activeSelf) ? " with particles" : ""))));
		}
		foreach (Text text in texts.Where(t => t.gameObject.activeInHierarchy)) s.AppendLine(text.gameObject.name + ": " + text.text);
		foreach (Toggle toggle in toggles.Where(t => t.gameObject.activeInHierarchy)) s.AppendLine(toggle.gameObject.name + ": " + (toggle.isOn ? "on" : "off"));
		// This is the world position, that is, the sum of Content's local position and its
		// parents' positions.
		if (content.activeInHierarchy) s.AppendLine("settings scrolled to " + content.transform.position);
		// FindChild also finds inactive children, so this lookup cannot return null as long as the
		// icon exists.
		GameObject bomb = manager.BoardPanelGUI.transform.FindChild("bombBBP").gameObject;
		if (bomb.activeInHierarchy) s.AppendLine("bomb icon: frame " + bomb.GetComponent<SVGFrameAnimator>().frameIndex + ", " + Hex(bomb.GetComponent<SVGImage>().color));
		if (manager.BoardPlace.activeInHierarchy) s.Append(Board());
		return s.ToString();
	}

	/// <summary>
	/// The 8x8 board, top row first: each cell's tile kind (1 to 4, . for none), then @ for the player or + for a
	/// preview of the next tile.
	/// </summary>
	public string Board()
	{
		var kinds = new int[GameData.boardX, GameData.boardY];
		var previews = new bool[GameData.boardX, GameData.boardY];
		foreach (GameObject go in Children(manager.boardParent))
		{
			Tile tile = go.GetComponent<Tile>();
			if (tile == null) continue;
			// The cast to int truncates the position.
			int x = (int)tile.posInBoard.x, y = (int)tile.posInBoard.y;
			float scale = go.transform.localScale.x;
			if (scale > 0.75f) kinds[x, y] = tile.value;
			else if (scale > 0.25f) previews[x, y] = true;
		}
		Vector2 player = manager.playerPref.GetComponent<Player>().posInBoard;
		var s = new StringBuilder();
		for (int y = GameData.boardY - 1; y >= 0; y--)
		{
			for (int x = 0; x < GameData.boardX; x++)
			{
				bool here = manager.gameStart && x == (int)player.x && y == (int)player.y;
				// Each cell takes three characters: the kind or '.', then '@' or '+' or a space,
				// then a space. '@' wins over '+', and the player is marked only once gameStart is
				// true. Example: "2@ ".
				s.Append(kinds[x, y] > 0 ? kinds[x, y].ToString() : ".").Append(here ? '@' : previews[x, y] ? '+' : ' ').Append(' ');
			}
			s.AppendLine();
		}
		return s.ToString();
	}

	/// <summary>
	/// Only direct children are returned, inactive ones included, in the order they were attached.
	/// </summary>
	public static IEnumerable<GameObject> Children(GameObject parent)
	{
		for (int i = 0; i < parent.transform.childCount; i++) yield return parent.transform.GetChild(i).gameObject;
	}

	private static string Hex(Color c)
	{
		// The channels come out in the order R, G, B, A, each as two hex digits. Rounding is to
		// the nearest even number, so 0.5 gives 127.5, which rounds to 128, written "80". White
		// gives FFFFFFFF.
		return string.Concat(new[] { c.r, c.g, c.b, c.a }.Select(v => ((int)Math.Round(v * 255)).ToString("X2")));
	}
}
