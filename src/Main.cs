/*
 * The game's one lasting object: Main.main lives across scene loads, loads the save file at start
 * and writes it on Save, hands the saved language, volumes, screen and cursor options to the
 * engine, and counts down TimeToCheckAchievements, checking the achievements when it runs out.
 */
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

public class Main : MonoBehaviour
{
    public static Main main;
    public static string GameVersion = "1.0";

    public SaveData SaveData = new SaveData();
    public bool NeedUpdateTranslation;
    public BlackMessage BlackMessage;
    public GameObject formOptions;
    public GameObject formGameMode;
    public GameObject GameCursor;
    public int ScorePorToken = 10;
    public int GoldSpecialToken = 50;
    public float TimeToCheckAchievements = -1f;
    public bool GameCenterConnected;

    /// <summary>The active player, null when there is none.</summary>
    public Player player
    {
        get { return SaveData.player; }
    }

    public static string SaveFileName
    {
        get { return Path.Combine(Application.persistentDataPath, "savedata.json"); }
    }

    void Awake()
    {
        if (main != null && main != this)
        {
            Destroy(gameObject);
            return;
        }
        main = this;
        DontDestroyOnLoad(gameObject);
        if (File.Exists(SaveFileName))
            SaveData = JsonConvert.DeserializeObject<SaveData>(File.ReadAllText(SaveFileName)) ?? new SaveData();
        ApplySettings();
    }

    /// <summary>Gives the saved language, volumes, screen and cursor options to the engine.</summary>
    public void ApplySettings()
    {
        I2.Loc.LocalizationManager.CurrentLanguage = SaveData.GameLanguage;
        SoundManager.SetVolumeSFX(SaveData.SfxVolume);
        SoundManager.SetVolumeMusic(SaveData.MusicVolume);
        Screen.fullScreen = SaveData.FullScreen;
        if (GameCursor)
            GameCursor.SetActive(SaveData.CustomCursor);
        NeedUpdateTranslation = true;
    }

    public void Save()
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(SaveFileName, JsonConvert.SerializeObject(SaveData, Formatting.Indented));
    }

    void OnApplicationQuit()
    {
        Save();
    }

    public void SetSFXVolume(float volume)
    {
        SaveData.SfxVolume = volume;
        SoundManager.SetVolumeSFX(volume);
    }

    public void SetMusicVolume(float volume)
    {
        SaveData.MusicVolume = volume;
        SoundManager.SetVolumeMusic(volume);
    }

    public void SetFullScreen(bool fullScreen)
    {
        SaveData.FullScreen = fullScreen;
        Screen.fullScreen = fullScreen;
    }

    public void SetCustomCursor(bool customCursor)
    {
        SaveData.CustomCursor = customCursor;
        if (GameCursor)
            GameCursor.SetActive(customCursor);
    }

    void Update()
    {
        if (TimeToCheckAchievements < 0f)
            return;
        TimeToCheckAchievements -= Time.deltaTime;
        if (TimeToCheckAchievements < 0f)
            SaveData.CheckAchievements();
    }
}
