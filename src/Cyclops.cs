/*
 * Moves a cyclops along z so it stays a set distance behind the bottom middle of the screen, as
 * given by ProgressPoint, and lets it grab sheep. Static EventManager and LevelEvents events are
 * subscribed in Start and removed in OnDestroy, and they switch currentCyclopsState. Update
 * changes positionOffset according to that state and then places the model. A death-zone event
 * starts a grab animation, and collisions during the Grab animator state attach sheep to the right
 * palm. OnGrabEnd picks the success or fail animation from how many were caught, and ClearGrab
 * deactivates them.
 */
using System.Collections.Generic;
using UnityEngine;

public class Cyclops : MonoBehaviour
{
    [System.Serializable]
    public class AudioClips
    {
        public AudioClip enterCyclops;
        public AudioClip snatch;
        public AudioClip grabFail;
        public AudioClip rageFit;
        public AudioClip mocking;
        public AudioClip grab;
    }

	public enum CyclopsState
	{
		RUNNING,
        ADVANCING,
        RETREATING,
        WALKINGTORAGE,
        RAGING
	}
	
	public AudioClips audioClips;
    public CyclopsState currentCyclopsState;

    /// <summary>
    /// Upper limit of positionOffset while ADVANCING; once it is passed, the offset is clamped back
    /// to it and the state drops to RUNNING.
    /// </summary>
    public float cyclopsInDangerzoneThreshold;
    /// <summary>
    /// Offset at which WALKINGTORAGE turns into RAGING.
    /// </summary>
    public float cyclopsNearTempleThreshold;
    /// <summary>
    /// Rate, in units per second, at which ADVANCING and WALKINGTORAGE raise positionOffset and
    /// RETREATING lowers it.
    /// </summary>
    public float positionOffsetIncreasePerSecond;
    public float cyclopsVolume = 1.0f;
    public TrailRenderer trailCyclopsHand;

    /// <summary>
    /// Distance added to the screen-bottom anchor; 1 is both the start value and the floor that
    /// RETREATING stops at.
    /// </summary>
    private float positionOffset = 1f;
    /// <summary>
    /// Subtracted only in Update, so after the first frame the cyclops sits one unit behind where
    /// Start put it.
    /// </summary>
    private float animationPositionCompensation = 1f;
    private Animator animator;
    private Bounds skinnedMeshBounds;
    private IList<GameObject> currentlyGrabbedSheep;
    private AudioPool audioPool;
    /// <summary>
    /// Blocks a new grab until OnGrabEnd clears it, so repeated death-zone events during one grab
    /// start only one animation.
    /// </summary>
    private bool isGrabbing;

    [SerializeField] private Transform modelGeo;
    [SerializeField] private Transform leftHand;
    [SerializeField] private Transform rightHandPalm;

    public void Start()
    {
        audioPool = SceneSingleton<AudioPool>.Instance;
        audioPool.PlaySound(-1,cyclopsVolume, audioClips.enterCyclops, 1f);

        animator = GetComponent<Animator>();
        currentlyGrabbedSheep = new List<GameObject>();
        // The mesh depth from localBounds is used to pull the cyclops back by half its size from
        // the anchor.
        skinnedMeshBounds = modelGeo.GetComponent<SkinnedMeshRenderer>().localBounds;

        // Example: anchor z 10, mesh depth 4 and offset 1 give z 9; y is forced to 0 here but kept
        // as is in Update.
        transform.position = new Vector3(transform.position.x, 0, 
			SceneSingleton<ProgressPoint>.Instance.GetScreenMiddleBottom().z - skinnedMeshBounds.size.z / 2 + positionOffset);

        EventManager.OnEnterDangerZone += OnSheepEnterDangerZone;
        EventManager.OnEnterDeathZone += OnSheepEnterDeathZone;
        EventManager.OnLastSheepExitDangerZone += OnLastSheepExitDangerZone;
        LevelEvents.OnLevelEnd += RageOnLevelEnd;

        trailCyclopsHand.enabled = false;
        isGrabbing = false;
    }

