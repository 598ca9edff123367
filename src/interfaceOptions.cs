/*
 * Options dialog that binds the volume sliders, toggles, game mode buttons and language buttons to
 * the save data. OnEnable loads the current values into the controls and then backs up the save
 * data. Each control applies its change right away; Ok closes and saves, and Cancel restores the
 * backup and closes. Each language button switches the localization language, stores it and flags
 * that translations need updating.
 */
using UnityEngine;
using System;
public class interfaceOptions : MonoBehaviour {

    // Variaveis
    public tk2dUIScrollbar MusicVolume;
    public tk2dUIScrollbar SFXVolume;
    public tk2dUIItem SfxSliderButton;
    public tk2dUIItem btCancel;
    public tk2dUIItem btOk;
    public tk2dUIItem btOptions;
    public tk2dUIItem btCredits;
    public tk2dUIToggleControl cbCustomCursor;
    public tk2dUIToggleControl cbFullScreen;
    public tk2dUIToggleControl cbShowHelp;
    public tk2dUIToggleButtonGroup GameModeGroup;
    public tk2dUIToggleButtonGroup LanguageGroup;
    public GameObject btAchievements;
    public GameObject btPrivacy;

	// Initializes the objects
	void Start () {		
        this.SFXVolume.OnScroll += SFXVolume_OnScroll;
        this.MusicVolume.OnScroll += MusicVolume_OnScroll;
        this.SfxSliderButton.OnReleaseUIItem += interfaceOptions_OnReleaseUIItem;
        // The full screen and custom cursor toggles may be unassigned, so each is hooked up and
        // read only when present.
        if((cbFullScreen))
            cbFullScreen.OnToggle += cbFullScreen_OnToggle;
        if (cbCustomCursor)
            cbCustomCursor.OnToggle += cbCustomCursor_OnToggle;
        this.cbShowHelp.OnToggle += cbShowHelp_OnToggle;
        this.btOk.OnReleaseUIItem += btOk_OnReleaseUIItem;
        this.btCancel.OnReleaseUIItem += btCancel_OnReleaseUIItem;
    }

    private void btCancel_OnReleaseUIItem(tk2dUIItem obj)
    {
        // Puts back the save data snapshot taken at the end of OnEnable.
        Main.main.SaveData.Restore();
        Utils.CloseDialog(this.gameObject);
    }
	
	void OnEnable(){
        if(cbCustomCursor)
            this.cbCustomCursor.IsOn = Main.main.SaveData.CustomCursor;
        if(cbFullScreen)
            this.cbFullScreen.IsOn = Main.main.SaveData.FullScreen;
        this.cbShowHelp.IsOn = Main.main.SaveData.ShowHelp;
        this.SFXVolume.Value = Main.main.SaveData.SfxVolume;
        this.MusicVolume.Value = Main.main.SaveData.MusicVolume;

        // Here index 0 is relaxed and index 1 is challenge, the reverse of the game mode dialog's
        // group.
        if(Main.main.player.GameMode == GameMode.gmRelaxed)
            GameModeGroup.SelectedIndex = 0;
        else
            GameModeGroup.SelectedIndex = 1;
        
        // The saved language is matched by substring in this order, and the first match wins. The
        // indices 0 to 6 go to English, French, Russian, German, Polish, Czech and Portuguese, and
        // any other language falls back to index 0.
        if(Main.main.SaveData.GameLanguage.Contains("English"))
        {
            LanguageGroup.SelectedIndex = 0;
        }
        else if(Main.main.SaveData.GameLanguage.Contains("French"))
        {
            LanguageGroup.SelectedIndex = 1;
        }
        else if(Main.main.SaveData.GameLanguage.Contains("Russian"))
        {
            LanguageGroup.SelectedIndex = 2;
        }
        else if (Main.main.SaveData.GameLanguage.Contains("German"))
        {
            LanguageGroup.SelectedIndex = 3;
        }
        else if (Main.main.SaveData.GameLanguage.Contains("Polish"))
        {
            LanguageGroup.SelectedIndex = 4;
        }
        else if (Main.main.SaveData.GameLanguage.Contains("Czech"))
        {
            LanguageGroup.SelectedIndex = 5;
        }
        else if (Main.main.SaveData.GameLanguage.Contains("Portuguese"))
        {
            LanguageGroup.SelectedIndex = 6;
        }
        else
        {
            LanguageGroup.SelectedIndex = 0;
        }

        // The backup is taken last, so it records the save data as it stood after the controls
        // were filled.
        Main.main.SaveData.Backup();
    }

