/*
 * SpriteFadeInOut fades a tk2dSprite's alpha in or out over FadeTime seconds. status is 0 when
 * idle, 1 while fading in and 2 while fading out. Update advances the timer and lerps the alpha;
 * when a fade ends it resets status and runs the one-shot callback once. A finished fade-out also
 * deactivates the object. Enabled instances sit in a static list, so FadeOutAll can fade all of
 * them except an object named "Black".
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpriteFadeInOut : MonoBehaviour
{

    public static List<SpriteFadeInOut> SpriteListFadeInOut = new List<SpriteFadeInOut>();

    /// <summary>
    /// Seconds elapsed in the current fade, capped at FadeTime.
    /// </summary>
    private float FadeTickCount;
    public float FadeTime = 1f;

    public tk2dSprite _sprite;

    int status;

    public Action OnFadeOut;
    private Action OnFadeIn;

    void Awake()
    {
        _sprite = gameObject.GetComponent<tk2dSprite>();
        _sprite.color = new Color(_sprite.color.r, _sprite.color.g, _sprite.color.b, 0f);
    }

    void Start()
    {
    }

    void OnEnable()
    {
        // Membership follows the enabled state, so a finished fade-out, which deactivates the
        // object, also removes it from the list.
        SpriteListFadeInOut.Add(this);
    }

    void OnDisable()
    {
        SpriteListFadeInOut.Remove(this);
    }

    void Update()
    {
        if (status != 0)
        {
            // Example: with FadeTime 1, a timer of 0.4 gives alpha 0.4 when fading in and 0.6 when
            // fading out.
            FadeTickCount += Time.deltaTime;

            if (FadeTickCount > FadeTime)
            {
                FadeTickCount = FadeTime;
            }

            if (status == 1)
            {
                _sprite.color = new Color(_sprite.color.r, _sprite.color.g, _sprite.color.b,
                    Mathf.Lerp(0f, 1f, FadeTickCount/FadeTime));
                if (FadeTickCount >= FadeTime)
                {
                    status = 0;
                    if (OnFadeIn != null)
                    {
                        OnFadeIn();
                        // The callback is cleared after it runs so a later fade started without a
                        // callback does not run it again.
                        OnFadeIn = null;
                    }
                }
            }

            if (status == 2)
            {
                _sprite.color = new Color(_sprite.color.r, _sprite.color.g, _sprite.color.b,
                    Mathf.Lerp(1f, 0f, FadeTickCount/FadeTime));

                if (FadeTickCount >= FadeTime)
                {
                    status = 0;
                    // The object is deactivated before the callback runs; Update does not run on
                    // an inactive object, which is why FadeOut reactivates it first.
                    gameObject.SetActive(false);

                    if (OnFadeOut != null)
                    {
                        OnFadeOut();
                        OnFadeOut = null;
                    }
                }
            }
        }
    }
    public void FadeIn()
    {
        // The sprite is fetched again because Awake does not run on an object that has never been
        // active.
        _sprite = gameObject.GetComponent<tk2dSprite>();
        _sprite.color = new Color(_sprite.color.r, _sprite.color.g, _sprite.color.b, 0f);

        _sprite.color = new Color(_sprite.color.r, _sprite.color.g, _sprite.color.b, 0f);
        FadeTickCount = 0; 
        status = 1;

        gameObject.SetActive(true);
    }

    public void FadeOut()
    {
        gameObject.SetActive(true);
        _sprite.color = new Color(_sprite.color.r, _sprite.color.g, _sprite.color.b, 1f);
        FadeTickCount = 0;
        status = 2;
    }

    public static void FadeOutAll()
    {
        // Only FadeOut is called inside the loop, and it never deactivates the object, so the list
        // is not changed while it is being enumerated.
        foreach (SpriteFadeInOut spriteFadeInOut in SpriteListFadeInOut)
        {
            if (spriteFadeInOut.gameObject.name != "Black")
            {
                spriteFadeInOut.FadeOut();
            }
        }
    }

    public void FadeOut(Action goToMenu)
    {
        // This replaces any callback still pending from an earlier fade-out.
        OnFadeOut = goToMenu;
        FadeOut();
    }

    public void FadeIn(Action goToMenu)
    {
        OnFadeIn = goToMenu;
        FadeIn();
    }
}
