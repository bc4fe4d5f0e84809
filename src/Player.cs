/*
 * Moves the player one cell at a time on a board that wraps at its edges, and animates each move
 * with iTween. Start measures this renderer into the static size and sets the GameData offsets to
 * half of it; the board-to-world formulas here and in Tile use both, so Start must run first.
 * GetNextPosInBoard previews the wrapped target cell, TranslatePlayer commits and tweens to it,
 * and the static move flag stays true until the matching iTween completion callback clears it.
 */
using UnityEngine;

public class Player : MonoBehaviour {
	
	/// <summary>
	/// Shared world size of one board cell, taken from this renderer's bounds; Tile reads it as
	/// well.
	/// </summary>
	public static Vector3 size;
	private Vector3 pos = new Vector3();
	private Vector2 nextPos = new Vector2();
	[HideInInspector]
	public Vector2 posInBoard = new Vector2();
	[HideInInspector]
	public Vector2 posOnScreen = new Vector2();
	[HideInInspector]
	public Vector2 directionMove = new Vector2(1.0f, 0.0f);
	/// <summary>
	/// Set true when a tween starts and reset by OnCompleteMove or OnCompleteMoveLock; it is
	/// static, so every Player shares it.
	/// </summary>
	public static bool move = false;
	
	void Awake () {
	
	}
	
	// Use this for initialization
	void Start () {
		size = gameObject.GetComponent<Renderer>().bounds.size;
		GameData.offsetX = size.x * 0.5f;
		GameData.offsetY = size.y * 0.5f;
	}
	
	public bool TestTranslatePlayer() {
		return true;
	}
	
	/// <summary>
	/// Applies the same wrapping as TranslatePlayer to local copies, so posInBoard is unchanged;
	/// e.g. boardX 8, x 7 and direction +1 give 8, which wraps to 0. Vector2 is a struct, so the
	/// caller gets a copy of nextPos.
	/// </summary>
	public Vector2 GetNextPosInBoard() {
		
		float x = posInBoard.x + directionMove.x;
		float y = posInBoard.y + directionMove.y;
		
		if (x < 0.0f) {
			x = GameData.boardX - 1;
		}
		
		if (y < 0.0f) {
			y = GameData.boardY - 1;
		}
		
		if (x >= GameData.boardX) {
			x = 0;
		}
		
		if (y >= GameData.boardY) {
			y = 0;
		}
		
		nextPos.Set(x, y);
		
		return nextPos;
	}
	
