/*
 * Drives the main menu. Start fades the screen in, forces player creation when the save holds no
 * players, and starts platform sign-in, whose result is stored on Main.main. OnEnable and
 * OnDisable pair button release events with handlers that open dialogs, load scenes or quit. Each
 * FixedUpdate rebuilds the welcome line from a localized format string and the current player's
 * name. Play records whether the intro has been seen and saves before leaving.
 */
using UnityEngine;
using System;
using I2.Loc;

public class MainMenu : MonoBehaviour
{

    /// <summary>
    /// Assigned in Start, so it stays null until a menu has started.
    /// </summary>
    public static MainMenu instance;

    public tk2dUIItem btChangePlayer;
    public tk2dUIItem btOptions;
    public tk2dUIItem btPlay;
    public tk2dUIItem btQuit;
    public tk2dUIItem btMoreGames;
    public tk2dUIItem btQuitOk;
    public TMPro.TextMeshPro edWelcome;
    public GameObject formCreatePlayer;
    public formError formError;
    public GameObject formPlayers;
    public GameObject formExtras;
    public GameObject formQuitGame;
    public GameObject btCancelCreatePlayer;
    public SpriteFadeInOut Black;

    /// <summary>
    /// Localized format string whose {0} slot receives the player name in FixedUpdate.
    /// </summary>
    public String WelcomeText;

    public GameObject btRate;
    // Use this for initialization
    void Start ()
	{
        instance = this;

        Black.gameObject.SetActive(true);
        Black.FadeOut();

        btMoreGames.gameObject.SetActive(false);

        btQuit.gameObject.SetActive(true);

        // With no usable current player there are two cases. If the save holds no players, the
        // create-player form opens with its cancel button disabled, so a player must be made.
        // Otherwise index 0 is chosen as the active player.
        if ( (Main.main.player == null) || (Main.main.player.Name == String.Empty)) 
        { 
            if (Main.main.SaveData.playerList.Count == 0)
            { 
                btCancelCreatePlayer.GetComponent<tk2dUIHoverDisabledItem>().Enabled = false;
                Utils.ShowDialog(formCreatePlayer);
            }
            else
            {
                Main.main.SaveData.ActivePlayerIndex = 0;
            }
        }


        WelcomeText = LocalizationManager.GetTermTranslation("welcome", false);
        // Sign-in completes asynchronously and GameCenterConnected receives the outcome.
        Social.localUser.Authenticate(GameCenterConnected);
    }

    private void GameCenterConnected(bool success)
    {
        // Written on both outcomes, so a later failure overwrites an earlier success.
        Main.main.GameCenterConnected = success;

        if (success)
        {
            Debug.Log("Authentication successful");
            string userInfo = "Username: " + Social.localUser.userName +
                "\nUser ID: " + Social.localUser.id +
                "\nIsUnderage: " + Social.localUser.underage;
            Debug.Log(userInfo);
        }
        else
            Debug.Log("Authentication failed");
    }


    /// <summary>
    /// Handlers are added here and removed in OnDisable, so re-enabling the menu does not attach
    /// them twice.
    /// </summary>
    public void OnEnable()
    {
        btPlay.OnReleaseUIItem += Play;
        btOptions.OnReleaseUIItem += Options;
        btQuit.OnReleaseUIItem += Quit;
        btQuitOk.OnReleaseUIItem += QuitOk;
        btMoreGames.OnReleaseUIItem += ShowMoreGames;
        btChangePlayer.OnReleaseUIItem += ChangePlayer;
    }

    public void OnDisable()
    {
        btPlay.OnReleaseUIItem -= Play;
        btOptions.OnReleaseUIItem -= Options;
        btQuit.OnReleaseUIItem -= Quit;
        btQuitOk.OnReleaseUIItem -= QuitOk;
        btMoreGames.OnReleaseUIItem -= ShowMoreGames;
        btChangePlayer.OnReleaseUIItem -= ChangePlayer;
    }

    private void ShowMoreGames(tk2dUIItem obj)
    {
        // MoreGames loads its scene additively, and its static flag stops a second press from
        // loading it again while it is shown.
        if (!MoreGames.ShowingMoreGames)
            MoreGames.ShowMoreGames();
    }

    private void QuitOk(tk2dUIItem obj)
    {
        Application.Quit();
    }

    private void ChangePlayer(tk2dUIItem obj)
    {
        Utils.ShowDialog(formPlayers);
    }

    private void Quit(tk2dUIItem obj)
    {
        Utils.ShowDialog(formQuitGame);
    }

    private void Options(tk2dUIItem obj)
    {
        Utils.ShowDialog(Main.main.formOptions);
    }

    public void Extras()
    {
        Utils.ShowDialog(formExtras);
    }

    public void CloseExtras()
    {
        Utils.CloseDialog(formExtras);
    }

    private void Play(tk2dUIItem obj)
    {
        // The first press marks the intro as seen and loads Intro, and later presses go straight
        // to Village. Save runs after the flag is set, so the choice persists.
        if (!Main.main.player.Messages.IntroGame)
        {
            Main.main.player.Messages.IntroGame = true;
            Loading.instance.LoadLevel("Intro");
        }
        else
        {
            Loading.instance.LoadLevel("Village");
        }

        Main.main.Save();
    }

    public void RateNow()
    {
        Rate.ShowRateDialog();
    }
    // Update is called once per frame
    void FixedUpdate ()
	{
	    // Hidden on every physics step, so enabling the rate button elsewhere has no lasting
	    // effect.
	    btRate.gameObject.SetActive(false);

	    // Re-reads the term after a language change. The flag is cleared by
	    // PlayerMessages.CheckGoals, not here.
	    if (Main.main.NeedUpdateTranslation)
            WelcomeText = LocalizationManager.GetTermTranslation("welcome", false);

        // Skipped while no player is loaded, which leaves the previous text in place.
        if (Main.main.player != null)
            edWelcome.text = String.Format(WelcomeText, Main.main.player.Name);

        if (Input.GetKey(KeyCode.Escape))
        {
            Utils.ShowDialog(formQuitGame);
        }
    }

    public void Credits()
    {
        // The menu closes before the credits scene load is requested.
        Utils.CloseDialog(gameObject, 0);
        Loading.instance.LoadLevel("credits");
    }

    /// <summary>
    /// Opens an external page in the system browser.
    /// </summary>
    public void Privacy()
    {
        Application.OpenURL("http://www.garritix.com/policy");
    }

    public void VisitUs()
    {
        Application.OpenURL("http://www.garritix.com");
    }

    public void Facebook()
    {
        Application.OpenURL("https://www.facebook.com/GarriTix");
    }


    public void Twitter()
    {
        Application.OpenURL("http://www.garritix.com");
    }

}
