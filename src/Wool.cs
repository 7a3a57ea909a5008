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
	/// Grows the wool model by woolSizeIncrease on each axis, evenly over the given seconds.
	/// </summary>
	public IEnumerator IncreaseWoolSize(float seconds)
	{
		Vector3 startScale = woolModel.localScale;
		Vector3 endScale = startScale + Vector3.one * woolSizeIncrease;
		float elapsed = 0.0f;

		while (elapsed < seconds)
		{
			elapsed += Time.deltaTime;
			woolModel.localScale = Vector3.Lerp(startScale, endScale, elapsed / seconds);
			yield return null;
		}
	}

	public void IncreaseWoolAmount(float amount)
	{
		LevelEvents.FireOnWoolChange(gameObject, (int) amount);
	}
}
