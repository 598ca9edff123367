/*
 * Rate is a rate-the-game dialog that ShowRateDialog loads additively from the "rate" scene. Start
 * zooms it in over 1 s and then fades in the Black backdrop. Close reverses this: it fades the
 * backdrop out, then shrinks the dialog and destroys it. RateNow hands off to UniRate.
 */
using UnityEngine;

public class Rate : MonoBehaviour
{
    public SpriteFadeInOut Black;

    private void Start()
    {
        this.gameObject.transform.localScale = new Vector3(0, 0, 0);
        LeanTween.scale(this.gameObject, Vector3.one, 1F).setEase(LeanTweenType.easeOutSine).setOnComplete(ShowBlack);
        // The backdrop is zeroed so it stays invisible while the dialog zooms in.
        Black.GetComponent<tk2dSprite>().color = new Color(0, 0, 0, 0);
    }

    public void ShowBlack()
    {
        Black.FadeIn();
    }

    private void Update()
    {

    }

    public void Close()
    {
        Black.FadeOut(ZoomOut);
    }

    private void ZoomOut()
    {
        // This runs as the fade-out callback, so the dialog shrinks only once the backdrop has
        // gone.
        LeanTween.scale(this.gameObject, new Vector3(0, 0, 0), 1F).setEase(LeanTweenType.easeInBack).setOnComplete(Die);
    }

    void Die()
    {
        gameObject.SetActive(false);
        Destroy(this.gameObject);
    }

    public void RateNow()
    {
        UniRate.Instance.RateIfNetworkAvailable();
    }

    public static void ShowRateDialog()
    {
        Application.LoadLevelAdditive("rate");
    }
}
