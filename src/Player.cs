/*
 * Defines the serializable per-player save data: power stats and unlock thresholds, tutorial and
 * progress flags, gold, level and a list of village goals. A named Player builds its goals through
 * CreateGoals. PlayerMessages.CheckGoals then calls CheckGoal on each goal. A goal shows a story
 * dialog once the player's level passes its threshold, then watches a village buy button and
 * reports completion when that item is bought. Fields marked JsonIgnore are runtime caches rebuilt
 * on demand instead of saved.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class Powers
{
    public int DragonPower;
    public String DragonToken;
    public bool DragonUnlocked;
    /// <summary>
    /// Initial values only; when Json.NET loads a save, stored values replace them.
    /// </summary>
    public int DragonToUnlock = 110;

    public int KatanaPower;
    public String KatanaToken;
    public bool KatanaUnlocked;
    public int KatanaToUnlock = 40;

    public int KunaiPower;
    public String KunaiToken;
    public bool KunaiUnlocked;
    public int KunaiToUnlock = 90;

    public int ShurikenPower;
    public String ShurikenToken;
    public bool ShurikenUnlocked;
    public int ShurikenToUnlock = 60;

    public Powers()
    {
    }
}


[Serializable]
public class PlayerGoals
{
    /// <summary>
    /// Private, so it needs JsonProperty to be saved with the goal.
    /// </summary>
    [Newtonsoft.Json.JsonProperty]
    private GeishaSamuraiDialog GeishaSamurai;
    public int LevelRequired;
    public string Goal = String.Empty;
    public string MessageText;
    public bool DialogDisplayed;
    public bool ObjectiveCompleted;

    /// <summary>
    /// Name of the village buy button this goal watches, matched by object name against
    /// VillageBuyButtons.
    /// </summary>
    public String btBuy = "bt";

    /// <summary>
    /// Cached component, found lazily in CheckGoal and never saved.
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    public VillageBuyItem btBuyObject;

    [Newtonsoft.Json.JsonIgnore]
    public String GoalTranslation;
    [Newtonsoft.Json.JsonIgnore]
    public String GoalMessageTranslation;


    public PlayerGoals()
    {
    }


    public PlayerGoals(string _goal, int _levelrequired, string _messagetext, GeishaSamuraiDialog _geishaSamurai, string _btBuy)
    {
        LevelRequired = _levelrequired;
        MessageText = _messagetext;
        GeishaSamurai = _geishaSamurai;
        btBuy = _btBuy;
        Goal = _goal;
    }

    public void CheckGoal()
    {
        if ((Goal == null) || (MessageText == null))
            return;

        // Translations are fetched when missing or empty, and again whenever the language-change
        // flag is raised.
        if ((GoalTranslation == null) || (GoalMessageTranslation == null) || (GoalTranslation == String.Empty) || (GoalMessageTranslation == String.Empty) || (Main.main.NeedUpdateTranslation))
        {
            GoalTranslation = I2.Loc.LocalizationManager.GetTermTranslation(Goal, false);
            GoalMessageTranslation = I2.Loc.LocalizationManager.GetTermTranslation(MessageText, false);
        }
        

        // Unity's null check also treats a destroyed component as missing, so the lookup is
        // retried. If no button has the name, the cache stays null and completion can never be
        // detected.
        if (!btBuyObject)
        {
            GameObject go = null;
            foreach (var item in Village.instance.VillageBuyButtons)
            {
                if (item.name == btBuy)
                {
                    go = item;
                    break;
                }
            }
            if (go)
                btBuyObject = go.GetComponent<VillageBuyItem>();
        }

        // PodeExibirDialog gates both stages, and a completed goal does nothing more.
        if (Village.instance.PodeExibirDialog() && (!ObjectiveCompleted))
        {
            if ((!DialogDisplayed) && (MessageText != String.Empty))
            {
                // The comparison is strict: goal2, with LevelRequired 2, shows its dialog only at
                // level 3 or higher.
                if (Main.main.player.Level > LevelRequired)
                {
                    // Marked before the dialog shows, so it appears once, and because the flag is
                    // saved it stays shown across sessions.
                    DialogDisplayed = true;
                    switch (GeishaSamurai)
                    {
                        case GeishaSamuraiDialog.Geisha:
                            Village.instance.formGeisha.Show(String.Format(GoalMessageTranslation, Main.main.player.Name), null);
                            break;
                        case GeishaSamuraiDialog.Samurai:
                            Village.instance.formSamurai.Show(String.Format(GoalMessageTranslation, Main.main.player.Name), null);
                            break;
                    }
                }
            }
            else
            {
                // Reached after the dialog has been shown, or at once for a goal with no message
                // (as goal1 has), so such goals track their purchase from the start.
                if ((!ObjectiveCompleted) && (btBuyObject != null) && (btBuyObject.Comprado))
                {
                    // Set before the hint is filled in, so the completion hint and sound happen
                    // once per goal.
                    ObjectiveCompleted = true;

                    Village.instance.Hint.hintTitle.text = I2.Loc.LocalizationManager.GetTermTranslation("goalcompleted", false);
                    Village.instance.Hint.hintDescription.text = GoalTranslation;
                    Village.instance.Hint.hintSprite.SetSprite(btBuyObject.BuySprite);

                    Utils.ShowDialog(Village.instance.Hint.formHint);
                    Village.instance.formGeishaSamuraiTickCount = 0;
                    SoundManager.PlaySFX("sfx-unlocked-awards");
                }
            }
        }


    }

    /// <summary>
    /// A goal counts as active once its dialog has appeared, or from the start if it has no dialog.
    /// </summary>
    public bool Active()
    {
        return (DialogDisplayed || (MessageText == String.Empty));
    }
}


[Serializable]
public class PlayerMessages
{
    public bool Ending;
    public bool FirstBuilding;
    public bool FirstBuildingCompleted;
    public bool FirstBuildingFoiComprada;
    public List<PlayerGoals> Goals;
    public bool Group1Completed;
    public bool Group2Completed;
    public bool Group3Completed;
    public bool Group4Completed;
    public bool Group5Completed;
    public bool IntroGame;

    public bool NeedSelectGameMode = true;

    public bool helpswapmode;
    public bool helppopmode;
    public bool helpchainmode;

    public bool helpgoldentile;
    public bool helprotate;
    public bool helpgoldenchest;

    public bool helpaxe;
    public bool helpbomb;
    public bool helpbow;
    public bool helpmegabomb;

    public bool helpbox;
    public bool helpwood;
    public bool helpboxbomb;
 
    public bool helprock;
    public bool helpice;
    public bool helpchain;
    public bool helpmetal;
    public bool helpbonuspowerup;

    public bool helpshuffle;
    public bool helptimer;
    public bool helptaskbar;

    public bool helppinchmove;
    public bool helppinchzoom;
    public bool helpmatchmode;

    public bool HelpPower1;
    public bool HelpPower2;
    public bool HelpPower3;
    public bool HelpPower4;
    public int Welcome;


    public bool Group1Ready;
    public bool Group2Ready;
    public bool Group3Ready;
    public bool Group4Ready;
    public bool Group5Ready;


    public List<PlayerGoals> ActiveGoals()
    {
        var list = new List<PlayerGoals>();
        
        // Reads exactly the first 20 entries, the number CreateGoals adds; a shorter list would
        // throw.
        for (int i = 0; i < 20; i++)
        {
            if (Goals[i].Active())
            {
                list.Add(Goals[i]);
            }
        }
        return list;
    }

    public void CheckGoals()
    {
        foreach (var goal in Goals)
        {
            goal.CheckGoal();
        }

        // Cleared only after every goal has refreshed its translations, so all of them see the
        // raised flag.
        Main.main.NeedUpdateTranslation = false;
    }

    /// <summary>
    /// Goal n watches button buyn. LevelRequired rises through the list, and only goal1 has no
    /// message.
    /// </summary>
    public void CreateGoals()
    {
        Goals = new List<PlayerGoals>();
        Goals.Add(new PlayerGoals("goal1", 0, String.Empty, GeishaSamuraiDialog.Geisha, "buy1"));
        Goals.Add(new PlayerGoals("goal2", 2, "goalfterlevel2", GeishaSamuraiDialog.Samurai, "buy2"));
        Goals.Add(new PlayerGoals("goal3", 4, "goalfterlevel4", GeishaSamuraiDialog.Geisha, "buy3"));
        Goals.Add(new PlayerGoals("goal4", 6, "goalfterlevel6", GeishaSamuraiDialog.Samurai, "buy4"));
        Goals.Add(new PlayerGoals("goal5", 11, "goalfterlevel11", GeishaSamuraiDialog.Geisha, "buy5"));
        Goals.Add(new PlayerGoals("goal6", 13, "goalfterlevel13", GeishaSamuraiDialog.Samurai, "buy6"));
        Goals.Add(new PlayerGoals("goal7", 16, "goalfterlevel16", GeishaSamuraiDialog.Geisha, "buy7"));
        Goals.Add(new PlayerGoals("goal8", 19, "goalfterlevel19", GeishaSamuraiDialog.Samurai, "buy8"));
        Goals.Add(new PlayerGoals("goal9", 31, "goalfterlevel31", GeishaSamuraiDialog.Samurai, "buy9"));
        Goals.Add(new PlayerGoals("goal10", 34, "goalfterlevel34", GeishaSamuraiDialog.Geisha, "buy10"));
        Goals.Add(new PlayerGoals("goal11", 40, "goalfterlevel40", GeishaSamuraiDialog.Samurai, "buy11"));
        Goals.Add(new PlayerGoals("goal12", 44, "goalfterlevel44", GeishaSamuraiDialog.Geisha, "buy12"));
        Goals.Add(new PlayerGoals("goal13", 52, "goalfterlevel52", GeishaSamuraiDialog.Geisha, "buy13"));
        Goals.Add(new PlayerGoals("goal14", 54, "goalfterlevel54", GeishaSamuraiDialog.Samurai, "buy14"));
        Goals.Add(new PlayerGoals("goal15", 59, "goalfterlevel59", GeishaSamuraiDialog.Geisha, "buy15"));
        Goals.Add(new PlayerGoals("goal16", 64, "goalfterlevel64", GeishaSamuraiDialog.Samurai, "buy16"));
        Goals.Add(new PlayerGoals("goal17", 72, "goalfterlevel72", GeishaSamuraiDialog.Geisha, "buy17"));
        Goals.Add(new PlayerGoals("goal18", 76, "goalfterlevel76", GeishaSamuraiDialog.Samurai, "buy18"));
        Goals.Add(new PlayerGoals("goal19", 81, "goalfterlevel81", GeishaSamuraiDialog.Geisha, "buy19"));
        Goals.Add(new PlayerGoals("goal20", 86, "goalfterlevel86", GeishaSamuraiDialog.Samurai, "buy20"));
    }
}

[Serializable]
public class Player
{

    public GameMode GameMode = GameMode.gmChallenge;

    public int ExtraMoves;
    public int Gold;

    public int Level = 1;
    public Match3Board.MatchMode MatchMode = Match3Board.MatchMode.mmToChoose;
    public PlayerMessages Messages;
    public String Name = String.Empty;

    public Powers Powers = new Powers();
    public float Score;

    public List<VillageSave> VillageSaveList = new List<VillageSave>();

    public Player()
    {
    }


    public Player(String _name)
    {
        Name = _name;
        // Only this constructor creates Messages and its goal list.
        Messages = new PlayerMessages();
        Messages.CreateGoals();
    }

    public String GoldText()
    {
        // Zero-pads to eight digits, so 1234 becomes 00001234.
        return String.Format("{0:00000000}",Gold);
    }
}
