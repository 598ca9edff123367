/*
 * Records the object's world position at Awake so that BackToOriginalPosition can put it back, as
 * Utils does before each dialog slide.
 */
using UnityEngine;

public class UISaveOriginalPosition : MonoBehaviour 
{
	public Vector3 OriginalPosition;  
	// Use this for initialization
	private void Awake ()
	{
		OriginalPosition = gameObject.transform.position; 
	}
	
	// Update is called once per frame
	private void Update () 
	{
	
	}
	public void BackToOriginalPosition()
	{
		gameObject.transform.position = OriginalPosition;
	}
}
