using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pans the map by moving sourceTransform towards destinationVector, and picks the start view from
/// the unlocked levels.
/// </summary>
public class WorldMapCameraControls : MonoBehaviour {
	public RectTransform sourceTransform;
	public Vector3 destinationVector;
	public float cameraSpeed = 400;
	public bool moveCameraToLevel = false;

	List<WorldMapLevel> worldMapLevels;

	public void StopCameraLookAtLevelMovement() {
		moveCameraToLevel = false;
	}

	/// <summary>
	/// Each unlocked level and each level locked only by god power registers itself from Start; the
	/// work runs only on the last expected call.
	/// </summary>
	public void AddUnlockedWorldMapLevel(WorldMapLevel worldMapLevel) {
		worldMapLevels.Add(worldMapLevel);

		// Check that we have processed all unlocked levels.
		// We add 1 to compensate for the locked level sitting in the list.
		if(worldMapLevels.Count - 1 == IOManager.PlayerStatistics.CompletedLevels.Count) {
			// Create a clone just to be able to remove elements from it.
			List<WorldMapLevel> worldMapLevelsClone = new List<WorldMapLevel>();

			foreach(WorldMapLevel level in worldMapLevels) {
				// We do not want a level that is required by another level, as this would mean it is unlocked.
				// So we make sure we remove these from the list of possible last unlocked levels.
				if(level.RequiredLevelToUnlock != null) {
					WorldMapLevel requiredLevelToUnlock = level.RequiredLevelToUnlock.GetComponent<WorldMapLevel>();
					if(worldMapLevelsClone.Contains(requiredLevelToUnlock)) {
						worldMapLevelsClone.Remove(requiredLevelToUnlock);
					}
				}

				// We need to find the last unlocked level that does not contain a level requiring it.
				bool requiresUnlockedLevel = false;

				foreach(WorldMapLevel otherLevel in worldMapLevelsClone) {
					if(otherLevel.RequiredLevelToUnlock != null && otherLevel.RequiredLevelToUnlock.GetComponent<WorldMapLevel>() == level) {
						requiresUnlockedLevel = true;
						break;
					}
				}

				// The level does not require an unlocked level. Hence, this level in the list of levels could be the last unlocked level.
				if(!requiresUnlockedLevel) {
					// The clone ends with levels no other registered level requires; index 0 is
					// taken as the newest unlocked one.
					worldMapLevelsClone.Add(level);
				}
			}

			if(worldMapLevelsClone.Count > 0) {
				if(worldMapLevelsClone[0].RequiredLevelToUnlock != null) {
					// Point to the level that needs to be unlocked to unlock the level if such a level exists.
					sourceTransform.position = worldMapLevelsClone[0].RequiredLevelToUnlock.GetComponent<WorldMapLevel>().CameraPosition(false);
					worldMapLevelsClone[0].CameraLookAtLevel(false);
					// The player token walks towards this level on this event.
					PantheonEvents.FireOnNewLastUnlockedLevelFound(worldMapLevelsClone[0]);
				} else {
					// Else we just look at the available level to play.
					sourceTransform.position = worldMapLevelsClone[0].CameraPosition(false);
				}
			} else {
				Debug.LogError("We did not find an unlocked level.");
			}
		}
	}

	void Awake() {
		this.worldMapLevels = new List<WorldMapLevel>();
	}

	// Update is called once per frame
	void Update () {
		if(moveCameraToLevel) {
			// Moves at cameraSpeed units per second, 400 by default, without overshooting.
			sourceTransform.position = Vector3.MoveTowards(sourceTransform.position, destinationVector, cameraSpeed * Time.deltaTime);
			float distanceToDestination = Vector3.Distance(sourceTransform.position, destinationVector);
			
			// Stops within 1 unit of the target.
			if(distanceToDestination <= 1) {
				moveCameraToLevel = false;
			}
		}
	}
}
