/*
 * One level button on the world map. It decides whether it is locked, shows the medal earned, and
 * supplies camera targets and detail popups. The lock state lives only in the Image sprite: Lock
 * and Unlock write it and IsLocked reads it back. Awake caches components, and Start then sets the
 * medals and lock state and reports unlocked or god-locked levels to the camera controls. A level
 * that would be open except for a missing god power level is flagged, so ShowDetails fires the
 * locked-level event instead of opening details.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldMapLevel : MonoBehaviour {
	public Material material;
	public Sprite lockedTexture;
	public Sprite unlockedTexture;
	public Color lockedBaseColor;
	public Color unlockedBaseColor;
	public Color lockedHoverColor;
	public Color unlockedHoverColor;
	public string levelName = string.Empty;

	/*
	 *  Level can require just a normal level or a God level. It will be explicitly shown on the map if the god track is cleared.
	 */ 
	public GameObject RequiredLevelToUnlock;
	public bool requiresGodLevelToUnlock;
	public God requiredGodToUnlock = God.Zeus;
	public int requiredGodLevelToUnlock = 1;

	bool isBeingHovered;
	bool isBeingFaded;

	public int sheepInLevel = 7;
	public bool isGodLevel;
	public int flowersInLevel;
	public RectTransform levelDetailsOverlay;
	public string comicSceneBefore;

	public GameObject bronze;
	public GameObject silver;
	public GameObject gold;

	public GameObject overridingPopup;

	bool isLockedSolelyDueToRequiredGodPowerLevel;
	Image imageComponent;
	RectTransform backgroundTransform;
	RectTransform rectTransform;
	WorldMapCameraControls cameraControls;

	public void Start() {
		this.UpdateLevelLabels();
		this.UpdateLockState();
		
		// God-locked levels are reported too, so the camera controls count them among the unlocked
		// levels.
		if(this.imageComponent.sprite == this.unlockedTexture || isLockedSolelyDueToRequiredGodPowerLevel) {
			cameraControls.AddUnlockedWorldMapLevel(this);
		}
	}

	public void UpdateLevelLabels() {
		if(IOManager.PlayerStatistics.HasCompletedLevel(levelName)) {
			float percentOfLevel = CalculatePercentageOfLevel();
			if(percentOfLevel > UserInterfaceParameters.BRONZE_MINIMUM_VALUE && percentOfLevel < UserInterfaceParameters.SILVER_MINIMUM_VALUE) {
				UpdateStarSheep(true, false, false);
			} else if (percentOfLevel >= UserInterfaceParameters.SILVER_MINIMUM_VALUE && percentOfLevel < UserInterfaceParameters.GOLD_MINIMUM_VALUE) {
				UpdateStarSheep(false, true, false);
			} else if(percentOfLevel >= UserInterfaceParameters.GOLD_MINIMUM_VALUE) {		
				UpdateStarSheep(false, false, true);
			}
		} else {
			UpdateStarSheep(false, false, false);
		}
	}

	public void UpdateLockState() {
		// The flag is cleared first so that a re-check with the god requirement now met leaves it
		// false.
		this.isLockedSolelyDueToRequiredGodPowerLevel= false;

		if(this.RequiredLevelToUnlock == null) {
			// This should only happen for level 1-1.
			this.Unlock();
		} else {
			// Check if the level we are required to play by is complete.
			WorldMapLevel requiredLevel = this.RequiredLevelToUnlock.GetComponent<WorldMapLevel>();
			
			if(IOManager.PlayerStatistics.HasCompletedLevel(requiredLevel.levelName)) {
				// This is the only path that sets the flag: the required level is complete but the
				// god power level is missing.
				if(this.requiresGodLevelToUnlock && !IOManager.PlayerStatistics.HasGodPowerLevel(this.requiredGodToUnlock, this.requiredGodLevelToUnlock)) {
					this.isLockedSolelyDueToRequiredGodPowerLevel = true;				
					this.Lock();
				} else {
					this.Unlock();
				}
			} else {
				this.Lock();
			}
		}
	}
	
	public void ShowDetails() {
		if(this.isLockedSolelyDueToRequiredGodPowerLevel) {
			// For a level named Forest, the key is WorldmapForestLockDescription.
			string description = "Worldmap" + this.levelName + "LockDescription";
			string descriptionMessage = "No localization set for " + description;
			
			if(SmartLocalization.LanguageManager.Instance.HasKey(description)) {
				descriptionMessage = SmartLocalization.LanguageManager.Instance.GetTextValue(description);
			}
			
			PantheonEvents.FireOnActivateLockedLevel(this.requiredGodToUnlock, this.requiredGodLevelToUnlock, descriptionMessage);
		} else if(!this.IsLocked()) {
			// An overriding popup replaces the details overlay, and the return keeps both from
			// opening.
			if(overridingPopup != null) {
				overridingPopup.SetActive(true);
				return;
			}
			
			GameObject.Find("LevelManager").GetComponent<WorldMapLevelManager>().ShowLevelDetails(this);
		} else {
			// Nothing. Level is locked.
		}
	}

	public Vector3 CameraPosition(bool includeHeightOfOverlay) {
		// This gives the background position that puts this level at the screen centre. On a
		// 1024×768 screen, with the background at y 0 and the level at y 300, the result is 0 −
		// 300 + 384 = 84.
		float yPosition = this.backgroundTransform.position.y - this.gameObject.transform.position.y + Screen.height / 2f;
		
		// It is locked because we cannot include the overlay height in the calculation.
		if(!this.IsLocked() && includeHeightOfOverlay) {
			// An overlay 400 tall and a level 90 tall shift y down by 200 − 30 = 170.
			yPosition -= (this.levelDetailsOverlay.sizeDelta.y / 2f - this.rectTransform.sizeDelta.y / 3);
		}
		
		return new Vector3(this.backgroundTransform.position.x - this.gameObject.transform.position.x + Screen.width / 2f
		                   , yPosition
		                   , this.backgroundTransform.position.z);
	}
	
	public void CameraLookAtLevel(bool includeHeightOfOverlay) {
		// WorldMapCameraControls.Update moves the camera toward this target while the flag stays
		// true.
		cameraControls.destinationVector = CameraPosition(includeHeightOfOverlay);
		cameraControls.moveCameraToLevel = true;
	}

	public float CalculatePercentageOfLevel() {
		// Sheep and flowers count as equal items: 5 of 7 sheep plus 3 of 3 flowers gives 8 of 10,
		// which is 80.
		float totalLevelSheeps = sheepInLevel+flowersInLevel;
		float collectedSheepCount = IOManager.PlayerStatistics.GetCollectedSheepCount(this.levelName) + IOManager.PlayerStatistics.GetCollectedFlowerCount(this.levelName);
		return (collectedSheepCount/totalLevelSheeps)*100;
	}
	
	public void Awake() {
		// OnDestroy unsubscribes under the same test, so requiresGodLevelToUnlock must not change
		// between the two.
		if(requiresGodLevelToUnlock) {
			PantheonEvents.OnChangeWoollet += HandleOnChangeWoollet;
		}
		
		// Camera.main must carry WorldMapCameraControls, and the parent's RectTransform is the map
		// background that CameraPosition uses.
		this.cameraControls = Camera.main.GetComponent<WorldMapCameraControls>();
		this.rectTransform = this.GetComponent<RectTransform>();
		this.backgroundTransform = this.transform.parent.GetComponent<RectTransform>();
		this.imageComponent = this.GetComponent<Image>();
	}

	public void OnDestroy() {
		if(requiresGodLevelToUnlock) {
			PantheonEvents.OnChangeWoollet -= HandleOnChangeWoollet;
		}
	}

	void UpdateStarSheep(bool enableBronze, bool enableSilver, bool enableGold) {
		if (bronze != null && silver != null && gold != null) {
			bronze.SetActive (enableBronze);
			silver.SetActive(enableSilver);		
			gold.SetActive(enableGold);
		}
	}
	
	void HandleOnChangeWoollet (int newWoolValue)
	{
		// The wool value is not used; any change makes a still-locked level re-check its lock.
		if(this.IsLocked()) {
			this.UpdateLockState();
		}
	}

	bool IsLocked() {
		// Lock state is read back from the sprite, which only Lock and Unlock write.
		return this.imageComponent.sprite == this.lockedTexture;
	}
	
	void Unlock() {
		this.imageComponent.sprite = this.unlockedTexture;
		this.imageComponent.color = this.unlockedBaseColor;
	}
	
	void Lock() {
		this.imageComponent.sprite = this.lockedTexture;
		this.imageComponent.color = this.lockedBaseColor;
	}
}
