/*
 * Lets a cyclops be struck by lightning. Destroy sets the hit flag on the animator, clears the
 * grab, and after a short coroutine delay clears the flag again, so the hit reads as a one-off
 * signal.
 */
using UnityEngine;
using System.Collections;

public class DestroyableCyclops : MonoBehaviour, IDestroyable
{
	public float lightningStrikeHeight = 2.5f;

    Animator animator;
    Cyclops cyclops;

    public int GetDestroyableType()
    {
        return 2;
    }

    public Vector3 GetLightningHitPosition()
    {
        Vector3 hitPosition = transform.position;
        // The strike aims at a fixed world height above the cyclops's position rather than at its
        // pivot.
        hitPosition.y = lightningStrikeHeight;
        return hitPosition;
    }

    public void Destroy(int attackPower)
    {
        animator.SetBool(AnimationParameters.Cyclops.LIGHTNING_HIT, true);
        cyclops.ClearGrab();
        StartCoroutine(ResetAnimations());
    }

    void Start()
    {
        animator = GetComponent<Animator>();
        cyclops = GetComponent<Cyclops>();
    }

    IEnumerator ResetAnimations()
    {
        yield return new WaitForSeconds(0.01f);
        animator.SetBool(AnimationParameters.Cyclops.LIGHTNING_HIT, false);
    }
}
