/*
 * Plays the intro from FirstIntro and slides the skip button in from 300 units to the right after
 * five seconds. Village loads once LastIntro's object is inactive or Skip is pressed, while Escape
 * stops sound effects and loads MainMenu instead.
 */
using UnityEngine;


public class Intro : MonoBehaviour 
{   
	public bool Completed;
	public GameObject BtSkip;

	public IntroImage FirstIntro;	
	public IntroImage LastIntro;

	void Start()
	{  		
		BtSkip.transform.Translate(300, 0, 0);
		LeanTween.moveX(BtSkip, BtSkip.transform.position.x - 300,.8f).setDelay(5).setEase(LeanTweenType.easeOutBack);
		
		FirstIntro.Play();
	}

	// Update is called once per frame
	void Update () 
	{
		if (!Completed && !LastIntro.gameObject.activeSelf)
		{	
			Completed = true;
			Loading.instance.LoadLevel("Village");
		}
		
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			SoundManager.StopSFX();
			Loading.instance.LoadLevel("MainMenu");
			return;
		}
	}
	
	public void Skip()
	{
		Completed = true;
		SoundManager.StopSFX();
		Loading.instance.LoadLevel("Village");
	}
}
