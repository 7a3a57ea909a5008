using System.Collections;
using UnityEngine;

/// <summary>
/// The sheep's wool: grows the wool model as flowers are eaten and reports the wool gained.
/// </summary>
public class Wool : MonoBehaviour
{
	public Transform woolModel;
	public float woolSizeIncrease = 0.1f;

	/// <summary>
	/// Grows the wool model by woolSizeIncrease on each axis, evenly over the given seconds. Each frame
	/// adds its share of the step, so growths that overlap add up.
	/// </summary>
	public IEnumerator IncreaseWoolSize(float seconds)
	{
		float elapsed = 0.0f;

		while (elapsed < seconds)
		{
			float share = Mathf.Min(Time.deltaTime, seconds - elapsed);
			elapsed += share;
			woolModel.localScale += Vector3.one * (woolSizeIncrease * share / seconds);
			yield return null;
		}
	}

	public void IncreaseWoolAmount(float amount)
	{
		LevelEvents.FireOnWoolChange(gameObject, (int) amount);
	}
}
