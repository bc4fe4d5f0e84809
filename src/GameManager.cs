/*
 * Runs a grid tile-matching game in a Unity scene. A player piece on a GameData.boardX by
 * GameData.boardY board drops a random tile on its cell, shows half-size preview tiles on the free
 * neighbouring cells (wrapping at the edges), and on a swipe moves and commits the preview it
 * lands on. After each move or placement, runs of three or more equal values in a row or column
 * are scored and removed, with the value grid `board` and the object grid `tiles` kept in step.
 * When no neighbour is free, the bomb button blinks if bombs remain; otherwise an end-game window
 * slides in. Screen changes go through Mask, which covers the screen, swaps panels by openPanelNr
 * and openedPanelNr, then uncovers it. iTween calls OnPutTile, OnCompleteMaskOpen, setScoreText
 * and the other callbacks by their string names, so those names must not change.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using Lean;
using SVGImporter;

using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Scene-wide controller, also reachable as a lazily found singleton through `instance`; Awake
/// keeps its object alive across scene loads.
/// </summary>
public class GameManager : MonoBehaviour {

    /// <summary>
    /// Used as the live player object: InitGame takes its Player component, and PutTile and
    /// GenTileView read its world position.
    /// </summary>
    public GameObject playerPref;
    /// <summary>
    /// PutViewTiles hides all four arrows on every call, then shows only those whose neighbouring
    /// cell is free.
    /// </summary>
    public GameObject playerArrowT;
    public GameObject playerArrowB;
    public GameObject playerArrowL;
    public GameObject playerArrowR;

    private Player player;

    public GameObject boardParent;
    /// <summary>
    /// Tile prefabs indexed by tile value minus one. PutTile and GenTileView pick only from the
    /// first GameData.tilesAvail entries, so four entries are needed once the score passes 200.
    /// </summary>
    public GameObject[] tilesPref;
    public GameObject leavesPar;
    public GameObject snowPar;
    public GameObject elementsPar;

    /// <summary>
    /// OnFingerDrag moves this object to follow the finger.
    /// </summary>
    public GameObject swipePref;

    /// <summary>
    /// Full-screen cover that the Mask transition scales between 1 and 240.
    /// </summary>
    public GameObject mask;
    public GameObject particleBoom;
    /// <summary>
    /// Effect spawned at the player's position when a bomb is used.
    /// </summary>
    public GameObject bombZone;
    

    public Text scoreText;
    public Text bestScoreText;

    /// <summary>
    /// SetTheme recolours both of these. szachownicaGUI is shown with the home, pause, game-over,
    /// best and settings panels.
    /// </summary>
    public GameObject szachownicaBoard;
    public GameObject szachownicaGUI;
    public GameObject background;

    public GameObject Themes;

    public GameObject BoardPlace;
    public GameObject BoardPanelGUI;
    public GameObject HomePanelGUI;
    public GameObject PausePanelGUI;
    public GameObject GameOverPanelGUI;
    public GameObject SettingsPanelGUI;
    public GameObject BestPanelGUI;
    public GameObject BuyPanelGUI;
    public GameObject HelpPanelGUI;
    public GameObject windowEndGame;
    public GameObject windowBuyBombs;
    /// <summary>
    /// OnThemesBuy and OnThemesRefunded toggle these objects and move ThemesTilesPanel.
    /// </summary>
    public GameObject Lock1Panel;
    public GameObject Lock2Panel;
    public GameObject BuySettingsButon;
    public GameObject ThemesTilesPanel;

    /// <summary>
    /// Filled with product prices from StoreManager when the settings panel or the buy-bombs window
    /// opens.
    /// </summary>
    public GameObject PriceTilesThemes;
    public GameObject PriceBombs;
   

    public AudioClip[] moveAudio;
    public AudioClip lockAudio;
    public AudioClip[] succesAudio;
    public AudioClip bestScoreAudio;
    public AudioClip bombAudio;
    public AudioClip buttonAudio;
    public AudioClip hitBombAudio;
    /// <summary>
    /// True from the end of StartGame until ClearGame, GameOver or the exit button; OnFingerSwipe
    /// ignores swipes while it is false.
    /// </summary>
    [HideInInspector]
    public bool gameStart = false;
    /// <summary>
    /// True from Mask until OnCompleteMaskClose, so swipes are ignored during a screen change.
    /// </summary>
    [HideInInspector]
    public bool maskVisible = false;

    /// <summary>
    /// Awake never assigns this field, so isActive stays false until the instance getter has run
    /// once.
    /// </summary>
    public static GameManager _instance = null;
    public static bool isActive { get { return _instance != null; } }
    public static GameManager instance
    {
        get
        {
            if (_instance == null)
            {
                // An existing GameManager in the scene is used first. Only when none exists is a
                // new persistent object made, and that component has none of the inspector
                // references set.
                _instance = FindObjectOfType(typeof(GameManager)) as GameManager;
                if (_instance == null)
                {
                    GameObject singletonManager = new GameObject("_gamemanager");
                    DontDestroyOnLoad(singletonManager);
                    _instance = singletonManager.AddComponent<GameManager>();
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// Cell values indexed [x][y]: 0 means empty, 1 to 4 is the tile type (prefab index plus one).
    /// GetBoardValue reports -1 for cells off the board.
    /// </summary>
    private int[][] board;
    /// <summary>
    /// Tile objects on the same [x][y] grid as board; a slot is null wherever no committed tile
    /// stands.
    /// </summary>
    private GameObject[][] tiles;
    /// <summary>
    /// Four preview slots in the order top, right, bottom, left. PutViewTiles fills them;
    /// SetNewTile and ClearTileView empty them.
    /// </summary>
    private GameObject[] tilesView;
    private Vector2 lastSwipeDelta = new Vector2();
    /// <summary>
    /// Unit step along one axis, taken from the last swipe and passed to Player.NewDirection.
    /// </summary>
    private Vector2 moveDirection = new Vector2();

    /// <summary>
    /// Each of these keeps z at 1, so the scale tweens only change x and y.
    /// </summary>
    private Vector3 zeroScale = new Vector3(0, 0, 1f);
    private Vector3 halfScale = new Vector3(0.5f, 0.5f, 1f);
    private Vector3 oneScale = new Vector3(1f, 1f, 1f);
    /// <summary>
    /// openPanelNr is the panel the next Mask will open, and openedPanelNr the one currently shown.
    /// Both use 0 home, 1 board, 2 pause, 3 game over, 4 best, 5 settings, and -1 none.
    /// </summary>
    private int openPanelNr = -1;
    private int openedPanelNr = -1;

    /// <summary>
    /// Set while a newly put tile grows in. It blocks swipes until OnPutTile clears it or the
    /// 2-second timeout in OnFingerSwipe does.
    /// </summary>
    private bool isTilePut = false;
    /// <summary>
    /// True only while the board panel is up with no help panel over it.
    /// </summary>
    private bool isGameVisible = false;

    /// <summary>
    /// Shared list of matched cells. TestBoard and TestBombZone fill it and clear it after removal,
    /// so it is empty between calls.
    /// </summary>
    private List<Vector2> hits = new List<Vector2>();

    /// <summary>
    /// Bomb radius: cells up to 1 away on each axis, a 3 by 3 block.
    /// </summary>
    private int bombZoneSize = 1;
    /// <summary>
    /// Remaining repeats of the bomb blink. OnBombBlinkComplete restores it to 4 after a sequence,
    /// which gives five blinks per sequence.
    /// </summary>
    private int bombBlink = 4;

    private SVGImage bombImage;
    /// <summary>
    /// Time.fixedTime of the last PutTile, used for the 2-second swipe unlock.
    /// </summary>
    private float tilePutTime = 0;

    /// <summary>
    /// Tile style the tiles on the board currently show; CheckTileType compares it with
    /// GameData.tileSelected.
    /// </summary>
    private int oldTileSelected;

    #region Unity

    void Awake()
    {
        // Keeps this object, and the game state it holds, across scene loads.
        DontDestroyOnLoad(gameObject);

        // Starts the anti-cheat detector with OnObscuredTypeCheatingDetected as its callback, and
        // sets a new crypto key for ObscuredInt values before any game state is built.
        CodeStage.AntiCheat.Detectors.ObscuredCheatingDetector.StartDetection(OnObscuredTypeCheatingDetected);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredInt.SetNewCryptoKey(777879);

        InitGame();
    }

    /// <summary>
    /// Callback for the cheating detector; it only writes a log entry.
    /// </summary>
    void OnObscuredTypeCheatingDetected()
    {
        Debug.Log(".|..");
       
    }

    /// <summary>
    /// Subscribes to LeanTouch's static events. OnDisable removes the same handlers, so a disabled
    /// or destroyed manager is no longer called.
    /// </summary>
    protected virtual void OnEnable()
    {
        LeanTouch.OnFingerSwipe += OnFingerSwipe;
        LeanTouch.OnFingerDrag += OnFingerDrag;
    }

    protected virtual void OnDisable()
    {
        LeanTouch.OnFingerSwipe -= OnFingerSwipe;
        LeanTouch.OnFingerDrag -= OnFingerDrag;
    }

    #endregion

    #region Game

    /// <summary>
    /// Parents the player under boardParent, so its transform is placed relative to the board.
    /// </summary>
    private void InitGame()
    {
        player = playerPref.GetComponent<Player>();
        player.transform.parent = boardParent.transform;
    }

    // Use this for initialization
    void Start () {

        // On WebGL builds, GameData.clearPrefs runs before any of the code below reads GameData.
        if (Application.platform == RuntimePlatform.WebGLPlayer)
        {
            GameData.clearPrefs();
        }

        // Every screen starts hidden. The Mask below then opens the home panel (openPanelNr 0),
        // and nothing is closed first because openedPanelNr is still -1.
        BoardPanelGUI.SetActive(false);
        HomePanelGUI.SetActive(false);
        PausePanelGUI.SetActive(false);
        GameOverPanelGUI.SetActive(false);
        SettingsPanelGUI.SetActive(false);
        BestPanelGUI.SetActive(false);
        windowEndGame.SetActive(false);
        windowBuyBombs.SetActive(false);
        Themes.SetActive(false);

        // Applies the stored theme colours before the first panel appears.
        SetTheme(GameData.themeSelected);

        openPanelNr = 0;
        Mask();
    }
	
	// Update is called once per frame
	void Update () {
        
    }

    /// <summary>
    /// Allocates the jagged value grid, xb wide and yb tall. StartGame calls this only while board
    /// is still null and reuses the grid through ClearBoard afterwards.
    /// </summary>
    private void InitBoard(int xb, int yb)
    {
        board = new int[xb][];
        for (int x = 0; x < xb; ++x)
        {
            board[x] = new int[yb];
        }

        for (int x = 0; x < xb; ++x)
        {
            for (int y = 0; y < yb; ++y)
            {
                board[x][y] = 0;
            }
        }
    }

    /// <summary>
    /// Zeros every cell; the grid must already be at least xb by yb.
    /// </summary>
    private void ClearBoard(int xb, int yb)
    {
        for(int x = 0; x < xb; ++x)
        {
            for(int y = 0; y < yb; ++y)
            {
                board[x][y] = 0;
            }
        }
    }

    /// <summary>
    /// Allocates empty tile slots, which PutTile and SetNewTile later fill.
    /// </summary>
    private void InitTilesBoard(int xb, int yb)
    {
        tiles = new GameObject[xb][];
        for (int x = 0; x < xb; ++x)
        {
            tiles[x] = new GameObject[yb];
        }
    }

    /// <summary>
    /// Destroys every committed tile and nulls its slot, so the next game starts with an empty
    /// grid.
    /// </summary>
    private void ClearTilesBoard(int xb, int yb)
    {
        for (int x = 0; x < xb; ++x)
        {
            for (int y = 0; y < yb; ++y)
            {
                GameObject t = tiles[x][y];
                if(t != null)
                {
                    Destroy(t);
                    tiles[x][y] = null;
                }
            }
        }
    }

    /// <summary>
    /// One preview slot per direction.
    /// </summary>
    private void InitTileView()
    {
        tilesView = new GameObject[4];
    }

    /// <summary>
    /// Empties each slot at once, then shrinks the old preview over 0.3 s and hands it to
    /// Tile.DeleteTile with the same 0.3 s. The slot can therefore be refilled while the old object
    /// animates out.
    /// </summary>
    private void ClearTileView()
    {
        for(int i = 0; i < 4; ++i)
        {
            GameObject t = tilesView[i];
            if(t != null)
            {
                tilesView[i] = null;
                
                iTween.ScaleTo(t, iTween.Hash("scale", zeroScale, "easeType", "easeInOutExpo", "time", 0.3f));
                t.GetComponent<Tile>().DeleteTile(0.3f, -1);
                
            }
        }
    }

    /// <summary>
    /// Restyles existing tiles only when the selected tile style has changed since oldTileSelected
    /// was stored, and stores the new one.
    /// </summary>
    private void CheckTileType()
    {
        if(oldTileSelected != GameData.tileSelected)
        {
            ChangeTileType(GameData.boardX, GameData.boardY);
            oldTileSelected = GameData.tileSelected;
        }
    }

    /// <summary>
    /// Re-applies GameData.tileSelected to every committed tile and every live preview.
    /// </summary>
    private void ChangeTileType(int xb, int yb)
    {
        for (int x = 0; x < xb; ++x)
        {
            for (int y = 0; y < yb; ++y)
            {
                GameObject t = tiles[x][y];
                if (t != null)
                {
                    t.GetComponent<Tile>().SetTypeGraphic(GameData.tileSelected);
                }
            }
        }

        for (int i = 0; i < 4; ++i)
        {
            GameObject t = tilesView[i];
            if (t != null)
            {
                t.GetComponent<Tile>().SetTypeGraphic(GameData.tileSelected);
            }
        }
    }

    /// <summary>
    /// Ends a game and empties the grids and previews. Each step is guarded because this can run
    /// before the first StartGame. GameOver and the exit button invoke it after 0.5 s, when the
    /// mask has finished growing over the screen.
    /// </summary>
    public void ClearGame()
    {
        gameStart = false;
        if (board != null)
        {
            ClearBoard(GameData.boardX, GameData.boardY);
        }
        if (tiles != null)
        {
            ClearTilesBoard(GameData.boardX, GameData.boardY);
        }
        if (tilesView != null)
        {
            ClearTileView();
        }
     
    }
    
    /// <summary>
    /// Begins a new game; the play button invokes it 1 s after starting Mask, once the board panel
    /// is open. It resets tile variety to two types, clears score and hit count, and records the
    /// current tile style for CheckTileType.
    /// </summary>
    public void StartGame()
    {
        GameData.tilesAvail = 2;

        oldTileSelected = GameData.tileSelected;
        scoreText.text = "0";
        GameData.score = 0;
        GameData.hits = 0;
        
        if (board != null)
        {
            ClearBoard(GameData.boardX, GameData.boardY);
        }
        else
        {
            InitBoard(GameData.boardX, GameData.boardY);
        }

        if (tiles != null)
        {
            ClearTilesBoard(GameData.boardX, GameData.boardY);
        }
        else
        {
            InitTilesBoard(GameData.boardX, GameData.boardY);
        }

        // Places the player on a random cell, facing a random axis direction.
        player.SetStartPosition(GenStartPos());
        player.SetDirectionMove(GenDirectionMove());

        // Resets the bomb button's tint, which BlinkBomb animates, to white for the new game.
        BoardPanelGUI.transform.FindChild("bombBBP").GetComponent<SVGImage>().color = new Color(1f, 1f, 1f);

        // Puts the first tile under the player. Its OnPutTile callback runs the match check and
        // shows the first previews.
        PutTile(playerPref);

        // Set last, so swipes are accepted only once the grids and the first tile exist; isTilePut
        // still blocks them until that tile has grown in.
        gameStart = true;
    }

    /// <summary>
    /// Random.Range with int bounds excludes the upper bound, so with boardX 6 the x coordinate is
    /// 0 to 5.
    /// </summary>
    private Vector2 GenStartPos()
    {
        Vector2 startPos = new Vector2();

        int x = UnityEngine.Random.Range(0, GameData.boardX);
        int y = UnityEngine.Random.Range(0, GameData.boardY);

        startPos.Set(x, y);

        return startPos;
    }

    /// <summary>
    /// Random.Range(0, 4) yields 0 to 3, choosing up, down, right or left with equal chance.
    /// </summary>
    private Vector2 GenDirectionMove()
    {
        Vector2 dirMove = new Vector2();

        int nr = UnityEngine.Random.Range(0, 4);

        switch (nr)
        {
            case 0:
                dirMove.Set(0, 1);
                break;
            case 1:
                dirMove.Set(0, -1);
                break;
            case 2:
                dirMove.Set(1, 0);
                break;
            case 3:
                dirMove.Set(-1, 0);
                break;
        }

        return dirMove; 
    }

    /// <summary>
    /// Drops a random tile on the player's current cell. It records the value nr+1 in board, stores
    /// the object in tiles, and grows it from zero over 0.5 s after a 0.3 s delay; iTween then
    /// calls OnPutTile on this object. isTilePut and tilePutTime are set first, so swipes stay
    /// blocked during the animation.
    /// </summary>
    private void PutTile(GameObject pl)
    {
        isTilePut = true;
        tilePutTime = Time.fixedTime;

        Vector3 pos;
        GameObject go;
        Player pla;
        pos = pl.transform.position;
        pos.z = 0;
        // The type comes from the first tilesAvail prefabs. With tilesAvail 2, nr is 0 or 1 and is
        // stored as 1 or 2.
        int nr = UnityEngine.Random.Range(0, GameData.tilesAvail);
        go = Instantiate(tilesPref[nr], pos, Quaternion.identity) as GameObject;
        go.transform.parent = boardParent.transform;
        pla = pl.GetComponent<Player>();
        SetBoardValue((int)pla.posInBoard.x, (int)pla.posInBoard.y, nr + 1);

        Tile t = go.GetComponent<Tile>();
        t.SetPosInBoard((int)pla.posInBoard.x, (int)pla.posInBoard.y, nr + 1);
        t.SetTypeGraphic(GameData.tileSelected);

        tiles[(int)pla.posInBoard.x][(int)pla.posInBoard.y] = go;
        iTween.ScaleFrom(go, iTween.Hash("scale", zeroScale, "easeType", "easeInOutExpo", "time", 0.5f, "delay", 0.3f, "oncomplete", "OnPutTile", "oncompletetarget", gameObject));
       
    }

    /// <summary>
    /// Rebuilds the previews around the player. For each neighbour, wrapping to the opposite edge,
    /// it creates a preview and shows its arrow if that cell is empty. Returns true when at least
    /// one neighbour is free, which TestGameOver reads as moves remaining.
    /// </summary>
    private bool PutViewTiles()
    {
        Player pla;
        int x, y;
        bool del = false;
        pla = playerPref.GetComponent<Player>();
        if(tilesView != null)
        {
            ClearTileView();
        }
        else
        {
            InitTileView();
        }
        playerArrowT.SetActive(false);
        playerArrowB.SetActive(false);
        playerArrowL.SetActive(false);
        playerArrowR.SetActive(false);
        x = (int)pla.posInBoard.x;
        // Wrap example: with boardY 5 and the player at y 4, the top neighbour is y 0.
        y = (int)pla.posInBoard.y + 1;
        if (y >= GameData.boardY) y = 0;
        // GetBoardValue returns 0 only for an empty cell on the board.
        if (GetBoardValue(x, y) == 0)
        {
            tilesView[0] = GenTileView(x, y);
            playerArrowT.SetActive(true);
            del = true;
        }
       
        x = (int)pla.posInBoard.x + 1;
        y = (int)pla.posInBoard.y; 
        if (x >= GameData.boardX) x = 0;
        if (GetBoardValue(x, y) == 0)
        {
            tilesView[1] = GenTileView(x, y);
            playerArrowR.SetActive(true);
            del = true; 
        }
      
        x = (int)pla.posInBoard.x;
        y = (int)pla.posInBoard.y - 1;
        if (y < 0) y = GameData.boardY - 1;
        if (GetBoardValue(x, y) == 0)
        {
            tilesView[2] = GenTileView(x, y);
            playerArrowB.SetActive(true);
            del = true;
        }
        
        x = (int)pla.posInBoard.x - 1; 
        y = (int)pla.posInBoard.y;
        if (x < 0) x = GameData.boardX - 1;
        if (GetBoardValue(x, y) == 0)
        {
            tilesView[3] = GenTileView(x, y);
            playerArrowL.SetActive(true); 
            del = true;
        }
        
        return del;
    }

    /// <summary>
    /// Makes a preview tile of random type at the player's world position and grows it from zero to
    /// half scale over 0.3 s. Its posInBoard is set to the neighbouring cell (x, y) it stands for,
    /// with value nr+1, so SetNewTile can match it later.
    /// </summary>
    private GameObject GenTileView(int x, int y)
    {
        Vector3 pos;
        GameObject go;
        pos = playerPref.transform.position;
        pos.z = 0;
        int nr = UnityEngine.Random.Range(0, GameData.tilesAvail);
        go = Instantiate(tilesPref[nr], pos, Quaternion.identity) as GameObject;
        go.transform.parent = boardParent.transform;
        go.transform.localScale = zeroScale;
        iTween.ScaleTo(go, iTween.Hash("scale", halfScale, "easeType", "easeInOutExpo", "time", 0.3f));
        Tile t = go.GetComponent<Tile>();
        t.SetTypeGraphic(GameData.tileSelected);
        t.SetPosInBoard(x, y, nr + 1);
        return go;
    }
    
    /// <summary>
    /// Commits the preview whose posInBoard equals the player's posInBoard after TranslatePlayer.
    /// It writes the preview's value into board, moves the object into tiles, grows it to full
    /// scale and frees its slot. The break commits at most one preview; if none matches, nothing
    /// changes.
    /// </summary>
    private void SetNewTile()
    {
        GameObject go;
        Tile t;

        for (int i = 0; i < 4; ++i)
        {
            go = tilesView[i];
            if (go == null) continue;
            t = go.GetComponent<Tile>();
            if (t.posInBoard.x == player.posInBoard.x && t.posInBoard.y == player.posInBoard.y)
            {
                SetBoardValue((int)player.posInBoard.x, (int)player.posInBoard.y, t.value);                
                tiles[(int)player.posInBoard.x][(int)player.posInBoard.y] = go;
                iTween.ScaleTo(go, iTween.Hash("scale", oneScale, "easeType", "easeInOutExpo", "time", 0.3f));
                tilesView[i] = null;
                break;
            }
        }
    }

    /// <summary>
    /// Bounds-checked read that returns -1 for any cell off the board. TranslatePlayer therefore
    /// treats an off-board target as blocked.
    /// </summary>
    private int GetBoardValue(int x, int y)
    {
        if(x >= 0 && x < GameData.boardX && y >= 0 && y < GameData.boardY)
        {
            return board[x][y];
        }
        return -1;
    }

    /// <summary>
    /// Writes outside the board are ignored. The default value of 0 empties a cell.
    /// </summary>
    private void SetBoardValue(int x, int y, int value = 0)
    {
        if (x >= 0 && x < GameData.boardX && y >= 0 && y < GameData.boardY)
        {
            board[x][y] = value;
        }
    }

    private void NewPlayerDirection()
    {
        player.NewDirection(moveDirection);
        
    }

    /// <summary>
    /// Moves the player only when the next cell is empty (value 0). An occupied cell, or one off
    /// the board (-1), locks the player and plays the lock sound instead.
    /// </summary>
    private void TranslatePlayer()
    {
        Vector2 pos = player.GetNextPosInBoard();

        int value = GetBoardValue((int)pos.x, (int)pos.y);
        
        if (value == 0)
        {
            player.TranslatePlayer();
            SoundManager.instance.RandomizeSfx(moveAudio);
        }
        else
        {
            player.LockPlayer();
            SoundManager.instance.PlaySingle(lockAudio);
        }
    }

    /// <summary>
    /// Finds vertical and horizontal runs of three or more equal nonzero values, then scores and
    /// removes them; returns true when anything was removed. leng counts how many cells in a row
    /// repeated the previous value, so a run of three reaches leng 2.
    /// </summary>
    private bool TestBoard()
    {
        int leng = 0;
        int value = 0;
        int oldVal = 0;
        int endPos = 0;

        for (int x = 0; x < GameData.boardX; ++x)
        {
            oldVal = 0;
            leng = 0;
            for (int y = 0; y < GameData.boardY; ++y)
            {
                value = board[x][y];
                
                if (value > 0)
                {
                    if (value == oldVal)
                    {
                        leng++;
                        endPos = y;
                    }
                    else
                    {
                        // A different value ends a run, whose cells are y-leng-1 through y-1.
                        // Example: values 3,3,3 at y 0 to 2 and 1 at y 3 give leng 2 here and add
                        // y 0, 1 and 2.
                        if(leng >= 2)
                        {
                            for (int a = y - leng; a <= y; ++a)
                            {
                                hits.Add(new Vector2(x, a - 1));
                            }
                        }
                        leng = 0;
                    }
                }
                else
                {
                    // An empty cell also ends a run and adds the same range of cells.
                    if(leng >= 2)
                    {
                        for (int a = y - leng; a <= y; ++a)
                        {
                            hits.Add(new Vector2(x, a - 1));
                        }
                    }
                    leng = 0;
                }

                oldVal = value;
            }

            // A run that reaches the end of the column is added from endPos-leng to endPos, where
            // endPos is the last cell that extended it. Example: equal values at y 2 to 4 on a
            // board 5 tall give leng 2 and endPos 4, so cells 2 to 4 are added.
            if(leng >= 2)
            {
                for (int a = endPos - leng; a <= endPos; ++a)
                {
                    hits.Add(new Vector2(x, a));
                }
            }
        }

        // The same scan along each row, with x and y swapped.
        for (int y = 0; y < GameData.boardY; ++y)
        {
            oldVal = 0;
            leng = 0;
            for (int x = 0; x < GameData.boardX; ++x)
            {
                value = board[x][y];

                if (value > 0)
                {
                    if (value == oldVal)
                    {
                        leng++;
                        endPos = x;
                    }
                    else
                    {
                        if (leng >= 2)
                        {
                            for (int a = x - leng; a <= x; ++a)
                            {
                                hits.Add(new Vector2(a - 1, y));
                            }
                            
                        }
                        leng = 0;
                    }
                }
                else
                {
                    if (leng >= 2)
                    {
                        for (int a = x - leng; a <= x; ++a)
                        {
                            hits.Add(new Vector2(a - 1, y));
                        }
                    }
                    leng = 0;
                }

                oldVal = value;
            }

            if (leng >= 2)
            {
                for (int a = endPos - leng; a <= endPos; ++a)
                {
                    hits.Add(new Vector2(a, y));
                }
            }
        }

        // A cell in both a row run and a column run is listed twice. It counts twice in hits.Count
        // and the score, but RemoveHits finds its slot already null on the second entry. At 2
        // points per entry, a single run of three scores 6.
        if (hits.Count > 0)
        {
            SetScore(hits.Count * 2);
            RemoveHits(hits);
            hits.Clear();
            
            SoundManager.instance.RandomizeSfx(succesAudio);
            return true;
        }
        return false;
        

    }

    /// <summary>
    /// Empties every listed cell and staggers the tile removals. The i-th tile removed waits 0.1*i
    /// s, then shrinks over 0.3 s, and DeleteTile gets the matching times. Example with three
    /// tiles: delays of 0, 0.1 and 0.2 s, with the last done at 0.5 s. GameData.hits counts only
    /// tiles actually removed, and achievements are checked against that total.
    /// </summary>
    private void RemoveHits(List<Vector2> h)
    {
        int i = 0;
        foreach (Vector2 hit in h)
        {
            board[(int)hit.x][(int)hit.y] = 0;
            GameObject go = tiles[(int)hit.x][(int)hit.y];
            if (go != null)
            {
                tiles[(int)hit.x][(int)hit.y] = null;
                iTween.ScaleTo(go, iTween.Hash("scale", zeroScale, "easeType", "easeInOutExpo", "time", 0.3f, "delay", 0.1f * i));
                go.GetComponent<Tile>().DeleteTile(0.1f * i + 0.3f, 0.1f * i);
                i++;
                GameData.hits++;
            }
        }

        ServiceManager.instance.CheckAchievements(GameData.hits);
    }

    /// <summary>
    /// Spawns particleBoom at the given position, with z forced to -5.
    /// </summary>
    public void BoomTile(Vector3 pos)
    {
        pos.z = -5;
        Instantiate(particleBoom, pos, Quaternion.identity);
    }

    /// <summary>
    /// Collects every occupied cell within bombZoneSize of the player, including the player's own
    /// cell, clipped at the board edges without wrapping. It then scores 2 per cell, removes them
    /// and rebuilds the previews, since freed cells may open new moves. Example: with the player at
    /// (0,0), only 4 cells are in range.
    /// </summary>
    public void TestBombZone()
    {
        for (int x = (int)player.posInBoard.x - bombZoneSize; x <= (int)player.posInBoard.x + bombZoneSize; ++x)
        {
            for (int y = (int)player.posInBoard.y - bombZoneSize; y <= (int)player.posInBoard.y + bombZoneSize; ++y)
            {
                if (x < 0 || x >= GameData.boardX || y < 0 || y >= GameData.boardY)
                    continue;

                int value = board[x][y];

                if (value > 0)
                {
                    hits.Add(new Vector2(x, y));
                }
            }
        }

        if (hits.Count > 0)
        {
            SetScore(hits.Count * 2);
            RemoveHits(hits);
            hits.Clear();
            PutViewTiles();
        }
    }

    /// <summary>
    /// Bomb button handler. With bombs left, it uses one, switches the button to its second frame
    /// when the last is gone, spawns the effect and clears the zone. With none left, it opens the
    /// buy window with nr 1, so that window's cancel only closes it. The count text is refreshed in
    /// both cases.
    /// </summary>
    private void Bomb()
    {
        if (GameData.bombs > 0)
        {
            GameData.bombs--;
            if(GameData.bombs == 0)
            {
                BoardPanelGUI.transform.FindChild("bombBBP").GetComponent<SVGFrameAnimator>().frameIndex = 1;
            }
            Instantiate(bombZone, player.transform.position, Quaternion.identity);
            TestBombZone();
            
           
            SoundManager.instance.PlaySingle(bombAudio);
        }
        else
        {
            if (GameData.bombs == 0)
            {
                BoardPanelGUI.transform.FindChild("bombBBP").GetComponent<SVGFrameAnimator>().frameIndex = 1;
            }
            OpenWindowBuyBombs(1);
        }

        Text b = BoardPanelGUI.transform.FindChild("bombText").GetComponent<Text>();
        b.text = GameData.bombs.ToString();
    }

    /// <summary>
    /// The field bombImage is cached so the OnColorBombUpdate callbacks know which image to tint.
    /// It is overwritten on every blink.
    /// </summary>
    private void BlinkBomb()
    {
        GameObject go = BoardPanelGUI.transform.FindChild("bombBBP").gameObject;
        bombImage = BoardPanelGUI.transform.FindChild("bombBBP").GetComponent<SVGImage>();
        Color currentColor = bombImage.color;
        // Pulses the scale to 1.3 and back, and the colour to red and back, 0.5 s per half. The
        // second colour tween's completion chains to OnBombBlinkComplete.
        iTween.ScaleTo(go, iTween.Hash("x", 1.3f, "y", 1.3f, "time", 0.5f));
        iTween.ScaleTo(go, iTween.Hash("x", 1f, "y", 1f, "time", 0.5f, "delay", 0.5f));
        iTween.ValueTo(gameObject, iTween.Hash("from", currentColor, "to", new Color(1,0,0), "time", 0.5f, "onupdate", "OnColorBombUpdate"));
        iTween.ValueTo(gameObject, iTween.Hash("from", new Color(1, 0, 0), "to", currentColor, "time", 0.5f, "delay", 0.5f, "onupdate", "OnColorBombUpdate", "oncomplete", "OnBombBlinkComplete"));
        
        SoundManager.instance.PlaySingle(hitBombAudio);
    }

    
    /// <summary>
    /// onupdate target of BlinkBomb's colour tweens; it tints the bombImage cached there.
    /// </summary>
    public void OnColorBombUpdate(Color c)
    {
        bombImage.color = c;
    }

    /// <summary>
    /// Repeats BlinkBomb while bombBlink is above zero, counting down, then restores 4. Trace: 4
    /// becomes 3, 2, 1, 0, which is four repeats after the first blink, five blinks in all.
    /// </summary>
    public void OnBombBlinkComplete()
    {
        if(bombBlink > 0)
        {
            bombBlink--;
            BlinkBomb();
        }
        else
        {
            bombBlink = 4;
        }
    }

    /// <summary>
    /// Starts a screen change; the caller sets openPanelNr first. Swipes are blocked through
    /// isGameVisible and maskVisible while the mask grows to full size over 0.5 s.
    /// OnCompleteMaskOpen then swaps the panels while the screen is covered.
    /// </summary>
    public void Mask()
    {
        isGameVisible = false;

        maskVisible = true;
        mask.SetActive(true);
        iTween.ScaleTo(mask, iTween.Hash("scale", new Vector3(1, 1, 1), "time", 0.5f, "easeType", "easeOutExpo", "oncomplete", "OnCompleteMaskOpen", "oncompletetarget", gameObject));
    }

    /// <summary>
    /// Midpoint of the transition: closes the old panel, opens the new one, then scales the mask
    /// out to 240 over 0.5 s.
    /// </summary>
    public void OnCompleteMaskOpen()
    {
        OpenPanel();
        iTween.ScaleTo(mask, iTween.Hash("scale",new Vector3(240, 240, 1), "time", 0.5f, "easeType", "easeInExpo", "oncomplete", "OnCompleteMaskClose", "oncompletetarget", gameObject));
    }

    /// <summary>
    /// Records the new panel as opened and resets openPanelNr to -1 until the next request.
    /// </summary>
    public void OnCompleteMaskClose()
    {
        maskVisible = false;
        mask.SetActive(false);
        openedPanelNr = openPanelNr;
        openPanelNr = -1;
    }

    /// <summary>
    /// Closing reads openedPanelNr and opening reads openPanelNr. Any number outside 0 to 5,
    /// including -1, matches no case and does nothing.
    /// </summary>
    private void OpenPanel()
    {
        switch (openedPanelNr)
        {
            case 0: //HomePanel
                CloseHomePanel();
                break;
            case 1: //BoardPanel
                CloseBoardPanel();
                break;
            case 2: //PausePanel
                ClosePausePanel();
                break;
            case 3: //GameOverPanel
                CloseGameOverPanel();
                break;
            case 4: //BestPanel
                CloseBestPanel();
                break;
            case 5: //SettingsPanel
                CloseSettingsPanel();
                break;
        }

        switch (openPanelNr)
        {
            case 0: //HomePanel
                HomePanel();
                break;
            case 1: //BoardPanel
                BoardPanel();
                break;
            case 2: //PausePanel
                PausePanel();
                break;
            case 3: //GameOverPanel
                GameOverPanel();
                break;
            case 4: //BestPanel
                BestPanel();
                break;
            case 5: //SettingsPanel
                SettingsPanel();
                break;
        }
    }
   
    /// <summary>
    /// Opens a store link on Android and iPhone; on other platforms it does nothing.
    /// </summary>
    public void BannerNorrovio()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                Application.OpenURL("market://search?q=pub:norrovio.net");
                break;
            case RuntimePlatform.IPhonePlayer:
                 Application.OpenURL("itms-apps://itunes.com/apps/ixsatia");
                break;
        }
    }

    /// <summary>
    /// Asks NPBinding.Utility.RateMyApp to show the review prompt now.
    /// </summary>
    public void Rate()
    {
        NPBinding.Utility.RateMyApp.AskForReviewNow();
    }

    /// <summary>
    /// The argument is the result of PutViewTiles, so nothing happens while at least one neighbour
    /// is free. When none is free, remaining bombs start the blink sequence; with no bombs, the
    /// end-game window opens after 2 s through Invoke by name.
    /// </summary>
    public void TestGameOver(bool boardEmpty)
    {
        if (!boardEmpty)
        {
            if (GameData.bombs > 0)
            {
                BlinkBomb();
            }
            else
            {
                Invoke("OpenWindowEndGame", 2f);
            }
        }
    }

    /// <summary>
    /// Places the window at x 0; MoveFrom then slides it in from x 40 over 1 s.
    /// </summary>
    public void OpenWindowEndGame()
    {
        windowEndGame.SetActive(true);

        Vector3 startPos = windowEndGame.transform.position;
        startPos.x = 0;
        windowEndGame.transform.position = startPos;
        iTween.MoveFrom(windowEndGame, iTween.Hash("x", 40f, "easeType", "easeOutExpo", "time", 1f));
    }

    public void CloseWindowEndGame()
    {
        windowEndGame.SetActive(false);
    }

    /// <summary>
    /// nr picks where cancel leads: 0, used from the end-game window, returns there through case 8;
    /// any other value just closes this window through case 11. The window is activated before
    /// GameObject.Find, because Find returns only active objects. RemoveAllListeners drops the
    /// listener added by an earlier opening.
    /// </summary>
    public void OpenWindowBuyBombs(int nr)
    {
        windowBuyBombs.SetActive(true);
       
        PriceBombs.GetComponent<Text>().text = StoreManager.instance.getProductPrice(StoreManager.OMI_BOMBS_1);

        Button b = GameObject.Find("cancelBBP").GetComponent<Button>();
        b.onClick.RemoveAllListeners();
        b.onClick.AddListener(() => OnButtonClick(nr == 0 ? 8 : 11));

        Vector3 startPos = windowBuyBombs.transform.position;
        startPos.x = 0;
        windowBuyBombs.transform.position = startPos;
        iTween.MoveFrom(windowBuyBombs, iTween.Hash("x", 40f, "easeType", "easeOutExpo", "time", 1f));
    }

    public void CloseWindowBuyBombs()
    {
        windowBuyBombs.SetActive(false);
    }

    /// <summary>
    /// Stores a new best score, sends the score and achievements, and switches to the game-over
    /// panel. The board is cleared 0.5 s later, once the mask covers the screen.
    /// </summary>
    public void GameOver()
    {
        gameStart = false;

        if (GameData.score > GameData.bestScore)
        {
            GameData.bestScore = GameData.score;
            SoundManager.instance.PlaySingle(bestScoreAudio);
        }

        ServiceManager.instance.sendScore();
        ServiceManager.instance.CheckAchievements(GameData.hits);

        openPanelNr = 3;
        Mask();

        Invoke("ClearGame", 0.5f);
    }

    /// <summary>
    /// The text first shows the old score; then the score rises, and a 0.3 s tween counts from the
    /// old value to the new one through setScoreText. Tile variety grows with the score: three
    /// types above 100, four above 200. Example: 98 plus 4 gives 102, so tilesAvail becomes 3 and
    /// the tween runs from 98 to 102. When s is 0, there is no tween.
    /// </summary>
    private void SetScore(int s)
    {
        scoreText.text = "" + GameData.score;

        GameData.score += s;

        if (GameData.score > 100)
        {
            GameData.tilesAvail = 3;
        }

        if (GameData.score > 200)
        {
            GameData.tilesAvail = 4;
        }

        if(s > 0)
        {
            int ds = GameData.score;
            int os = GameData.score - s;
            iTween.ValueTo(gameObject, iTween.Hash("from", os, "to", ds, "time", 0.3f, "onupdate", "setScoreText"));
        }
    }

    /// <summary>
    /// onupdate target of the SetScore tween, which passes the interpolated int.
    /// </summary>
    public void setScoreText(int s)
    {
        scoreText.GetComponent<Text>().text = s.ToString();
    }

    /// <summary>
    /// Forwards the id to ServiceManager; button 19 passes "high_scores".
    /// </summary>
    public void Leaderboards(String lbID)
    {
        ServiceManager.instance.Leaderboards(lbID);
    }

    public void Achievements()
    {
        ServiceManager.instance.Achievements();
    }

    /// <summary>
    /// Showing the home panel also keeps swipes disabled.
    /// </summary>
    public void HomePanel()
    {
        isGameVisible = false;
        HomePanelGUI.SetActive(true);
        szachownicaGUI.SetActive(true);
    }

    public void CloseHomePanel()
    {
        HomePanelGUI.SetActive(false);
        szachownicaGUI.SetActive(false);
    }

    /// <summary>
    /// Shows the board panel with the theme's particle object following GameData.animations, plus
    /// the best score, the bomb count and the bomb frame (the second frame when no bombs remain).
    /// Swipes are enabled here only when help is off; otherwise the help panel comes up first, and
    /// CloseHelpPanel enables them.
    /// </summary>
    public void BoardPanel()
    {
        BoardPanelGUI.SetActive(true);
        BoardPlace.SetActive(true);
        Themes.SetActive(true);

        switch (GameData.themeSelected)
        {
            case 0:
                leavesPar.SetActive(GameData.animations);
                break;
            case 1:
                snowPar.SetActive(GameData.animations);
                break;
            case 2: 
                elementsPar.SetActive(GameData.animations);
                break;
        }

        Text s = BoardPanelGUI.transform.FindChild("bestText").GetComponent<Text>();
        s.text = GameData.bestScore.ToString();

        Text b = BoardPanelGUI.transform.FindChild("bombText").GetComponent<Text>();
        b.text = GameData.bombs.ToString();

        if (GameData.bombs == 0)
        {
            BoardPanelGUI.transform.FindChild("bombBBP").GetComponent<SVGFrameAnimator>().frameIndex = 1;
        }
        else
        {
            BoardPanelGUI.transform.FindChild("bombBBP").GetComponent<SVGFrameAnimator>().frameIndex = 0;
        }

        if (GameData.help)
        {
            HelpPanel();
        }
        else
        {
            isGameVisible = true;
        }
    }

    /// <summary>
    /// Disables swipes and hides the board, its place and the theme decoration.
    /// </summary>
    public void CloseBoardPanel()
    {
        isGameVisible = false;
        BoardPanelGUI.SetActive(false);
        BoardPlace.SetActive(false);
        Themes.SetActive(false);
    }

    public void PausePanel()
    {
        PausePanelGUI.SetActive(true);
        szachownicaGUI.SetActive(true);
    }

    public void ClosePausePanel()
    {
        PausePanelGUI.SetActive(false);
        szachownicaGUI.SetActive(false);
    }

    public void GameOverPanel()
    {
        GameOverPanelGUI.SetActive(true);
        szachownicaGUI.SetActive(true);

        Text s = GameOverPanelGUI.transform.FindChild("scoreGameOvetText").GetComponent<Text>();
        s.text = GameData.score.ToString();

        Text b = GameOverPanelGUI.transform.FindChild("bestGameOverText").GetComponent<Text>();
        b.text = GameData.bestScore.ToString();
    }

    public void CloseGameOverPanel()
    {
        GameOverPanelGUI.SetActive(false);
        szachownicaGUI.SetActive(false);
    }

    /// <summary>
    /// Sets its toggle from the stored help setting. OnButtonClicHelp ignores a value equal to
    /// GameData.help, so this does not flip the setting.
    /// </summary>
    public void HelpPanel()
    {
        isGameVisible = false;
        HelpPanelGUI.SetActive(true);
        HelpPanelGUI.transform.FindChild("helpOnOff").gameObject.GetComponent<Toggle>().isOn = GameData.help;
    }

    /// <summary>
    /// Closing help lets swipes through again.
    /// </summary>
    public void CloseHelpPanel()
    {
        isGameVisible = true;
        HelpPanelGUI.SetActive(false);
    }

    public void BuyPanel()
    {

    }

    public void CloseBuyPanel()
    {

    }

    public void BestPanel()
    {
        BestPanelGUI.SetActive(true);
        szachownicaGUI.SetActive(true);
    }

    public void CloseBestPanel()
    {
        BestPanelGUI.SetActive(false);
        szachownicaGUI.SetActive(false);
    }

    /// <summary>
    /// Activated first so that GameObject.Find can reach the panel's children. The menu button is
    /// rewired on each opening: with no game running it goes home (3); during a game it returns to
    /// pause (1), which also restyles changed tiles.
    /// </summary>
    public void SettingsPanel()
    {
        SettingsPanelGUI.SetActive(true);
        szachownicaGUI.SetActive(true);
        Button b = GameObject.Find("menuBSP").GetComponent<Button>();
        b.onClick.RemoveAllListeners();
        b.onClick.AddListener(() => OnButtonClick(!gameStart ? 3 : 1));

        // Toggles mirror the stored settings. The theme and tile toggles are set only for values 0
        // to 2.
        Toggle musicT = GameObject.Find("musicOnOff").GetComponent<Toggle>();
        Toggle animationT = GameObject.Find("animationOnOff").GetComponent<Toggle>();
        Toggle helpT = GameObject.Find("helpOnOff").gameObject.GetComponent<Toggle>();
        musicT.isOn = GameData.sounds;
        animationT.isOn = GameData.animations;
        helpT.isOn = GameData.help;

        switch (GameData.themeSelected)
        {
            case 0:
                GameObject.Find("buttonSelect1Theme").GetComponent<Toggle>().isOn = true;
                break;
            case 1:
                GameObject.Find("buttonSelect2Theme").GetComponent<Toggle>().isOn = true;
                break;
            case 2:
                GameObject.Find("buttonSelect3Theme").GetComponent<Toggle>().isOn = true;
                break;
        }

        switch (GameData.tileSelected)
        {
            case 0:
                GameObject.Find("buttonSelect1Tile").GetComponent<Toggle>().isOn = true;
                break;
            case 1:
                GameObject.Find("buttonSelect2Tile").GetComponent<Toggle>().isOn = true;
                break;
            case 2:
                GameObject.Find("buttonSelect3Tile").GetComponent<Toggle>().isOn = true;
                break;
        }

        // Shows the unlocked layout when themes were bought.
        if (GameData.buyThemes)
        {
            OnThemesBuy();
        }

        PriceTilesThemes.GetComponent<Text>().text = StoreManager.instance.getProductPrice(StoreManager.OMI_THEMES_TILES);
    }

    public void CloseSettingsPanel()
    {
        SettingsPanelGUI.SetActive(false);
        szachownicaGUI.SetActive(false);
    }

    /// <summary>
    /// Flips the stored setting rather than reading the toggle, then plays the click sound.
    /// </summary>
    public void MusicsOnOff()
    {
        GameData.sounds = !GameData.sounds;

        SoundManager.instance.PlaySingle(buttonAudio);
    }

    public void AnimationsOnOff()
    {
        GameData.animations = !GameData.animations;

        SoundManager.instance.PlaySingle(buttonAudio);
    }

    /// <summary>
    /// Stores the toggle's value directly.
    /// </summary>
    public void HelpOnOff(bool isOn)
    {
        GameData.help = isOn;

        SoundManager.instance.PlaySingle(buttonAudio);
    }

    /// <summary>
    /// Keeps swipePref at the finger's last position, converted to world space through Camera.main
    /// with the depth argument 5.
    /// </summary>
    public void OnFingerDrag(LeanFinger finger)
    {
        swipePref.transform.position = finger.GetLastWorldPosition(5f, Camera.main);
    }

    /// <summary>
    /// A swipe is handled only when a game runs, no tile is growing in, no mask is up and the board
    /// is visible. If isTilePut has stayed set for more than 2 s, it is cleared and the swipe goes
    /// on without rechecking the other three flags.
    /// </summary>
    public void OnFingerSwipe(LeanFinger finger)
    {
        if(!gameStart || isTilePut || maskVisible || !isGameVisible)
        {
            if(Time.fixedTime - tilePutTime > 2 && isTilePut)
            {
                isTilePut = false;
            }
            else
            {
                return;
            }
        }

        // Only the first finger, index 0, steers the player.
        if (finger.Index == 0)
        {
            lastSwipeDelta = finger.SwipeDelta;

            // The dominant axis wins, and equal magnitudes count as vertical. Examples: a delta of
            // (30,-80) gives (0,-1), and (50,50) gives (0,1).
            if (Mathf.Abs(lastSwipeDelta.x) > Mathf.Abs(lastSwipeDelta.y))
            {
                if (lastSwipeDelta.x > 0)
                {
                    moveDirection.x = 1;
                }
                else
                {
                    moveDirection.x = -1;
                }
                moveDirection.y = 0;
            }
            else
            {
                if (lastSwipeDelta.y > 0)
                {
                    moveDirection.y = 1;
                }
                else
                {
                    moveDirection.y = -1;
                }
                moveDirection.x = 0;
            }

            // While Player.move is set, the direction is stored but not applied. Otherwise the
            // player turns, moves or locks, and the preview under it is committed.
            if (!Player.move)
            {
                NewPlayerDirection();
                TranslatePlayer();
                SetNewTile();
            }
            
        }
    }

    /// <summary>
    /// Hook for the end of a move: 2 points, then the same check as OnPutTile. A match puts a new
    /// tile under the player; otherwise the previews are rebuilt and the game-over test runs.
    /// </summary>
    public void OnPlayerCompleteMove()
    {
        SetScore(2);

        if (TestBoard())
        {
            PutTile(playerPref);
        }
        else
        {
            TestGameOver(PutViewTiles());
        }
    }

    /// <summary>
    /// Calls HelpOnOff only when the value differs, so setting the toggle from GameData.help
    /// changes nothing.
    /// </summary>
    public void OnButtonClicHelp(bool isOn)
    {
        if(isOn != GameData.help)
        {
            HelpOnOff(isOn);
        }
    }

    /// <summary>
    /// Central button dispatcher; each press plays the click sound. Panel buttons set openPanelNr
    /// before calling Mask.
    /// </summary>
    public void OnButtonClick(int nr)
    {
        SoundManager.instance.PlaySingle(buttonAudio);
        switch (nr)
        {
            case 0: // PLAY //Home
                openPanelNr = 1;
                Mask();
                // 1 s covers the 0.5 s grow and 0.5 s shrink of the mask.
                Invoke("StartGame", 1f);
                break;
            case 1: // MENU //Board
                openPanelNr = 2;
                Mask();

                // Applies a changed tile style on the way to the pause panel.
                CheckTileType();
                break;
            case 2: // BACK //Pause
                openPanelNr = 1;
                Mask();
                break;
            case 3: // EXIT //Pause //GameOver
                openPanelNr = 0;
                Mask();
                // gameStart is cleared at once; the board is emptied 0.5 s later, behind the mask.
                gameStart = false;
                Invoke("ClearGame", 0.5f);
                break;
            case 4:// BEST //Home
                openPanelNr = 4;
                Mask();
                break;
            case 5:// SETTINGS
                openPanelNr = 5;
                Mask();
                break;
            case 6: //Bomb
                Bomb();
                break;
            case 7: //For buy bombs
                CloseWindowEndGame();
                OpenWindowBuyBombs(0);
                break;
            case 8: //Cancel
                CloseWindowBuyBombs();
                OpenWindowEndGame();
                break;
            case 9: //BuyBombs
                StoreManager.instance.Purchase_OMI_BOMBS_1();
                break;
            case 10: //Cancel End
                CloseWindowEndGame();
                GameOver();
                break;
            case 11: //Cancel BuyBombs
                CloseWindowBuyBombs();
                break;
            case 12: //Help
                break;
            case 13: //CloseHelp
                CloseHelpPanel();
                break;
            case 14: //MusicOnOff
                MusicsOnOff();
                break;
            case 15: //AnimationOnOff
                AnimationsOnOff();
                break;
            case 16: //Restore
                StoreManager.instance.Restore();
                break;
            case 17: //BuyOMI_THEMES_TILES
                StoreManager.instance.Purchase_OMI_THEMES_TILES();
                break;
            case 18: // Rate
                Rate();
                break;
            case 19: // Leaderboards
                Leaderboards("high_scores");
                break;
            case 20: // Achievements
                Achievements();
                break;
            case 21: // ExtraGames
                BannerNorrovio();
                break;


        }
    }
   
    /// <summary>
    /// Restores the bomb button's first frame, refreshes the count and closes the buy window.
    /// </summary>
    public void OnBombsBuy()
    {
        BoardPanelGUI.transform.FindChild("bombBBP").GetComponent<SVGFrameAnimator>().frameIndex = 0;
        Text b = BoardPanelGUI.transform.FindChild("bombText").GetComponent<Text>();
        b.text = GameData.bombs.ToString();
        CloseWindowBuyBombs(); 
    }
   
    /// <summary>
    /// Acts only when buyThemes is set: hides the locks and the buy button and moves
    /// ThemesTilesPanel to local y -1120.
    /// </summary>
    public void OnThemesBuy()
    {
        if (GameData.buyThemes)
        {
            Lock1Panel.SetActive(false);
            Lock2Panel.SetActive(false);
            BuySettingsButon.SetActive(false);
            Vector3 p = ThemesTilesPanel.transform.localPosition;
            p.y = -1120;
            ThemesTilesPanel.transform.localPosition = p;
            
        }
    }

    /// <summary>
    /// Acts only when buyThemes is cleared: shows the locks again and moves the panel back to local
    /// y -1304.
    /// </summary>
    public void OnThemesRefunded()
    {
        if (!GameData.buyThemes)
        {
            Lock1Panel.SetActive(true);
            Lock2Panel.SetActive(true);
            BuySettingsButon.SetActive(false);
            Vector3 p = ThemesTilesPanel.transform.localPosition;
            p.y = -1304;
            ThemesTilesPanel.transform.localPosition = p;

        }
    }
   

    /// <summary>
    /// iTween callback for the end of a tile's scale-in. Input stays locked through isTilePut until
    /// this runs, and on while a tile that it places for a match grows in turn.
    /// </summary>
    public void OnPutTile()
    {
        isTilePut = false;

        if (TestBoard())
        {
            PutTile(playerPref);
        }
        else
        {
            TestGameOver(PutViewTiles());
        }
    }
    
    /// <summary>
    /// Stores the theme and applies it at once.
    /// </summary>
    public void OnThemeClick(int nr)
    {
        GameData.themeSelected = nr;
        SetTheme(nr);

        SoundManager.instance.PlaySingle(buttonAudio);
    }

    /// <summary>
    /// Turns all three decoration children off, then turns on the one for nr and recolours the
    /// background, mask, szachownicaBoard and szachownicaGUI. Any other nr leaves all three off and
    /// the colours unchanged.
    /// </summary>
    private void SetTheme(int nr)
    {
        Themes.transform.FindChild("Leaves").gameObject.SetActive(false);
        Themes.transform.FindChild("Winter").gameObject.SetActive(false);
        Themes.transform.FindChild("Elements").gameObject.SetActive(false);

        switch (nr)
        {
            case 0:
                Themes.transform.FindChild("Leaves").gameObject.SetActive(true);

                background.GetComponent<SVGRenderer>().color = HexToColor("2C4A87FF");
                mask.GetComponent<SVGRenderer>().color = HexToColor("2C4A87FF");
                szachownicaBoard.GetComponent<SVGRenderer>().color = HexToColor("3569A6FF");
                szachownicaGUI.GetComponent<SVGRenderer>().color = HexToColor("2E5B90FF");
                break;
            case 1:
                Themes.transform.FindChild("Winter").gameObject.SetActive(true);

                background.GetComponent<SVGRenderer>().color = HexToColor("1B5FABFF");
                mask.GetComponent<SVGRenderer>().color = HexToColor("1B5FABFF");
                szachownicaBoard.GetComponent<SVGRenderer>().color = HexToColor("1250A0FF");
                szachownicaGUI.GetComponent<SVGRenderer>().color = HexToColor("1250A0FF");
                break;
            case 2:
                Themes.transform.FindChild("Elements").gameObject.SetActive(true);

                background.GetComponent<SVGRenderer>().color = HexToColor("326178FF");
                mask.GetComponent<SVGRenderer>().color = HexToColor("326178FF");
                szachownicaBoard.GetComponent<SVGRenderer>().color = HexToColor("44758DFF");
                szachownicaGUI.GetComponent<SVGRenderer>().color = HexToColor("44758DFF");
                break;
        }
    }

    public void OnTilesClick(int nr)
    {
        // oldTileSelected keeps the style that the tiles on the board show, so that on the next
        // menu button press CheckTileType restyles every tile on the board and every preview tile
        // when the choice has changed.
        GameData.tileSelected = nr;

        SoundManager.instance.PlaySingle(buttonAudio);
    }

    /// <summary>
    /// Parses eight hex digits in the order RRGGBBAA into a Color32, which converts to Color.
    /// Example: "FF000080" gives 255, 0, 0, 128, red at about half alpha. A shorter string makes
    /// Substring throw ArgumentOutOfRangeException, and non-hex characters make byte.Parse throw
    /// FormatException.
    /// </summary>
    public static Color HexToColor(string hex)
    {
        byte r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
        byte a = byte.Parse(hex.Substring(6, 2), NumberStyles.HexNumber);
        return new Color32(r, g, b, a);
    }

    #endregion

}
