/*
 * Pulses an ember's glow by stepping the material's red channel by 0.005 up toward 0.95, then back
 * down toward 0.05, while green and blue keep their starting values.
 */
using UnityEngine;

public class EmberFire : MonoBehaviour 
{
	// Parameters For Ember Fire
	float durationEmber = 0.0f;
	bool changeColorEmber = false;
	Color startColorEmber;
	
	// Use this for initialization
	void Start () 
	{
		startColorEmber = renderer.material.color;
	}

	// Update is called once per frame
	void Update () 
	{
		durationEmber += Time.deltaTime;
		
		// Takes at most one step per frame once 0.01 s has built up, so a full climb from 0.05 to
		// 0.95 takes about 180 steps.
		if (durationEmber > 0.01f)
		{
			if (renderer.material.color.r < 0.95f && !changeColorEmber)
			{
				renderer.material.color = new Color(renderer.material.color.r + 0.005f, startColorEmber.g, startColorEmber.b);
			}
			else if (renderer.material.color.r > 0.05f && changeColorEmber)
			{
				renderer.material.color = new Color(renderer.material.color.r - 0.005f, startColorEmber.g, startColorEmber.b);
			}
			
			if (renderer.material.color.r > 0.95f)
			{
				changeColorEmber = true;
			}
			else if (renderer.material.color.r < 0.05f)
			{
				changeColorEmber = false;
			}
			
			durationEmber = 0.0f;
		}
	}
}
