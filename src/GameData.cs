/*
 * Holds game-wide state in static members of two kinds: session values (score, hits, board
 * geometry) kept only in memory, and settings and progress kept in ObscuredPrefs. Each persisted
 * property reads or writes its prefs key on every access. Until a key is first written, its getter
 * returns a fixed default: true for sounds, animations, help and helpVisible, 10 for bombs, and
 * false or 0 for the rest. After clearPrefs, the properties fall back to those defaults.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class GameData : MonoBehaviour
{
	public static ObscuredInt score = 0; //Score
	public static ObscuredInt hits = 0; //Hits
	public static float offsetX = 1.0f; //Offset of the game board 
	public static float offsetY = 1.0f; //Offset of the game board
	public static int tileSize = 256; //Tile size is 256x256
	public static int boardX = 8; //Game board tiles count in x
	public static int boardY = 8; //Game board tiles count in y
	public static int tilesAvail = 3; //Number of tiles availables
	
	
	
	public static bool sounds {
		get {
			if (ObscuredPrefs.HasKey ("sounds")) {
				return ObscuredPrefs.GetBool ("sounds");
			} else {
				return true;
			}
		}
		set {
			ObscuredPrefs.SetBool ("sounds", value);
		}
	}
	
	public static bool animations {
		get {
			if (ObscuredPrefs.HasKey ("animations")) {
				return ObscuredPrefs.GetBool ("animations");
			} else {
				return true;
			}
		}
		set {
			ObscuredPrefs.SetBool ("animations", value);
		}
	}
	
	public static bool help {
		get {
			if (ObscuredPrefs.HasKey ("help")) {
				return ObscuredPrefs.GetBool ("help");
			} else {
				return true;
			}
		}
		set {
			ObscuredPrefs.SetBool ("help", value);
		}
	}
	
	public static bool buyThemes {
		get {
			if (ObscuredPrefs.HasKey ("buyThemes")) {
				return ObscuredPrefs.GetBool ("buyThemes");
			} else {
				return false;
			}
		}
		set {
			ObscuredPrefs.SetBool ("buyThemes", value);
		}
	}
	
	public static int tileSelected {
		get {
			if (ObscuredPrefs.HasKey ("tileSelected")) {
				return ObscuredPrefs.GetInt ("tileSelected");
			} else {
				return 0;
			}
		}
		set {
			ObscuredPrefs.SetInt ("tileSelected", value);
		}
	}

	public static int themeSelected {
		get {
			if (ObscuredPrefs.HasKey ("themeSelected")) {
				return ObscuredPrefs.GetInt ("themeSelected");
			} else {
				return 0;
			}
		}
		set {
			ObscuredPrefs.SetInt ("themeSelected", value);
		}
	}
	
	/// <summary>
	/// Changes only the in-memory board size, which is not saved to prefs and goes back to 8x8 on
	/// restart; any values are accepted.
	/// </summary>
	public static void SetBoardSize(int x, int y) {
		boardX = x;
		boardY = y;
	}
	
	/// <summary>
	/// Unlike score, the best score is kept in prefs and survives restarts; nothing here compares
	/// the two.
	/// </summary>
	public static int bestScore {
		get {
			if (ObscuredPrefs.HasKey ("bestScore")) {
				return ObscuredPrefs.GetInt ("bestScore");
			} else {
				return 0;
			}
		}
		set {
			ObscuredPrefs.SetInt ("bestScore", value);
		}
	}
	
	public static int bombs {
		get {
			if (ObscuredPrefs.HasKey ("bombs")) {
				return ObscuredPrefs.GetInt ("bombs");
			} else {
				return 10;
			}
		}
		set {
			ObscuredPrefs.SetInt ("bombs", value);
		}
	}
	
	public static bool helpVisible {
		get {
			if (ObscuredPrefs.HasKey ("helpVisible")) {
				return ObscuredPrefs.GetBool ("helpVisible");
			} else {
				return true;
			}
		}
		set {
			ObscuredPrefs.SetBool ("helpVisible", value);
		}
	}	
	
	public static void clearPrefs() {
		ObscuredPrefs.DeleteAll();
	}


}
