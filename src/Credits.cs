/*
 * Scrolls the credits from MinY to MaxY over CreditsTime seconds and refreshes the localized
 * version label every frame. A click or Escape loads the last loaded level, or MainMenu when none
 * is recorded. After the scroll ends and no load is running, Pause grows, and once it passes 2
 * seconds the same target loads.
 */
using UnityEngine;

using System.Runtime.Serialization;using TMPro;
using I2.Loc;

public class Credits : MonoBehaviour 
{
    public int MinY; 
    public int MaxY;
    public int CreditsTime;
    private float TickCount;
    public GameObject Scroll;
    public float Pause;
    public TextMeshPro versionlabel;
    /// <summary>
    /// Set once a click or Escape starts a load, so further presses don't start another.
    /// </summary>
    private bool LoadingLevel;

	// Use this for initialization
	void Start()
	{	
		LoadingLevel = false;
	}
	
	// Update is called once per frame
	void Update()
	{	
		TickCount += Time.deltaTime;
		
		Scroll.transform.position = new Vector3(0, Vector3.Lerp(new Vector3(0, MinY, 0), new Vector3(0, MaxY, 0), TickCount / CreditsTime).y, 0);	  
		
		versionlabel.text = string.Format (LocalizationManager.GetTermTranslation ("version"), Main.GameVersion);
		
		if(Input.GetMouseButtonUp(0) || Input.GetKey(KeyCode.Escape))
		{		
			if (!LoadingLevel && !Loading.instance.LoadingNow)
			{
				LoadingLevel = true;
				Loading.instance.LoadLevel(Loading.LastLevelLoaded != string.Empty ? Loading.LastLevelLoaded : "MainMenu");		
			}
		}	
		
		if (TickCount > CreditsTime && !Loading.instance.LoadingNow) {
			Pause += Time.deltaTime;
			
			if (Pause > 2 && !LoadingLevel)  {
				Loading.instance.LoadLevel(Loading.LastLevelLoaded != string.Empty ? Loading.LastLevelLoaded : "MainMenu");
			}
		}
	}
}
