using UnityEngine;

/// <summary>
/// A sheep of the flock: runs forward while RUNNING and shows its state through the Animator's
/// State parameter unless the animation is locked.
/// </summary>
public class Sheep : MonoBehaviour
{
	public enum SheepState
	{
		RUNNING,
		EATING,
		HOLD,
		ROLLING,
		DEAD,
		SQUASHED
	}

	public float speed = 1.0f;
	public FeedbackElementTrigger negativeFeedback;

	public SheepState State { get; private set; }
	public SheepState PreviousState { get; private set; }
	/// <summary>
	/// Keeps the sheep's own state changes from touching the animation; SetAnimationState still
	/// sets it.
	/// </summary>
	public bool LockAnimationState { get; set; }
	public float SpeedMultiplier { get; set; }

	private Animator animator;

	public void Awake()
	{
		animator = GetComponent<Animator>();
		SpeedMultiplier = 1;
	}

	public void Update()
	{
		if (State == SheepState.RUNNING)
		{
			transform.position += transform.forward * speed * SpeedMultiplier * Time.deltaTime;
		}
	}

	public void ChangeState(SheepState state)
	{
		PreviousState = State;
		State = state;

		if (!LockAnimationState)
		{
			SetAnimationState(GetAnimationState(state));
		}
	}

	public void SetAnimationState(AnimationStates.Sheep animationState)
	{
		animator.SetInteger(AnimationParameters.Sheep.STATE, (int) animationState);
	}

	public void ShowNegativeFeedback()
	{
		negativeFeedback.Show();
	}

	public void DisableAllFeedback()
	{
		foreach (FeedbackElementToggle toggle in GetComponentsInChildren<FeedbackElementToggle>())
		{
			toggle.gameObject.SetActive(false);
		}

		foreach (FeedbackElementTrigger trigger in GetComponentsInChildren<FeedbackElementTrigger>())
		{
			trigger.gameObject.SetActive(false);
		}
	}

	private AnimationStates.Sheep GetAnimationState(SheepState state)
	{
		switch (state)
		{
		case SheepState.EATING:
			return AnimationStates.Sheep.EATING;
		case SheepState.HOLD:
			return AnimationStates.Sheep.STUCK;
		case SheepState.ROLLING:
			return AnimationStates.Sheep.ROLLING;
		case SheepState.DEAD:
			return AnimationStates.Sheep.DEAD;
		case SheepState.SQUASHED:
			return AnimationStates.Sheep.SQUASHED;
		default:
			return AnimationStates.Sheep.RUNNING;
		}
	}
}
