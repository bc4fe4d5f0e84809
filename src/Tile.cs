/*
 * Holds one tile's board cell and value, places it in world space with the same centring formula
 * as Player, and removes it later. Player.Start must have run first, because placement reads
 * Player.size and the GameData offsets.
 */
using UnityEngine;
using SVGImporter;

public class Tile : MonoBehaviour {
	
	public int value;
	public Vector2 posInBoard = new Vector2();
	
	public void SetPosInBoard(int x, int y, int value) {
		
		posInBoard.Set(x, y);
		this.value = value;
		
		Vector3 pos = gameObject.transform.position;
		
		pos.x = (x - GameData.boardX / 2) * Player.size.x + GameData.offsetX;
		pos.y = (y - GameData.boardY / 2) * Player.size.y + GameData.offsetY;
		
		pos.z = -1.0f;
		
		gameObject.transform.position = pos;
	}
	
	public void SetTypeGraphic(int nr) {
		gameObject.GetComponent<SVGFrameAnimator>().frameIndex = nr;
	}
	
	/// <summary>
	/// A negative time skips that step; e.g. (0.5, -1) destroys the tile after half a second with
	/// no boom.
	/// </summary>
	public void DeleteTile(float deleteTime, float boomTime) {
		
		if (deleteTime >= 0.0f) {
			Invoke("Delete", deleteTime);
		}
		
		if (boomTime >= 0.0f) {
			Invoke("StartBoom", boomTime);
		}
		
	}
	
	public void StartBoom() {
		GameManager.instance.BoomTile(transform.position);
	}
	
	private void Delete() {
		Destroy(gameObject);
	}
	
}
