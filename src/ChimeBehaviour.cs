/*
 * Flickers a light by blending its colour and intensity from the current values to random targets.
 * Each target lasts between 0.2 and 0.4 seconds before a new one is drawn.
 */
using UnityEngine;

public class ChimeBehaviour : MonoBehaviour
{
	private float NextChangeTime;
	private float NextTime;
	
	public Color MinColor;
	public Color MaxColor;
	
	private Color NextColor;
	private Color ActualColor;
	
	public float MinIntensity = 0.2f;
	public float MaxIntensity = 2f ;
	
	private float NextIntensity;
	private float ActualIntensity;
	
	void Start()
	{
		// The first blend is random in length so that several chimes start out of step.
		NextTime = Random.Range(0f, 0.7f);
		NextChangeTime = Time.time + NextTime;
		
		NextColor = MaxColor;
		
		NextIntensity = Random.Range(MinIntensity, MaxIntensity);
		ActualIntensity = 0.5f;
		ActualColor = MinColor;

	}
	
	void Update()
	{
		if(Time.time > NextChangeTime)
		{
			ActualColor = NextColor;
			ActualIntensity = NextIntensity;
			
			
			NextTime = Random.Range(0.2f, 0.4f);
			NextChangeTime = Time.time + NextTime;
			
			NextColor = Color.Lerp(MinColor, MaxColor, Random.Range(0f,1f));
			NextIntensity = Random.Range(MinIntensity, MaxIntensity);
		}
		
	 	// The fraction rises from 0 to 1 across each interval: with NextTime 0.3 and 0.15 seconds
	 	// left it is 0.5, halfway between the two colours.
	 	light.color = Color.Lerp(ActualColor, NextColor, 1 - (NextChangeTime - Time.time)/NextTime);
		light.intensity = ActualIntensity + (NextIntensity - ActualIntensity) * (1 - (NextChangeTime - Time.time)/NextTime);
	}
}
