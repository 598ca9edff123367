/*
 * Shuffle is a cooldown for the shuffle button. While the board is playing, ShuffleTime grows
 * toward ShuffleTimeToUnlock, 70 s by default. The progress bar shows the fraction, the halo
 * follows the end of the bar, and the button is enabled only when the bar is full. Pressing the
 * button resets the timer and calls Board.Shuffle; the static instance is set in Start.
 */
using UnityEngine;

public class Shuffle : MonoBehaviour
{
    public tk2dSprite HaloSprite;
    public tk2dUIProgressBar ProgreesBar;
    public float ShuffleTime;
    public float ShuffleTimeToUnlock = 70f;
    public tk2dUIHoverDisabledItem btShuffle;

    public static Shuffle instance;

    private void Start()
    {
        instance = this;
    }

    void OnEnable()
    {
        btShuffle.gameObject.GetComponent<tk2dUIItem>().OnReleaseUIItem += ShuffleBoard;
    }

    void ShuffleBoard(tk2dUIItem obj)
    {
        ShuffleTime = 0;

        Match3Board.Board.board.Shuffle();
    }

    void OnDisable()
    {
        btShuffle.gameObject.GetComponent<tk2dUIItem>().OnReleaseUIItem -= ShuffleBoard;
    }

    void Update()
    {
        if (Match3Board.Board.board.isPlaying() && ShuffleTime < ShuffleTimeToUnlock)
        {
            // The clamp stops time at the limit, so the >= test first passes on the exact frame of
            // unlock and the ready sound plays then.
            ShuffleTime = Mathf.Clamp(ShuffleTime + Time.deltaTime, 0, ShuffleTimeToUnlock);

            if (ShuffleTime >= ShuffleTimeToUnlock)
            {
                SoundManager.PlaySFX(SoundManager.Load("sfx-shuffle-ready"));
            }
        }

        ProgreesBar.Value = ShuffleTime/ShuffleTimeToUnlock;

        // Halo x is -123 plus 245 times the clip width: width 0 gives -123 and a full bar gives
        // 122.
        HaloSprite.transform.localPosition = new Vector3(-123 + ProgreesBar.clippedSpriteBar.ClipRect.width * 245, HaloSprite.transform.localPosition.y, HaloSprite.transform.localPosition.z);

        bool antigoValor = btShuffle.Enabled;

        btShuffle.Enabled = ShuffleTime >= ShuffleTimeToUnlock;

        // This fires on any change of the enabled state, both at unlock and when a press resets
        // the timer and disables the button.
        if (btShuffle.Enabled != antigoValor)
        {
            SoundManager.PlaySFX("sfx-shuffle-ready");
        }
    }
}
