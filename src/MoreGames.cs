/*
 * Runs the additively loaded extra-games overlay. It grows in from zero scale and then fades a
 * dark backdrop in. On Escape or Close it reverses these steps: it fades the backdrop out,
 * shrinks, then deactivates and destroys itself. The static ShowMoreGames loads the scene and
 * raises ShowingMoreGames.
 */
using UnityEngine;

public class MoreGames : MonoBehaviour
{
    public static bool ShowingMoreGames = false;


    public SpriteFadeInOut Black;
    /// <summary>
    /// Guards Close, so a held Escape, which calls it every frame, starts the exit sequence only
    /// once.
    /// </summary>
    public bool Closing;
    // Use this for initialization
    void Start()
    {
        gameObject.transform.localScale = new Vector3(0, 0, 0);
        LeanTween.scale(gameObject, Vector3.one, 1f).setEase(LeanTweenType.easeOutSine).setOnComplete(ShowBlack);
        Black.GetComponent<tk2dSprite>().color = new Color(0, 0, 0, 0);
    }

    public void ShowBlack()
    {
        Black.FadeIn();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey(KeyCode.Escape))
        {
            Close();
            return;
        }
    }

    public void Close()
    {
        if (!Closing)
        {
            Black.FadeOut(ZoomOut);
            Closing = true;
        }
    }

    void ZoomOut()
    {
        // Runs as the fade-out callback, and its own completion calls Die.
        LeanTween.scale(gameObject, new Vector3(0, 0, 0), 1f).setEase(LeanTweenType.easeInBack).setOnComplete(Die);
    }

    private void Die()
    {
        gameObject.SetActive(false);
        Object.Destroy(gameObject);

    }

    public void VisitUs()
    {
        Application.OpenURL("http://www.garritix.com");
    }

    public static void ShowMoreGames()
    {
        ShowingMoreGames = true;
        Application.LoadLevelAdditive("moregames");
    }

}
