/*
 * One page of the intro. Every page is shown when the scene opens, the first on top; Play keeps
 * this page up for Duration seconds, then starts Next and hides this one, so Intro sees the last
 * page go inactive when the whole intro has played.
 */
using System.Collections;
using UnityEngine;

public class IntroImage : MonoBehaviour
{
	public float Duration = 4f;
	public IntroImage Next;

	public void Play()
	{
		StartCoroutine(ShowPage());
	}

	IEnumerator ShowPage()
	{
		SoundManager.PlaySFX("sfx-frame-show");
		yield return new WaitForSeconds(Duration);
		if (Next)
			Next.Play();
		gameObject.SetActive(false);
	}
}
