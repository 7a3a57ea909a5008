/*
 * Moves a map token along a chain of PathMark objects when a new last unlocked level is announced.
 * The first time a level is announced, the token jumps to the stored start level, aims at the path
 * mark nearest there, and Update slides it from mark to mark along the next links until the chain
 * ends. A PlayerPrefs key per level records that this walk happened. On later announcements the
 * token is placed straight at the end of the chain nearest the required level. Nothing happens
 * unless WorldmapTokenStartLevel is stored.
 */
using UnityEngine;

public class PlayerToken : MonoBehaviour {
	public GameObject path;
	/// <summary>
	/// Seconds per segment between marks; elapsedMovementTime restarts at each mark.
	/// </summary>
	float movementTime = 0.75f;
	float elapsedMovementTime;
	WorldMapLevel[] worldMapLevels;
	bool isMoving;
	Vector3 nextPosition;
	Vector3 prevPosition;
	PathMark currentPathMark;

	// Use this for initialization
	public void Awake () {
		worldMapLevels = FindObjectsOfType<WorldMapLevel>();
		PantheonEvents.OnNewLastUnlockedLevelFound += HandleOnNewLastUnlockedLevelFound;
	}

	public void OnDestroy() {
		PantheonEvents.OnNewLastUnlockedLevelFound -= HandleOnNewLastUnlockedLevelFound;
	}

	// Update is called once per frame
	void Update () {
		if(isMoving) {
			elapsedMovementTime += Time.deltaTime;
			// t is elapsed / movementTime, and Lerp clamps it at 1, so after 0.75 s the token sits
			// exactly on the mark and the 0.1 test below passes.
			Vector3 newPosition = Vector3.Lerp(this.prevPosition, this.nextPosition, elapsedMovementTime / movementTime);
			this.transform.localPosition = newPosition;

			if(Vector3.Distance(newPosition, this.nextPosition) < 0.1f) {
				// We are are at our destination.
				if(this.currentPathMark.next == null) {
					isMoving = false;
				} else {
					elapsedMovementTime = 0f;
					this.prevPosition = this.nextPosition;
					this.currentPathMark = this.currentPathMark.next;
					this.nextPosition = this.currentPathMark.transform.localPosition;
				}
			}
		}
	}

	void HandleOnNewLastUnlockedLevelFound(WorldMapLevel worldMapLevel) {		
		if(PlayerPrefs.HasKey("WorldmapTokenStartLevel")) {
			string hasWalkedOverPathKey = "WalkedWorldmapLevel-" + worldMapLevel.levelName;
			
			if(!PlayerPrefs.HasKey(hasWalkedOverPathKey)) {
				Vector3 position = this.gameObject.transform.localPosition;
				string startLevel = PlayerPrefs.GetString ("WorldmapTokenStartLevel");
				
				// If no level has the stored name, the walk starts from the token's current
				// position.
				foreach (WorldMapLevel level in worldMapLevels) {
					if (level.levelName == startLevel) {
						position = level.transform.localPosition;
						break;
					}
				}
				
				this.transform.localPosition = position;
				this.prevPosition = position;
				this.isMoving = true;
				this.currentPathMark = FindNearestPathMark(position);
				// The first target is the nearest mark itself, so the token first travels from the
				// start level onto the path.
				this.nextPosition = this.currentPathMark.transform.localPosition;
				PlayerPrefs.SetInt (hasWalkedOverPathKey, 1);
			} else {
				// We have already walked over this path.
				this.transform.localPosition = this.FindLastPathPosition(worldMapLevel.RequiredLevelToUnlock.transform.localPosition);
			}
		}
	}

	Vector3 FindLastPathPosition(Vector3 levelPosition) {
		PathMark pathMark = FindNearestPathMark(levelPosition);
		
		// Following next from the nearest mark leads to the end of its chain, which is where a
		// walk would stop.
		while(pathMark.next != null) {
			pathMark = pathMark.next;
		}
		
		return pathMark.transform.localPosition;
	}
	
	/// <summary>
	/// This is a linear scan over the path's direct children, each of which needs a PathMark and a
	/// RectTransform. Only a strictly smaller distance replaces the current choice, so on a tie the
	/// earlier child wins.
	/// </summary>
	PathMark FindNearestPathMark(Vector3 levelPosition) {
		PathMark nearestPathMark = null;
		float nearestDistance = float.MaxValue;
		
		for(int i = 0; i < path.transform.childCount; i++) {
			if(path.transform.GetChild(i).GetComponent<PathMark>().next != null) {
				// We should only check for the first child of each PathMark so we don't calculate the distances between the children twice.
				RectTransform pathMark = path.transform.GetChild(i).GetComponent<RectTransform>();
				float distance = Vector3.Distance(levelPosition, pathMark.localPosition);
				
				if(distance < nearestDistance) {
					nearestDistance = distance;
					nearestPathMark = pathMark.GetComponent<PathMark>();
				}
			}
		}
		
		return nearestPathMark;
	}
}
