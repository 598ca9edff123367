/*
 * Each frame moves a radial progress bar by 0.01, reversing at 1 and 0, so it sweeps endlessly.
 */
using UnityEngine;
using DG.Tweening;

public class testScripts : MonoBehaviour
{
	public tk2dUIProgressBar pgb_Radial;
	bool isRight = false;
	void Update ()
	{
		if (isRight) {
			pgb_Radial.Value += 0.01f;
			if (pgb_Radial.Value >= 1f) {
				isRight = false;
			}
		} else {
			pgb_Radial.Value -= 0.01f;
			if (pgb_Radial.Value <= 0.0f) {
				isRight = true;
			}
		}
	}
}
