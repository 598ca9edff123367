/*
 * When tk2dUIManager is enabled, so not while a dialog slides, a click closes Dialog, plays the
 * click sound and calls SpriteFadeInOut.FadeOutAll.
 */
#region

using UnityEngine;
using DG.Tweening;

#endregion

public class CloseDialogIfClicked : MonoBehaviour {
	public GameObject Dialog;

	// Use this for initialization
	private void Start () {
	
	}
	
	// Update is called once per frame
	private void Update () {
	
	}

	private void OnMouseUpAsButton()
	{
		if(tk2dUIManager.Instance.enabled)
		{
			Utils.CloseDialog(Dialog);
			SoundManager.PlaySFX(SoundManager.Load("sfx-click"));
			SpriteFadeInOut.FadeOutAll();
		}

	}
}
