/*
 * Task drives the on-screen widget for one board objective. Each frame, Update turns
 * Value/MaxValue into the progress bar fill and shows either the "tokens to fill" counter or the
 * completed label. It also moves the halo along the filled end of the bar and swaps to the empty
 * sprite once the halo is off or no Objective is set. ShowHint briefly pops the progress bubble,
 * pulses the icon and plays a click. When the icon is the gold tile, ShowHint also makes every
 * board cell glow. Completed is called from outside; it switches the bar to its completed sprite,
 * reuses ShowHint, plays particles and fades the empty sprite in after a delay.
 */
using UnityEngine;
using TMPro;

namespace Match3Board
{
    [ExecuteInEditMode]
    public class Task : MonoBehaviour
    {
        public tk2dSprite HaloSprite;
        public float Value;
        public float MaxValue;

        public tk2dUIProgressBar ProgreesBar;

        public BoardObjectiveUpdate Objective;

        public GameObject popProgress;

        public tk2dSprite emptySprite;

        public TextMeshPro labelObjetiveCompleted;

        public TextMeshPro labelProgress;

        public string TaskText;

        public ParticleSystem TaskParticle;

        public tk2dSprite taskSprite;

        private string TagTokensToFill;

        void Start()
        {
            // Both start at zero scale: the icon grows back with an overshoot over 2 s, while the
            // popup stays hidden until ShowHint scales it up.
            popProgress.transform.localScale = Vector3.zero;
            taskSprite.transform.localScale = Vector3.zero;

            LeanTween.scale(taskSprite.gameObject, Vector3.one, 2f).setEase(LeanTweenType.easeOutBack);

            // Localized format string that Update fills with Value and MaxValue, both truncated to
            // int, as its two arguments.
            TagTokensToFill = I2.Loc.LocalizationManager.GetTermTranslation("tokenstofillvalue");
        }

        void OnMouseUp()
        {
            ShowHint();
        }

        public void ShowHint()
        {
            VisibleTickCount = 1;

            // These two tweens share one object: it grows over 0.5 s at once and shrinks starting
            // 2 s later, so the bubble stays up for about 2 s.
            LeanTween.scale(popProgress, Vector3.one, .5f).setEase(LeanTweenType.easeInOutBounce);
            LeanTween.scale(popProgress, Vector3.zero, .5f).setEase(LeanTweenType.easeInOutBounce).setDelay(2f);

            // The icon dips to 90% over 0.3 s and starts returning to full size at 0.4 s, after
            // the dip has finished.
            LeanTween.scale(taskSprite.gameObject, new Vector3(0.9f, 0.9f, 0.9f), .3f);
            LeanTween.scale(taskSprite.gameObject, Vector3.one, .3f).setDelay(.4f);

            SoundManager.PlaySFX(SoundManager.Load("sfx-click"));

            // Only the gold tile objective triggers the board-wide highlight, which walks both
            // dimensions of Board.board.Tabs and calls GlowGoldTile on each cell.
            if (taskSprite.CurrentSprite.name == "gold_tile")
            {  
                BoardTab[,] tabs = Board.board.Tabs;
                int lenght = tabs.GetLength(0);
                int lenght2 = tabs.GetLength(1);
                for (int i = 0; i < lenght; i++)
                {
                    for (int j = 0; j < lenght2; j++)
                    {
                        BoardTab board = tabs[i, j];

                        board.GlowGoldTile();
                    }
                }
            }
        }

        private void Update()
        {
            // For example, Value 3 and MaxValue 10 give a fill of 0.3; a MaxValue of 0 gives a
            // float infinity or NaN rather than an exception.
            ProgreesBar.Value = Value/MaxValue;

            // The halo is switched on only in this branch; once Value reaches MaxValue it is left
            // as it is, and other code turns it off.
            if (Value < MaxValue)
            {
                HaloSprite.gameObject.SetActive(true);
                labelObjetiveCompleted.gameObject.SetActive(false);
                labelProgress.transform.parent.gameObject.SetActive(true);

                labelProgress.SetText(TagTokensToFill, (int)Value, (int)MaxValue);
            }
            else
            {
                labelObjetiveCompleted.gameObject.SetActive(true);
                labelProgress.transform.parent.gameObject.SetActive(false);
            }

            taskSprite.gameObject.SetActive(Objective != null);

            // Once the halo is off, this keeps the empty sprite on and the next lines keep the
            // halo off, so the completed state latches until Value drops below MaxValue again.
            emptySprite.gameObject.SetActive(Objective == null || !HaloSprite.gameObject.activeSelf);

            if (emptySprite.gameObject.gameObject.activeSelf)
            {
                HaloSprite.gameObject.SetActive(false);
                ProgreesBar.gameObject.GetComponent<tk2dClippedSprite>().SetSprite("task_progress_completed");
            }

            // Halo x is -35 plus 68 times the clip width, floored at -32: width 0.5 gives -1, and
            // width 0 gives -35, which is raised to -32.
            HaloSprite.transform.localPosition = new Vector3(Mathf.Max(-32f, -35 + ProgreesBar.clippedSpriteBar.ClipRect.width*68),
                HaloSprite.transform.localPosition.y, HaloSprite.transform.localPosition.z);
        }

        private float VisibleTickCount;

        public void Completed()
        {
            HaloSprite.gameObject.SetActive(false);
            ProgreesBar.gameObject.GetComponent<tk2dClippedSprite>().SetSprite("task_progress_completed");
            SoundManager.PlaySFX(SoundManager.Load("sfx-task-complete"));

            ShowHint();

            TaskParticle.Play();

            emptySprite.gameObject.SetActive(true);
            // The sprite is made fully transparent so the tween below can fade it to opaque over 3
            // s, starting 4 s later, once the hint and particles have played.
            emptySprite.color = new Color(1, 1, 1, 0);

            LeanTween.alpha(emptySprite.gameObject, 1f, 3).setSprite(emptySprite).setEase(LeanTweenType.easeInOutSine).setDelay(4);
        }
    }
}