    void cbShowHelp_OnToggle(tk2dUIToggleButton obj)
    {
        Main.main.SaveData.ShowHelp = obj.IsOn;
    }


    void cbCustomCursor_OnToggle(tk2dUIToggleButton obj)
    {
        Main.main.SetCustomCursor(obj.IsOn);
    }

    void btOk_OnReleaseUIItem(tk2dUIItem obj)
    {
        // Closes first, then saves every setting changed while the dialog was open.
        Utils.CloseDialog(this.gameObject);
        Main.main.Save();
    }

    void cbFullScreen_OnToggle(tk2dUIToggleButton obj)
    {
        Main.main.SetFullScreen(obj.IsOn);
    }

    // Botao Sfx
    void interfaceOptions_OnReleaseUIItem (tk2dUIItem obj)
	{
        // Plays a click when the SFX slider's button is released.
        SoundManager.PlaySFX(SoundManager.Load("sfx-click"), false, 0f, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);   
    }
	
	void SFXVolume_OnScroll (tk2dUIScrollbar obj)
	{
		// Each scroll passes the slider value straight to Main.
		Main.main.SetSFXVolume(obj.Value);
	}

	void MusicVolume_OnScroll (tk2dUIScrollbar obj)
	{
		Main.main.SetMusicVolume(obj.Value);
	}
    
	void Update () 
	{
	}

	public void Relaxed()
	{
		// Sets the player's mode at once.
		Main.main.player.GameMode = GameMode.gmRelaxed;
	}

    public void Achievements()
    {
        // Opens the platform's achievements screen through Unity's Social API.
        Social.ShowAchievementsUI();
    }

    public void Challenge()
    {
        Main.main.player.GameMode = GameMode.gmChallenge;
    }

	public void VisitUs()
    {
        Application.OpenURL("http://www.studio.example");
    }

    public void Privacy()
    {
        Application.OpenURL("http://www.studio.example/policy");
    }

    public void French()
	{
		// The localization language is reassigned only when it differs, but the saved language and
		// the update flag are set on every call.
		if(I2.Loc.LocalizationManager.CurrentLanguage != "French")
		  I2.Loc.LocalizationManager.CurrentLanguage = "French";
		Main.main.SaveData.GameLanguage = "French";
		Main.main.NeedUpdateTranslation = true;
	}

	public void English()
	{
		if(I2.Loc.LocalizationManager.CurrentLanguage != "English")
			I2.Loc.LocalizationManager.CurrentLanguage = "English";
		Main.main.SaveData.GameLanguage = "English";
		Main.main.NeedUpdateTranslation = true;
	}

	public void Russian()
	{
		if(I2.Loc.LocalizationManager.CurrentLanguage != "Russian")
			I2.Loc.LocalizationManager.CurrentLanguage = "Russian";
		Main.main.SaveData.GameLanguage = "Russian";
		Main.main.NeedUpdateTranslation = true;
	}

    public void German()
    {
        if (I2.Loc.LocalizationManager.CurrentLanguage != "German")
            I2.Loc.LocalizationManager.CurrentLanguage = "German";
        Main.main.SaveData.GameLanguage = "German";
        Main.main.NeedUpdateTranslation = true;
    }

    public void Polish()
    {
        if (I2.Loc.LocalizationManager.CurrentLanguage != "Polish")
            I2.Loc.LocalizationManager.CurrentLanguage = "Polish";
        Main.main.SaveData.GameLanguage = "Polish";
        Main.main.NeedUpdateTranslation = true;
    }

    public void Czech()
    {
        if (I2.Loc.LocalizationManager.CurrentLanguage != "Czech")
            I2.Loc.LocalizationManager.CurrentLanguage = "Czech";
        Main.main.SaveData.GameLanguage = "Czech";
        Main.main.NeedUpdateTranslation = true;
    }

    public void Portuguese()
    {
        if (I2.Loc.LocalizationManager.CurrentLanguage != "Portuguese")
            I2.Loc.LocalizationManager.CurrentLanguage = "Portuguese";
        Main.main.SaveData.GameLanguage = "Portuguese";
        Main.main.NeedUpdateTranslation = true;
    }


}
