/*
 * On click, plays the click sound and asks Loading to load LevelToLoad, without checking whether
 * dialog input is enabled.
 */
using UnityEngine;

public class LoadLevelIfClicked : MonoBehaviour 
{
	public string LevelToLoad;

	// Use this for initialization
	private void Start () {
	
	}
	
	// Update is called once per frame
	private void Update () {
	
	}

	private void OnMouseUpAsButton()
	{
			SoundManager.PlaySFX(SoundManager.Load("sfx-click"));
			Loading.instance.LoadLevel (LevelToLoad);
	}
}