	public void Update()
	{
		// Only the offset changes in the switch; the placement below runs for every state but
		// RAGING, so a RUNNING cyclops still follows the moving screen.
		switch (currentCyclopsState)
		{
		case CyclopsState.RUNNING :
			break;
		case CyclopsState.ADVANCING :
			positionOffset += positionOffsetIncreasePerSecond * Time.deltaTime;
			break;
		case CyclopsState.RETREATING :
                // While a grab result animation plays on layer 0 the retreat pauses, so the
                // cyclops doesn't back away mid-animation.
                if (!animator.GetCurrentAnimatorStateInfo(0).IsName("GrabSucceed") && !animator.GetCurrentAnimatorStateInfo(0).IsName("GrabFail"))
                {
                    positionOffset -= positionOffsetIncreasePerSecond * Time.deltaTime;
                }
			break;
		case CyclopsState.WALKINGTORAGE :
			positionOffset += positionOffsetIncreasePerSecond * Time.deltaTime;
			break;
		case CyclopsState.RAGING :
			// Returning here stops all movement, so a raging cyclops stays where it was when it
			// reached the temple threshold.
			return;
		default :
			break;
		}


        // Example: anchor z 10, mesh depth 4, offset 1.5 and compensation 1 give z 10 - 2 + 1.5 -
        // 1 = 8.5.
        transform.position = new Vector3(transform.position.x, transform.position.y, 
            SceneSingleton<ProgressPoint>.Instance.GetScreenMiddleBottom().z - skinnedMeshBounds.size.z / 2 + positionOffset - animationPositionCompensation);

        if (currentCyclopsState == CyclopsState.WALKINGTORAGE)
        {
            // The offset is clamped to the threshold so the rage position doesn't depend on how
            // far the last frame overshot.
            if (positionOffset >= cyclopsNearTempleThreshold)
            {
                currentCyclopsState = CyclopsState.RAGING;
                positionOffset = cyclopsNearTempleThreshold;
                animator.SetBool("Enraged", true);
                audioPool.PlaySound(-1, cyclopsVolume, audioClips.rageFit, 1f);
            }
        }
        else
        {
            // Advancing ends on the first frame past the threshold, and the offset is clamped back
            // onto it.
            if (currentCyclopsState == CyclopsState.ADVANCING && positionOffset > cyclopsInDangerzoneThreshold)
            {
                currentCyclopsState = CyclopsState.RUNNING;
                positionOffset = cyclopsInDangerzoneThreshold;
            }

            // Retreating ends at the start offset of 1, clamped so it doesn't drift below it.
            if (currentCyclopsState == CyclopsState.RETREATING && positionOffset < 1f)
            {
                currentCyclopsState = CyclopsState.RUNNING;
                positionOffset = 1f;
            }
        }
	}

    /// <summary>
    /// Sets ADVANCING whatever the current state is.
    /// </summary>
    public void OnSheepEnterDangerZone(Sheep sheep)
    {
        currentCyclopsState = CyclopsState.ADVANCING;
    }

    public void OnLastSheepExitDangerZone(Sheep sheep)
    {
        currentCyclopsState = CyclopsState.RETREATING;
    }

    /// <summary>
    /// Starts one grab per isGrabbing cycle: it shows the hand trail, fires the GrabRight trigger
    /// and plays the grab sound.
    /// </summary>
    public void OnSheepEnterDeathZone(Sheep sheep)
    {
        if (!isGrabbing)
        {
            isGrabbing = true;
            trailCyclopsHand.enabled = true;
            animator.SetTrigger("GrabRight");
            audioPool.PlaySound(-1, cyclopsVolume, audioClips.grab, 1f);
        }
    }

    /// <summary>
    /// Catches a Sheep- or Ball-tagged body only while layer 0 is in the Grab state; the body is
    /// marked DEAD, its feedback is turned off, and it is parented to the right palm at zero local
    /// offset so it moves with the hand.
    /// </summary>
    public void OnCollisionEnter(Collision collider)
    {
        if (collider.gameObject.tag == "Sheep" || collider.gameObject.tag == "Ball")
        {
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("Grab"))
            {
                Sheep snatchedSheep = collider.gameObject.GetComponent<Sheep>();
                snatchedSheep.ChangeState(Sheep.SheepState.DEAD);
                snatchedSheep.DisableAllFeedback();
                snatchedSheep.transform.parent = rightHandPalm;
                snatchedSheep.transform.localPosition = new Vector3(0, 0, 0);
                currentlyGrabbedSheep.Add(snatchedSheep.gameObject);
            }
        }
    }

    /// <summary>
    /// The events are static, so without unsubscribing they would keep calling this destroyed
    /// component.
    /// </summary>
    public void OnDestroy()
    {
        EventManager.OnEnterDangerZone -= OnSheepEnterDangerZone;
        EventManager.OnEnterDeathZone -= OnSheepEnterDeathZone;
        EventManager.OnLastSheepExitDangerZone -= OnLastSheepExitDangerZone;
        LevelEvents.OnLevelEnd -= RageOnLevelEnd;
    }

    /// <summary>
    /// Ends a grab by re-enabling grabbing and hiding the trail, then picks GrabSucceed when at
    /// least one sheep was caught and GrabFail otherwise; caught sheep stay in the palm until
    /// ClearGrab.
    /// </summary>
    public void OnGrabEnd()
    {
        isGrabbing = false;
        trailCyclopsHand.enabled = false;
        if (currentlyGrabbedSheep.Count > 0)
        {
            animator.SetTrigger("GrabSucceed");
            audioPool.PlaySound(-1, cyclopsVolume, audioClips.snatch, 1f);
        }
        else
        {
            animator.SetTrigger("GrabFail");
            audioPool.PlaySound(-1, cyclopsVolume, audioClips.grabFail, 1f);
        }
    }

    /// <summary>
    /// Deactivates rather than destroys the held sheep, and empties the list so the next grab
    /// result counts from zero.
    /// </summary>
    public void ClearGrab()
    {
        foreach (GameObject sheep in currentlyGrabbedSheep) {
            sheep.SetActive(false);
        }
        currentlyGrabbedSheep.Clear();

        trailCyclopsHand.enabled = false;
    }

    /// <summary>
    /// On level end the cyclops walks toward the temple and drops anything it holds; Update turns
    /// this into RAGING at cyclopsNearTempleThreshold.
    /// </summary>
    void RageOnLevelEnd(ScoreScreen.ScoreScreenInfo scoreInfo)
    {
        currentCyclopsState = CyclopsState.WALKINGTORAGE;
        ClearGrab();
    }
}
