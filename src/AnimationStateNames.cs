/// <summary>
/// Animator state names, kept apart from parameter names; FeedbackElementToggle checks Disappear by
/// literal text.
/// </summary>
public class AnimationStateNames
{
	public class Cyclops
	{
	    public const string GRAB = "Grab";
        public const string GRAB_FAIL = "GrabFail";
		public const string GRAB_SUCCEED = "GrabSucceed";	
	}
	
	public class SheepFeedback
	{
		public const string DISAPPEAR = "Disappear";
	}
}
