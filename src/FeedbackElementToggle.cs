using UnityEngine;

/// <summary>
/// Shows and hides via the shouldVanish bool and deactivates itself once the Disappear state passes
/// the threshold.
/// </summary>
public class FeedbackElementToggle : MonoBehaviour 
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
		animator.SetBool("shouldVanish", false);
	}
	
	/// <summary>
	/// Hides the feedback element
	/// </summary>
	public void Hide ()
	{
		// The object stays active until Update sees the Disappear animation finish.
		animator.SetBool("shouldVanish", true);
	}

    protected virtual void Update()
    {
        currentInfo = animator.GetCurrentAnimatorStateInfo(0);

        // normalizedTime above 1 means the state has played through once; a lower threshold cuts
        // it short.
        if (currentInfo.IsName("Disappear") && currentInfo.normalizedTime > animationThreshold)
        {
            gameObject.SetActive(false);
        }
    }
}
