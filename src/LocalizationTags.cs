/// <summary>
/// Holds the string keys for translated text and two language codes, grouped by screen or feature.
/// Most values repeat the constant's wording as capitalized words without separators.
/// </summary>
public class LocalizationTags
{
    /// <summary>
    /// Language codes in language-region form: English for Great Britain and Danish for Denmark.
    /// </summary>
    public const string LANGUAGE_CODE_EN = "en-GB";
    public const string LANGUAGE_CODE_DA = "da-DK";

	/// <summary>
	/// Screen labels. The pause, resume, mute and unmute values are single words, unlike the
	/// prefixed style used by the rest.
	/// </summary>
	public const string SCORE_SCREEN_BONUSES = "ScoreScreenBonuses";
	public const string SCORE_SCREEN_SUCCESS = "ScoreScreenSuccess";
	public const string SCORE_SCREEN_PENALTY = "ScoreScreenPenalty";
	public const string GAME_SCREEN_PAUSE = "Pause";
	public const string PAUSE_SCREEN_RESUME = "Resume";
	public const string PAUSE_SCREEN_MUTE = "Mute";
	public const string PAUSE_SCREEN_UNMUTE = "Unmute";
	public const string FAILURE_SCREEN_TITLE = "FailureScreenTitle";
	public const string FAILURE_SCREEN_TIPS = "FailureScreenTips";
	public const string INGAME_SCREEN_WOOLCOUNT = "IngameScreenWoolcount";
	public const string INGAME_CONSUMABLE_BUTTON_TEXT = "IngameConsumableButtonText";
	public const string PAUSE_SCREEN_RETURN_TO_MAP = "PauseScreenReturnToMap";
	/// <summary>
	/// Keys for the Zeus power reset: a cooldown note and a text for buying with wool.
	/// </summary>
	public const string ZEUS_POWER_RESET_COOLDOWN_INFO = "ZeusPowerResetCooldownInfo";
	public const string ZEUS_POWER_RESET_BUY_WOOL_TEXT = "ZeusPowerResetBuyWoolText";
	
	/// <summary>
	/// One name key per god, twelve in all, in the same order as the flavour keys below.
	/// </summary>
	public const string GOD_NAME_ZEUS = "GodNameZeus";
	public const string GOD_NAME_ATHENA = "GodNameAthena";
	public const string GOD_NAME_ARES = "GodNameAres";
	public const string GOD_NAME_ARTEMIS = "GodNameArtemis";
	public const string GOD_NAME_APOLLO = "GodNameApollo";
	public const string GOD_NAME_DEMETER = "GodNameDemeter";
	public const string GOD_NAME_HEPHAESTUS = "GodNameHephaestus";
	public const string GOD_NAME_HERMES = "GodNameHermes";
	public const string GOD_NAME_DIONYSUS = "GodNameDionysus";
	public const string GOD_NAME_APHRODITE = "GodNameAphrodite";
	public const string GOD_NAME_POSEIDON = "GodNamePoseidon";
	public const string GOD_NAME_HADES = "GodNameHades";

	/// <summary>
	/// Flavour text keys, one per god, mirroring the name list so that a god's two keys share the
	/// same suffix.
	/// </summary>
	public const string GOD_FLAVOUR_ZEUS = "GodFlavourZeus";
	public const string GOD_FLAVOUR_ATHENA = "GodFlavourAthena";
	public const string GOD_FLAVOUR_ARES = "GodFlavourAres";
	public const string GOD_FLAVOUR_ARTEMIS = "GodFlavourArtemis";
	public const string GOD_FLAVOUR_APOLLO = "GodFlavourApollo";
	public const string GOD_FLAVOUR_DEMETER = "GodFlavourDemeter";
	public const string GOD_FLAVOUR_HEPHAESTUS = "GodFlavourHephaestus";
	public const string GOD_FLAVOUR_HERMES = "GodFlavourHermes";
	public const string GOD_FLAVOUR_DIONYSUS = "GodFlavourDionysus";
	public const string GOD_FLAVOUR_APHRODITE = "GodFlavourAphrodite";
	public const string GOD_FLAVOUR_POSEIDON = "GodFlavourPoseidon";
	public const string GOD_FLAVOUR_HADES = "GodFlavourHades";

	/// <summary>
	/// Shop keys; the first value keeps the question mark inside the key itself.
	/// </summary>
	public const string PANTHEON_BUY_QUESTIONMARK = "PantheonBuy?";
	public const string PANTHEON_BUY_WOOL_HEADLINE = "PantheonBuyWoolHeadline";
	public const string PANTHEON_BUY_WOOL_DESCRIPTION = "PantheonBuyWoolDescription";
	/// <summary>
	/// A second wool offer, with a headline and description paired like the first.
	/// </summary>
	public const string PANTHEON_BUY_WOOL2_HEADLINE = "PantheonBuyWool2Headline";
	public const string PANTHEON_BUY_WOOL2_DESCRIPTION = "PantheonBuyWool2Description";

	
	/// <summary>
	/// Key for the lock description of the fourth world-map level.
	/// </summary>
	public const string WORLDMAP_LEVEL_04_LOCK_DESCRIPTION = "WorldmapLevel04LockDescription";
	
	public const string WORLDMAP_END_HEADLINE = "WorldmapEndHeadline";
	public const string WORLDMAP_END_DESCRIPTION = "WorldmapEndDescription";
	
	/// <summary>
	/// Score-screen keys listed apart from the earlier score-screen group.
	/// </summary>
	public const string SCORE_SCREEN_IMPROVEMENT = "ScoreScreenImprovement";
	public const string SCORE_SCREEN_PERFECT_RUN = "ScoreScreenPerfectRun";

	/// <summary>
	/// Two lines of the flower tutorial in the first level.
	/// </summary>
	public const string TUTORIAL_LEVEL1_EAT_FLOWER_LINE1 = "TutorialLevel1EatFlowerLine1";
	public const string TUTORIAL_LEVEL1_EAT_FLOWER_LINE2 = "TutorialLevel1EatFlowerLine2";
	
	/// <summary>
	/// Comic panel texts numbered from 1: five for the first comic and seven for the second.
	/// </summary>
	public const string COMIC1_TEXT1 = "Comic1Text1";
	public const string COMIC1_TEXT2 = "Comic1Text2";
	public const string COMIC1_TEXT3 = "Comic1Text3";
	public const string COMIC1_TEXT4 = "Comic1Text4";
	public const string COMIC1_TEXT5 = "Comic1Text5";
	
	public const string COMIC2_TEXT1 = "Comic2Text1";
	public const string COMIC2_TEXT2 = "Comic2Text2";
	public const string COMIC2_TEXT3 = "Comic2Text3";
	public const string COMIC2_TEXT4 = "Comic2Text4";
	public const string COMIC2_TEXT5 = "Comic2Text5";
	public const string COMIC2_TEXT6 = "Comic2Text6";
	public const string COMIC2_TEXT7 = "Comic2Text7";
}