	/// <summary>
	/// typeCol records which edge was crossed (0 left, 1 bottom, 2 right, 3 top); if one step
	/// crosses two edges, the later check wins.
	/// </summary>
	public void TranslatePlayer() {
		int typeCol = -1;
		posInBoard.x += directionMove.x;
		posInBoard.y += directionMove.y;
		
		if (posInBoard.x < 0.0f) {
			posInBoard.x = GameData.boardX - 1;
			typeCol = 0;
		}
		
		if (posInBoard.y < 0.0f) {
			posInBoard.y = GameData.boardY - 1;
			typeCol = 1;
		}
		
		if (posInBoard.x >= GameData.boardX) {
			posInBoard.x = 0;
			typeCol = 2;
		}
		
		if (posInBoard.y >= GameData.boardY) {
			posInBoard.y = 0;
			typeCol = 3;
		}
		
		// Centres the board on the origin: with boardX 8 and cell width 1, column 0 gives (0 - 4)
		// * 1 + 0.5 = -3.5 and column 7 gives 3.5.
		pos.x = (posInBoard.x - GameData.boardX * 0.5f) * size.x + GameData.offsetX;
		pos.y = (posInBoard.y - GameData.boardY * 0.5f) * size.y + GameData.offsetY;
		pos.z = -2.0f;
		move = true;
		
		if (typeCol < 0) {
			iTween.MoveTo(gameObject, iTween.Hash (
			"x", pos.x,
			"y", pos.y,
			"easeType", "easeInOutExpo",
			"time", 0.3,
			"oncomplete", "OnCompleteMove")
			);
		} else if (typeCol == 0) {
		  
			// After a wrap the player is snapped to the far side, and MoveFrom slides it in from 2
			// units outside that side, in the direction of travel.
			gameObject.transform.position = pos;
			iTween.MoveFrom(gameObject, iTween.Hash (
			"x", pos.x + 2.0f,
			"y", pos.y,
			"easeType", "easeInOutExpo",
			"time", 0.4,
			"oncomplete", "OnCompleteMove")
			);
			
		} else if (typeCol == 1) {
			
			gameObject.transform.position = pos;
			iTween.MoveFrom(gameObject, iTween.Hash (
			"x", pos.x,
			"y", pos.y + 2.0f,
			"easeType", "easeInOutExpo",
			"time", 0.4,
			"oncomplete", "OnCompleteMove")
			);
			
		} else if (typeCol == 2) {
			
			gameObject.transform.position = pos;
			iTween.MoveFrom(gameObject, iTween.Hash (
			"x", pos.x - 2.0f,
			"y", pos.y,
			"easeType", "easeInOutExpo",
			"time", 0.4,
			"oncomplete", "OnCompleteMove")
			);
			
		} else if (typeCol == 3) {
			
			gameObject.transform.position = pos;
			iTween.MoveFrom(gameObject, iTween.Hash (
			"x", pos.x,
			"y", pos.y - 2.0f,
			"easeType", "easeInOutExpo",
			"time", 0.4,
			"oncomplete", "OnCompleteMove")
			);
			
		}

		
	}
	
	/// <summary>
	/// Bumps half a cell toward directionMove and back, leaving posInBoard as it is. The first
	/// tween targets posInBoard + direction / 2 through the usual world formula; the second,
	/// delayed 0.25 s, returns to the position held when the call was made. Only the second tween
	/// clears move.
	/// </summary>
	public void LockPlayer() {
	
		pos.x = (posInBoard.x + (directionMove.x - GameData.boardX)  * 0.5f) * size.x + GameData.offsetX;
		pos.y = (posInBoard.y + (directionMove.y - GameData.boardY) * 0.5f) * size.y + GameData.offsetY;
		move = true;
		iTween.MoveTo(gameObject, iTween.Hash (
		"x", pos.x,
		"y", pos.y,
		"easeType", "easeInOutExpo",
		"time", 0.2f
		));
		
		iTween.MoveTo(gameObject, iTween.Hash (
		"x", transform.position.x,
		"y", transform.position.y,
		"easeType", "easeInOutExpo",
		"time", 0.2f,
		"delay", 0.25f,
		"oncomplete", "OnCompleteMoveLock"
		));
	}
	
	public void SetDirectionMove(Vector2 dir) {
		directionMove.Set(dir.x, dir.y);
	}
	
	/// <summary>
	/// Places the player on a cell at once, with no tween and no change to move.
	/// </summary>
	public void SetStartPosition(Vector2 pos) {
		Vector3 thePosition = gameObject.transform.position;
		posInBoard.Set(pos.x, pos.y);
		thePosition.x = (pos.x - GameData.boardX / 2) * size.x + GameData.offsetX;
		thePosition.y = (pos.y - GameData.boardY / 2) * size.y + GameData.offsetY;
		thePosition.z = -2.0f;
		gameObject.transform.position = thePosition;
	}
	
	public void NewDirection(Vector2 dir) {
		directionMove.x = dir.x;
		directionMove.y = dir.y;
	}
	
	/// <summary>
	/// Called by name by iTween when a normal or wrapping move ends, and tells GameManager that the
	/// step is done.
	/// </summary>
	private void OnCompleteMove() {
		move = false;
		GameManager.instance.OnPlayerCompleteMove();
	}
	
	private void OnCompleteMoveLock() {
		move = false;

	}
	
	
}
