/*
 * Loads scenes for the game: LoadingNow is true from the call until the new scene has run its first
 * frame, and LastLevelLoaded names the scene that was left, for the credits to go back to.
 */
using System.Collections;
using UnityEngine;

public class Loading : MonoBehaviour
{
    public static Loading instance;
    public static string LastLevelLoaded = string.Empty;

    public bool LoadingNow;

    void Awake()
    {
        instance = this;
    }

    public void LoadLevel(string name)
    {
        LoadingNow = true;
        LastLevelLoaded = Application.loadedLevelName;
        StartCoroutine(DoLoadLevel(name));
    }

    private IEnumerator DoLoadLevel(string name)
    {
        Application.LoadLevel(name);
        yield return null;
        yield return null;
        // Dialogs of the scene that was left are gone with it.
        Utils.ModalDialogs.RemoveAll(dialog => !dialog);
        LoadingNow = false;
    }
}
