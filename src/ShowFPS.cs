/*
 * Every half second, writes the mean of Time.timeScale/Time.deltaTime over that interval's frames
 * to Label with two decimals, then restarts the count; 60 frames a second at timeScale 1 shows
 * 60.00.
 */
using UnityEngine;

public class ShowFPS : MonoBehaviour 
{
	
	
	
	float updateInterval = 0.5F;
	
	private float accum;
	
	private int frames;
	
	private float timeleft;
	
	public tk2dTextMesh Label;
	
	
	void Start (){
		timeleft = updateInterval;
	}
	
	void Update (){
		timeleft -= Time.deltaTime;
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		if( timeleft <= 0.0 )
		{
		
			Label.text = "" +(accum/frames).ToString("f2");
			timeleft = updateInterval;
			accum = 0.0F;
			frames = 0;
		}
		
	}
}
