/// <summary>
/// Animator parameter names grouped by the object they drive; each value must match a parameter in
/// that object's animator controller.
/// </summary>
public class AnimationParameters
{
	public class Sheep
	{
		public const string STATE = "State";
	}

    public class Cyclops
    {
        public const string GRAB_LEFT = "GrabLeft";
        public const string GRAB_RIGHT = "GrabRight";
        public const string RAGE = "Enraged";
        public const string GRAB_SUCCEED = "GrabSucceed";
        public const string GRAB_FAIL = "GrabFail";
        public const string LIGHTNING_HIT = "HitByLightning";
    }

	public class Pillar
	{
		public const string FALL = "Fall";
	}
	
	public class Finger
	{
		public const string SWIPE = "SwipeTutorial";
		public const string GODPOWER = "GodpowerTutorial";
	}
	
	public class SheepFeedback
	{
		/// <summary>
		/// Starts lowercase, unlike the rest; FeedbackElementToggle passes this same text as a
		/// literal.
		/// </summary>
		public const string SHOULDVANISH = "shouldVanish";
	}
}
