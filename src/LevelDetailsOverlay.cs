/*
 * Fills the level details popup each time it is enabled: the collected-over-total counts, a medal
 * from the level's combined percentage, a row of god power and consumable icons, and a localized
 * title. OnEnable sets percentage targets for the two sliders and turns on animateScore, and
 * Update then grows the sheep bar to its target before the flower bar starts. ResetValues runs
 * before any target is set. The row's icons are placed in the order Zeus, Hermes, consumable, each
 * only when the player qualifies, and the panel is sized to fit whichever ones are shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelDetailsOverlay : MonoBehaviour {
	public RectTransform powerPanel;
	public RectTransform consumableEatSpeed;

	public RectTransform zeusGodPower;
	public Sprite[] zeusGodLevels;
	public RectTransform hermesGodPower;

	public Vector2 startPosition;
	public float elementSpacing;

	public Text sheepCollected;
	public Text flowersCollected;
	public int barFillSpeed = 50;
	public RectTransform backgroundRect;
	public WorldMapLevel selectedLevel;

	public Slider sheepSlider;
	public Slider flowerSlider;

	public GameObject bronze;
	public GameObject silver;
	public GameObject gold;

	public Text levelNameText;
	
	/// <summary>
	/// Index of the next free slot in the power row; it restarts at 0 on every OnEnable.
	/// </summary>
	int elementCount;
	/// <summary>
	/// Slider targets in percent, from 0 to 100.
	/// </summary>
	float sheepHitScore;
	float flowerHitScore;
	bool animateScore;
	float currentSheepBarFill;
	float currentFlowerBarFill;
	
	string levelNameLocalizationKey;

	/// <summary>
	/// Clears bars, targets and medals so reopening for another level animates from zero instead of
	/// from the last level's values.
	/// </summary>
	private void ResetValues() {
		UpdateStarSheep(false, false, false);
		this.sheepSlider.value = 0;
		this.flowerSlider.value = 0;
		this.sheepHitScore = 0;
		this.flowerHitScore = 0;
		this.currentSheepBarFill = 0;
		this.currentFlowerBarFill = 0;
	}

	// Update is called once per frame
	void Update () {
		if(animateScore) {
			// The sheep bar runs first, and the flower bar starts only once the sheep fill passes
			// its target. Because the test is <=, a target of 0 still takes one step before
			// control moves on.
			if(currentSheepBarFill <= sheepHitScore) {
				// Fill is in percent per second; with barFillSpeed 50 a full bar takes two
				// seconds. The last step stops at the target.
				currentSheepBarFill += Time.deltaTime * barFillSpeed;
				sheepSlider.value = Mathf.Min(currentSheepBarFill, sheepHitScore);
			} else if(currentFlowerBarFill <= flowerHitScore) {
				currentFlowerBarFill += Time.deltaTime * barFillSpeed;
				flowerSlider.value = Mathf.Min(currentFlowerBarFill, flowerHitScore);
			} else {
				animateScore = false;
			}
		}
	}

	void UpdateStarSheep(bool enableBronze, bool enableSilver, bool enableGold) {
		// All three medal objects must be assigned; if any is missing, no medal changes.
		if (bronze != null && silver != null && gold != null) {
			bronze.SetActive (enableBronze);
			silver.SetActive(enableSilver);		
			gold.SetActive(enableGold);
		}
	}

	void OnEnable() {
		// selectedLevel must be assigned before the overlay is activated, as
		// WorldMapLevelManager.ShowLevelDetails does.
		Level level = IOManager.PlayerStatistics.GetLevel(selectedLevel.levelName);

		// Runs before the new targets are set so that the bars restart from zero.
		ResetValues();

		// Usually we are on the top level map, when we get all the gods. So we need to make sure that we actually have collected sheeps.
		if (level != null) {
			sheepCollected.text = "" + level.CollectedSheep + "/" + this.selectedLevel.sheepInLevel;
			flowersCollected.text = "" + level.CollectedFlowers + "/" + this.selectedLevel.flowersInLevel;

			// For example, 5 of 7 sheep gives 71.43 and 2 of 3 flowers gives 66.67.
			sheepHitScore = (((float)level.CollectedSheep / this.selectedLevel.sheepInLevel) * 100);
			flowerHitScore = (((float)level.CollectedFlowers / this.selectedLevel.flowersInLevel) * 100);	
			animateScore = true;
			

			// Medal bands: above 0 and under 50 is bronze, 50 to under 90 silver, 90 and above gold.
			// Exactly 0 shows no medal.
			float percentOfRound = selectedLevel.CalculatePercentageOfLevel();
			
			// This percentage counts sheep and flowers together as one pool, unlike the per-bar
			// scores: 5 of 7 sheep plus 2 of 3 flowers gives 7 of 10, which is 70.
			if(percentOfRound > UserInterfaceParameters.BRONZE_MINIMUM_VALUE && percentOfRound < UserInterfaceParameters.SILVER_MINIMUM_VALUE) {
				UpdateStarSheep(true, false, false);
			} else if (percentOfRound >= UserInterfaceParameters.SILVER_MINIMUM_VALUE && percentOfRound < UserInterfaceParameters.GOLD_MINIMUM_VALUE) {
				UpdateStarSheep(false, true, false);
			} else if(percentOfRound >= UserInterfaceParameters.GOLD_MINIMUM_VALUE) {		
				UpdateStarSheep(false, false, true);
			}
		} else {
			this.sheepCollected.text = "0/" + this.selectedLevel.sheepInLevel;
			this.flowersCollected.text = "0/" + this.selectedLevel.flowersInLevel;
			UpdateStarSheep (false, false, false);
		}

		// Each visible icon sits at startPosition plus (spacing + its width) times its slot index.
		this.elementCount = 0;
		float powerPanelWidth = 0;

		if(IOManager.PlayerStatistics.HasGodPowerLevel(God.Zeus, 1)) {
			this.zeusGodPower.gameObject.SetActive(true);
			// With spacing 10 and icons 60 wide, slot 0 is at startPosition, slot 1 is 70 to the
			// right and slot 2 is 140 to the right.
			this.zeusGodPower.anchoredPosition = startPosition + new Vector2((this.elementSpacing + this.zeusGodPower.sizeDelta.x) * this.elementCount++, 0);
			Text godText = zeusGodPower.FindChild("Text").GetComponent<Text>();
			godText.text = IOManager.PlayerStatistics.GetGodPower(God.Zeus).Level.ToString();
			
			// The sprite array is indexed by the Zeus power level, so it must hold an entry at
			// that index.
			zeusGodPower.GetComponent<Image>().sprite = zeusGodLevels[IOManager.PlayerStatistics.GetGodPower(God.Zeus).Level];
			powerPanelWidth += this.elementSpacing + this.zeusGodPower.sizeDelta.x;
		} else {
			this.zeusGodPower.gameObject.SetActive(false);
		}
		
		if(IOManager.PlayerStatistics.HasGodPowerLevel(God.Hermes, 1)) {
			this.hermesGodPower.gameObject.SetActive(true);
			this.hermesGodPower.anchoredPosition = startPosition + new Vector2((this.elementSpacing + this.hermesGodPower.sizeDelta.x) * this.elementCount++, 0);
			Text godText = this.hermesGodPower.FindChild("Text").GetComponent<Text>();
			godText.text = IOManager.PlayerStatistics.GetGodPower(God.Hermes).Level.ToString();

			powerPanelWidth += this.elementSpacing + this.hermesGodPower.sizeDelta.x;
		} else {
			this.hermesGodPower.gameObject.SetActive(false);
		}

		// Only Hermes has consumables.
		if(IOManager.PlayerStatistics.HasGodPowerLevel(God.Hermes, 0)) {
			this.consumableEatSpeed.gameObject.SetActive(true);
			this.consumableEatSpeed.anchoredPosition = startPosition + new Vector2((this.elementSpacing + this.consumableEatSpeed.sizeDelta.x) * this.elementCount++, 0);
			
			// The cast gives index 0, the EatSpeed count.
			this.consumableEatSpeed.GetComponentInChildren<Text>().text = IOManager.PlayerStatistics.Consumables[(int)ConsumableTypes.EatSpeed].ToString();

			powerPanelWidth += this.elementSpacing + this.consumableEatSpeed.sizeDelta.x;
		} else {
			this.consumableEatSpeed.gameObject.SetActive(false);
		}

		// The trailing spacing closes the row: three icons 60 wide with spacing 10 give 3 × 70 +
		// 10 = 220.
		if(powerPanelWidth > 0) {
			powerPanelWidth += this.elementSpacing;
			this.powerPanel.sizeDelta = new Vector2(powerPanelWidth, this.powerPanel.sizeDelta.y);
			this.powerPanel.gameObject.SetActive(true);
		} else {
			this.powerPanel.gameObject.SetActive(false);
		}

		// For a level named Forest, the key is ForestPopupName.
		this.levelNameLocalizationKey = selectedLevel.levelName + "PopupName";

		if (SmartLocalization.LanguageManager.Instance.HasKey (this.levelNameLocalizationKey)) {
			this.levelNameText.text = SmartLocalization.LanguageManager.Instance.GetTextValue(this.levelNameLocalizationKey);
		} else {
			this.levelNameText.text = "Localization not set for " + this.levelNameLocalizationKey;
		}
	}
}
