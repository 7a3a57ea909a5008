/*
 * Pulses two glow images by moving a timer back and forth between 0 and glowPulseTimer and mapping
 * it to alpha, keeping the RGB captured at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class PantheonGodGlow : MonoBehaviour {

	public Image outerGlowImage;
	private Color defaultOuterGlowColor;
	
	public Image innerGlowImage;
	private Color defaultInnerGlowColor;
	
	public float glowPulseTimer = 1f;
	
	private float elapsedGlowTimer = 0f;
	private bool glowIsIncreasing = true;
	
	void Start () {
		defaultOuterGlowColor = outerGlowImage.color;
		defaultInnerGlowColor = innerGlowImage.color;
	}
	
	void Update () {
		if (glowIsIncreasing){
			elapsedGlowTimer += Time.deltaTime;
			if (elapsedGlowTimer >= glowPulseTimer){
				glowIsIncreasing = false;
			}
		}
		else{
			elapsedGlowTimer -= Time.deltaTime;
			if (elapsedGlowTimer <= 0){
				glowIsIncreasing = true;
			}
		}
		
		// With glowPulseTimer 1 and 0.5 elapsed, outer alpha is 0.75 and inner alpha is 0.15; Lerp
		// clamps, so overshoot past either end stays at that end.
		defaultOuterGlowColor.a = Mathf.Lerp(0.5f, 1f, elapsedGlowTimer / glowPulseTimer);		
		outerGlowImage.color = defaultOuterGlowColor;
		
		defaultInnerGlowColor.a = Mathf.Lerp(0f, 0.3f, elapsedGlowTimer / glowPulseTimer);
		innerGlowImage.color = defaultInnerGlowColor;
	}
}
