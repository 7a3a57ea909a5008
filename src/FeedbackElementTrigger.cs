using UnityEngine;

/// <summary>
/// One-shot feedback: Show fires the animation and the object deactivates itself when it ends.
/// </summary>
public class FeedbackElementTrigger : MonoBehaviour 
{
	public float animationThreshold = 1.0f; // Duration check of the animation
	Animator animator; // The animation component of the object

	AnimatorStateInfo currentInfo; // The current state of the animation
	
	////////////////////
	// INITIALIZATION //
	////////////////////
	
	protected virtual void Awake ()
	{
		animator = GetComponent<Animator>();
	}
	
	////////////////////////
	// EXECUTE ANIMATIONS //
	////////////////////////
	
	/// <summary>
	/// Makes the feedback element visible again
	/// </summary>
	public void Show ()
	{
		gameObject.SetActive(true);
		animator.SetTrigger("TriggerFeedback");
	}
	
	/// <summary>
	/// Hides the feedback element
	/// </summary>
	public void Hide ()
	{
		animator.StopPlayback();
		gameObject.SetActive(false);
	}
	
	protected virtual void Update ()
	{
		currentInfo = animator.GetCurrentAnimatorStateInfo(0);
        // Checks whatever state is current, so any state running past the threshold deactivates
        // the object, including an idle loop.
        if (currentInfo.normalizedTime > animationThreshold)
		{
			gameObject.SetActive(false);
		}
	}
}
