/*
 * Everything the save file holds: the players and which one is active, the options and the game's
 * statistics. Backup keeps a copy of it that Restore puts back, for the options dialog's Cancel.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

[Serializable]
public class GameStatistics
{
    public int LevelsCompleted;
    public int TotalMatchs;
    public int TotalTokens;
    public bool SwapMode;
    public bool PopMode;
    public bool ChainMode;
}

[Serializable]
public class SaveData
{
    public List<Player> playerList = new List<Player>();
    public int ActivePlayerIndex = -1;
    public string GameLanguage = "English";
    public float SfxVolume = 1f;
    public float MusicVolume = 1f;
    public bool FullScreen;
    public bool CustomCursor;
    public bool ShowHelp = true;
    public bool UnlockedGame;
    public GameStatistics Statistics = new GameStatistics();

    [JsonIgnore]
    private string backup;

    /// <summary>The active player, null when the index points at no player.</summary>
    [JsonIgnore]
    public Player player
    {
        get { return ActivePlayerIndex >= 0 && ActivePlayerIndex < playerList.Count ? playerList[ActivePlayerIndex] : null; }
    }

    public bool TemPlayer(string name)
    {
        return playerList.Exists(p => p.Name == name);
    }

    /// <summary>The active player's entry for a village building, made when missing.</summary>
    public VillageSave VillageSave(string name)
    {
        VillageSave villageSave = player.VillageSaveList.Find(v => v.Objeto == name);
        if (villageSave == null)
        {
            villageSave = new VillageSave { Objeto = name };
            player.VillageSaveList.Add(villageSave);
        }
        return villageSave;
    }

    public void Backup()
    {
        backup = JsonConvert.SerializeObject(this);
    }

    public void Restore()
    {
        if (backup == null)
            return;
        JsonConvert.PopulateObject(backup, this, new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace });
        Main.main.ApplySettings();
    }

    /// <summary>Reports the achievements earned so far, when signed in.</summary>
    public void CheckAchievements()
    {
        if (!Main.main.GameCenterConnected)
            return;
        Report("swapmode", Statistics.SwapMode);
        Report("popmode", Statistics.PopMode);
        Report("chainmode", Statistics.ChainMode);
        Report("ending", player != null && player.Messages.Ending);
    }

    private void Report(string achievement, bool earned)
    {
        if (earned)
            Social.ReportProgress(achievement, 100.0, success => Debug.Log("Achievement " + achievement + ": " + success));
    }
}
