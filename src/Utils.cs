/*
 * Keeps an ordered list of open modal dialogs and slides each one in from below, and back out,
 * over a dimmed "Black" child. ShowDialog gives the dialog a position recorder and runs the show
 * coroutine on Main.main. That coroutine hides every listed dialog and its backdrop, adds the new
 * dialog, returns it to its recorded position, drops it 1000 units and tweens it back up over half
 * a second, then fades its backdrop in. Closing removes the dialog, re-shows the last remaining
 * one after 0.3 seconds, and slides the closed one down before deactivating it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System;

public static class Utils
{
	/// <summary>
	/// Order of opening; the last entry is the dialog re-shown when the one above it closes.
	/// </summary>
	public static List<GameObject> ModalDialogs = new List<GameObject>();
	public static void ShowDialog(GameObject dialog,float Delay = 0)
	{
			// Automatically save original position to the dialog, if it is not already done.
			if(dialog.GetComponent<UISaveOriginalPosition>()==null)
			{
				dialog.AddComponent<UISaveOriginalPosition>();
			}
			Main.main.StartCoroutine(ShowDialogWithBlack(dialog,Delay));
	}
	
	/// <summary>
	/// True only when no dialog is listed and no level load is in progress.
	/// </summary>
	public static bool CanShowDialog()
	{
		return ModalDialogs.Count==0 && !Loading.instance.LoadingNow;
	}
	public static void CloseDialog(GameObject dialog,float Delay = 0)
	{
		Main.main.StartCoroutine(CloseDialogWithBlack(dialog,Main.main,true,Delay));
	}
	
	private static IEnumerator ShowDialogWithBlack(GameObject dialog,float Delay = 0)
	{
		
		yield return new WaitForSeconds(Delay);
		
		// Input is off while the other dialogs are hidden, and comes back on once the slide has
		// started.
		tk2dUIManager.Instance.enabled=false;
		foreach(GameObject tempDialog in ModalDialogs)
		{
			if(tempDialog!=null)
			{
				Transform _blackObject = tempDialog.transform.Find("Black");
				if(_blackObject)
				{
					_blackObject.GetComponent<Renderer>().enabled=false;
				}
				tempDialog.SetActive(false);
			}

		}
		
		// Showing a dialog that is already listed keeps a single entry, so its place in the order
		// does not change.
		if (!ModalDialogs.Contains(dialog))
		{
			ModalDialogs.Add(dialog);
		}
		
		dialog.SetActive(true);
		UISaveOriginalPosition orinalpos = dialog.GetComponent<UISaveOriginalPosition>();
		if(orinalpos!=null)
		{
			// Resetting first means repeated shows start from the same place instead of ending
			// 1000 units lower each time.
			orinalpos.BackToOriginalPosition();
		}
		dialog.transform.Translate(0,-1000,0);
		SoundManager.PlaySFX(SoundManager.Load("sfx-frame-show"));
		LeanTween.move(dialog, new Vector3(dialog.transform.position.x,dialog.transform.position.y+1000,dialog.transform.position.z), .5f).setEase(LeanTweenType.easeInOutSine);
		
		

		FadeInBlack(dialog);
		tk2dUIManager.Instance.enabled=true;
	}
	public static void FadeInBlack(GameObject dialog)
	{
		Transform _blackObject = dialog.transform.Find("Black");
		tk2dSprite _sprite =null;
		if(_blackObject)
		{
			_sprite = _blackObject.GetComponent<tk2dSprite>();
			_blackObject.GetComponent<Renderer>().enabled=true;
			_sprite.color = new Color(_sprite.color.r, _sprite.color.g, _sprite.color.b, 0);
		}
		if(_sprite)
		{
			// The 0.5 second delay matches the slide, so the backdrop darkens to 0.7 alpha only
			// once the dialog is in place.
			LeanTween.alpha(dialog, 0.7f, 0.5f).setSprite(_sprite).setDelay(.5f);
		}
	}
	private static IEnumerator CloseDialogWithBlack(GameObject dialog,MonoBehaviour sender, bool OpenDownDialog = true, float Delay = 0)
	{
		if (Delay > 0)
			yield return new WaitForSeconds(Delay);
		tk2dUIManager.Instance.enabled=false;

		ModalDialogs.Remove(dialog);
		if (ModalDialogs.Count>0)
		{
			if(OpenDownDialog)
			{
				// A destroyed top entry is dropped instead of shown, and the dialogs below it stay
				// hidden.
				if(ModalDialogs[ModalDialogs.Count-1]!=null)
				{
					sender.StartCoroutine(ShowDialogWithBlack(ModalDialogs[ModalDialogs.Count-1],0.3f));
				}
				else
				{
					ModalDialogs.RemoveAt(ModalDialogs.Count-1);
				}
			}

		}

		Transform blackObject = dialog.transform.Find("Black");
		if(blackObject!=null)
		{
			blackObject.GetComponent<Renderer>().enabled=false;
		}
		
		LeanTween.move(dialog, new Vector3(dialog.transform.position.x,dialog.transform.position.y-1000,dialog.transform.position.z), .5f).setEase(LeanTweenType.easeInExpo);
		SoundManager.PlaySFX(SoundManager.Load("sfx-frame-show"));
		// Waits out the 0.5 second slide before deactivating the dialog and turning input back on.
		yield return new WaitForSeconds(0.5f);
		dialog.SetActive(false);
		tk2dUIManager.Instance.enabled=true;

	}
	public static float PingPong(float aValue, float aMin, float aMax)
	{
		// Mathf.PingPong runs from 0 to the length and back, and adding aMin shifts that to
		// aMin..aMax; for value 3 and range 2 to 4, PingPong(3, 2) is 1, so the result is 3.
		return Mathf.PingPong(aValue, aMax - aMin) + aMin;
	}
	public static Vector3 Translate( this Vector3 _position,int _x,int _y,int _z)
	{
		return new Vector3(_position.x+_x,_position.y+_y,_position.z+_z);
	}
}
