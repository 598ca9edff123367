/*
 * Plays the ending as six captions advanced one per Next call. Show activates Ending, drops Geisha
 * and Samurai 1200 units, shrinks Ending from triple size to normal, hides every caption and pops
 * in the first after 2 s, while the Geisha rises back after 1.5 s. Each Next raises Position,
 * shrinks the previous caption over 0.2 s and grows the next after 0.5 s. At step 3 the Samurai
 * rises. At step 7 both figures sink, Ending grows back to triple size and EndOfEnding deactivates
 * it. Show must run first, since it resets Position to 1; calls past 7 change nothing visible.
 */
using System;
using UnityEngine;

[Serializable]
public class VillageEnding
{
    public UnityEngine.GameObject Ending;
    public UnityEngine.GameObject labelEnding1;
    public UnityEngine.GameObject labelEnding2;
    public UnityEngine.GameObject labelEnding3;
    public UnityEngine.GameObject labelEnding4;
    public UnityEngine.GameObject labelEnding5;
    public UnityEngine.GameObject labelEnding6;
    public int Position;
    public UnityEngine.GameObject Geisha;
    public UnityEngine.GameObject Samurai;

    public void Show()
    {
        Ending.gameObject.SetActive(true);
        // Translate moves along local axes, so both figures start hidden below their places before
        // the rise tweens.
        Geisha.transform.Translate(0, -1200, 0);
        Samurai.transform.Translate(0, -1200, 0);

        // The target is read after the drop, so the Geisha returns 1200 units up to where it
        // began.
        LeanTween.moveLocalY(Geisha, Geisha.transform.localPosition.y + 1200f, 1).setDelay(1.5f).setEase(LeanTweenType.easeOutSine);
        Ending.transform.localScale = new Vector3(3, 3, 3);
        LeanTween.scale(Ending, Vector3.one, 1).setEase(LeanTweenType.easeOutSine);

        // Position 1 means the first caption is shown; Next moves to 2 on its first call.
        Position = 1;
        labelEnding1.transform.localScale = Vector3.zero;
        labelEnding2.transform.localScale = Vector3.zero;
        labelEnding3.transform.localScale = Vector3.zero;
        labelEnding4.transform.localScale = Vector3.zero;
        labelEnding5.transform.localScale = Vector3.zero;
        labelEnding6.transform.localScale = Vector3.zero;
        LeanTween.scale(labelEnding1, Vector3.one, 0.5f).setEase(LeanTweenType.easeInSine).setDelay(2);

        SoundManager.PlayConnection("intro");
        SoundManager.PlaySFX("sfx-frame-show", false, 1.5f);
    }

    public void Next()
    {
        Position++;
        if (Position == 2)
        {
            LeanTween.scale(labelEnding1, Vector3.zero, 0.2f).setEase(LeanTweenType.easeInSine);
            LeanTween.scale(labelEnding2, Vector3.one, 0.2f).setEase(LeanTweenType.easeInSine).setDelay(0.5f);
        }

        if (Position == 3)
        {
            LeanTween.scale(labelEnding2, Vector3.zero, 0.2f).setEase(LeanTweenType.easeInSine);
            LeanTween.scale(labelEnding3, Vector3.one, 0.2f).setEase(LeanTweenType.easeInSine).setDelay(0.5f);
            // The Samurai was lowered in Show and rises only now, with the third caption.
            LeanTween.moveLocalY(Samurai, Samurai.transform.localPosition.y + 1200f, 1).setEase(LeanTweenType.easeOutSine);
            SoundManager.PlaySFX("sfx-frame-show");
        }

        if (Position == 4)
        {
            LeanTween.scale(labelEnding3, Vector3.zero, 0.2f).setEase(LeanTweenType.easeInSine);
            LeanTween.scale(labelEnding4, Vector3.one, 0.2f).setEase(LeanTweenType.easeInSine).setDelay(0.5f);
        }

        if (Position == 5)
        {
            LeanTween.scale(labelEnding4, Vector3.zero, 0.2f).setEase(LeanTweenType.easeInSine);
            LeanTween.scale(labelEnding5, Vector3.one, 0.2f).setEase(LeanTweenType.easeInSine).setDelay(0.5f);
        }

        if (Position == 6)
        {
            LeanTween.scale(labelEnding5, Vector3.zero, 0.2f).setEase(LeanTweenType.easeInSine);
            LeanTween.scale(labelEnding6, Vector3.one, 0.2f).setEase(LeanTweenType.easeInSine).setDelay(0.5f);
        }

        if (Position == 7)
        {
            LeanTween.scale(labelEnding6, Vector3.zero, 0.5f).setEase(LeanTweenType.easeInSine);
            SoundManager.PlaySFX("sfx-frame-show", false, 0.5f);
            SoundManager.PlaySFX("sfx-frame-show", false, 1.5f);
            // Both figures sink 1200 units again, the Samurai one second after the Geisha.
            LeanTween.moveLocalY(Geisha, Geisha.transform.localPosition.y - 1200f, 1).setEase(LeanTweenType.easeOutSine).setDelay(0.5f);
            LeanTween.moveLocalY(Samurai, Samurai.transform.localPosition.y - 1200f, 1).setEase(LeanTweenType.easeOutSine).setDelay(1.5f);
            // The panel grows back to triple size after a 2 s delay over 1 s, so EndOfEnding hides
            // it about 3 s after the seventh Next.
            LeanTween.scale(Ending, new Vector3(3, 3, 3), 1).setEase(LeanTweenType.easeInSine).setOnComplete(EndOfEnding).setDelay(2);
        }

    }

    private void EndOfEnding()
    {
        Ending.gameObject.SetActive(false);
    }
}
