/*
 * In windowed mode, each time the screen size changes, the width is moved in 10-pixel steps until
 * width/height lies between MinRatio and MaxRatio, then applied with Screen.SetResolution.
 */
using UnityEngine;

public class KeepAspect : MonoBehaviour 
{
	float lastWidth;
	float lastHeight;
	
	public float CurrentRatio;
	public float MaxRatio = 1.8619791f;
	public float MinRatio = 1.3333334f;
	
	
	void Update()
	{
		if (Screen.fullScreen) return;
		float width  = Screen.width;
		float height = Screen.height;
		
		CurrentRatio = width/height;
		if(lastWidth != width || lastHeight != height)
		{
			// For example, 1920 by 900 (ratio 2.13) shrinks to 1670 (ratio 1.856).
			while((width/height) > MaxRatio)
			{
				width -= 10;
			}
			while((width/height) < MinRatio)
			{
				width += 10;
			}
			CurrentRatio = width/height;
			Screen.SetResolution((int)width, (int)height, false); 
		}
		
		lastWidth  = width;
		lastHeight = height;
	}
}
