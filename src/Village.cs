/*
 * Runs the village screen. Awake sets the static instance, hooks the buy dialog's button and
 * collects the transforms under "Buildings". Start fades in from black, then restores building
 * visibility and buy-button state from the player's saved list. Each frame, Update handles keys.
 * When PodeExibirDialog allows it, Update also steps through the guide tutorial, flags powers for
 * bought buttons and starts the ending. The other village scripts reach this controller through
 * the static instance. PlayLevel, MainMenu and the purchase flow persist progress through
 * Main.main.Save before moving on.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class Village : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake. VillageBuilding, VillageBuyItem, VillageGroup and VillageSave read the
    /// controller through this field, so their reads assume Awake has already run.
    /// </summary>
    public static Village instance;
    public GameObject AnimationBuilding;
    public SpriteFadeInOut ArrowFirstBuilding;
    public SpriteFadeInOut ArrowGoal;
    public SpriteFadeInOut ArrowPlay;
    public Transform[] Buildings;
    public VillageBuy Buy;
    /// <summary>
    /// True while VillageBuyItem.BuyItens plays the construction animation. While it is true,
    /// PodeExibirDialog fails, which holds back dialogs, group checks and level start.
    /// </summary>
    public bool ComprandoCoisa;
    public VillageHint Hint;
    public GameObject ToolBarUp;
    public GameObject UnlockParticleSystem;
    public formGeisha formGeisha;
    public GameObject formGoals;
    /// <summary>
    /// Accumulates elapsed seconds in Update. PodeExibirDialog only passes once it exceeds 0.6.
    /// </summary>
    public float formGeishaSamuraiTickCount;
    public formSamurai formSamurai;
    public GameObject guiBuy;
    public GameObject guiPlay;
    public bool guiPlayVisible = true;
    public GameObject guiSelectLevel;
    public SpriteFadeInOut Black;
    public List<GameObject> VillageBuyButtons = new List<GameObject>();
    public VillageEnding Ending;
    public static int NeedShowAd = 3;

    private void Awake()
    {
        instance = this;
        Buy.ButtonBuy.OnReleaseUIItem += ButtonBuy_OnReleaseUIItem;
        // Passing true includes inactive children, so hidden, unbought buildings are found too.
        // The result also holds the "Buildings" root and any nested transforms, which is why Save
        // filters on VillageBuilding.
        Buildings = GameObject.Find("Buildings").GetComponentsInChildren<Transform>(true);
    }

    private void Start()
    {
        // Black is activated before FadeOut so the scene starts covered and then fades in.
        Black.gameObject.SetActive(true);
        Black.FadeOut();
        foreach (VillageSave villageSave in Main.main.player.VillageSaveList)
        {
            villageSave.Loaded();
        }
        Main.main.NeedUpdateTranslation = true;
        // Runs after the visibility restore above, because VillageBuyItem.Loaded marks a button
        // bought when any of its objects is saved visible.
        foreach (GameObject gameObject in this.VillageBuyButtons)
        {
            gameObject.GetComponent<VillageBuyItem>().Loaded();
        }
    }

    /// <summary>
    /// Writes activeSelf of each transform that has a VillageBuilding into the save entry for that
    /// object's name. Other transforms are skipped.
    /// </summary>
    public void Save()
    {
        Transform[] buildings = Buildings;
        for (int i = 0; i < buildings.Length; i++)
        {
            Transform transform = buildings[i];
            if (transform.GetComponent<VillageBuilding>())
            {
                VillageSave villageSave = Main.main.SaveData.VillageSave(transform.name);
                villageSave.Visible = transform.gameObject.activeSelf;
            }
        }
    }

    /// <summary>
    /// Buy.ActiveButton is set by VillageBuyItem.OnMouseUpAsButton when the dialog opens, so this
    /// buys the item last shown. The flag then triggers the one-time "firstbuildingcompleted"
    /// message in Update.
    /// </summary>
    private void ButtonBuy_OnReleaseUIItem(tk2dUIItem obj)
    {
        Buy.ActiveButton.Buy();
        Main.main.player.Messages.FirstBuildingFoiComprada = true;
    }

    /// <summary>
    /// Every condition must hold: no geisha, samurai or hint form shown, more than 0.6 s
    /// accumulated, and no purchase running. For example, a tick count of 0.5 returns false even
    /// with nothing open.
    /// </summary>
    public bool PodeExibirDialog()
    {
        return !formGeisha.isVisible() && !formSamurai.isVisible() && !Hint.formHint.activeSelf && this.formGeishaSamuraiTickCount > 0.6f && !this.ComprandoCoisa;
    }

    private void Update()
    {
        this.formGeishaSamuraiTickCount += Time.deltaTime;

        // Escape, once per press, saves, loads the main menu and skips the rest of Update.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            MainMenu();
            return;
        }

        // Holding H or S does not repeat the slide, because both methods check guiPlayVisible
        // first.
        if (Input.GetKey(KeyCode.H))
        {
            HideGuiPlay();
        }

        if (Input.GetKey(KeyCode.S))
        {
            ShowGuiPlay();
        }

        Main.main.player.Messages.CheckGoals();

        // Below this point, each step runs only on frames where the gate is open. After one form
        // is shown, the next step waits until PodeExibirDialog passes again.
        if (!PodeExibirDialog())
        {
            return;
        }

        // Welcome counts tutorial progress from 0 to 4. Each value is advanced before its form is
        // shown, so no step repeats, and steps 2 and 3 also fade in a guiding arrow.
        if (Main.main.player.Messages.Welcome == 0)
        {
            Main.main.player.Messages.Welcome = 1;
            this.formGeisha.Show(string.Format(I2.Loc.LocalizationManager.GetTermTranslation("welcomeplayer"), Main.main.player.Name));
        }
        else if (Main.main.player.Messages.Welcome == 1)
        {
            Main.main.player.Messages.Welcome = 2;
            this.formSamurai.Show(string.Format(I2.Loc.LocalizationManager.GetTermTranslation("welcomeplayer2"), Main.main.player.Name));
        }
        else if (Main.main.player.Messages.Welcome == 2)
        {
            Main.main.player.Messages.Welcome = 3;
            this.formSamurai.Show(I2.Loc.LocalizationManager.GetTermTranslation("helpgoal"));
            this.ArrowGoal.FadeIn();
        }
        else if (Main.main.player.Messages.Welcome == 3)
        {
            Main.main.player.Messages.Welcome = 4;
            this.formGeisha.Show(string.Format(I2.Loc.LocalizationManager.GetTermTranslation("helpgold"), Main.main.player.Name));
            this.ArrowPlay.FadeIn();
        }
        else
        {
            // Once the tutorial is done (Welcome 4 or more), the first-building prompt fires once,
            // and only when Level is above 1.
            if (Main.main.player.Level > 1 && !Main.main.player.Messages.FirstBuilding)
            {
                Main.main.player.Messages.FirstBuilding = true;
                this.formGeisha.Show(string.Format(I2.Loc.LocalizationManager.GetTermTranslation("firstbuilding"), Main.main.player.Name));
                this.ArrowFirstBuilding.FadeIn();
            }

            if (Main.main.player.Messages.FirstBuildingFoiComprada && !Main.main.player.Messages.FirstBuildingCompleted)
            {
                Main.main.player.Messages.FirstBuildingCompleted = true;
                this.formSamurai.Show(string.Format(I2.Loc.LocalizationManager.GetTermTranslation("firstbuildingcompleted"), Main.main.player.Name));
            }

            // Each power flag is only ever set to true here, as soon as its matching Buy button
            // reports Comprado.
            if (Buy.Bt1.Comprado && !Main.main.player.Powers.KatanaUnlocked)
            {
                Main.main.player.Powers.KatanaUnlocked = true;
            }

            if (Buy.Bt2.Comprado && !Main.main.player.Powers.ShurikenUnlocked)
            {
                Main.main.player.Powers.ShurikenUnlocked = true;
            }

            if (Buy.Bt3.Comprado && !Main.main.player.Powers.KunaiUnlocked)
            {
                Main.main.player.Powers.KunaiUnlocked = true;
            }

            if (Buy.Bt4.Comprado && !Main.main.player.Powers.DragonUnlocked)
            {
                Main.main.player.Powers.DragonUnlocked = true;
            }

            // The ending needs Level above 101 or more and group 5 completed. The flag is saved
            // before Ending.Show so the ending plays once, for example at Level 101.
            if (!Main.main.player.Messages.Ending && Main.main.player.Level > 100 && Main.main.player.Messages.Group5Completed)
            {
                Main.main.player.Messages.Ending = true;
                Main.main.Save();
                Ending.Show();
                Main.main.TimeToCheckAchievements = 0f;
            }
        }
    }

    public  void ShowGoals(tk2dUIItem item)
    {
        Utils.ShowDialog(formGoals);
    }

    public void NextEnding()
    {
        Ending.Next();
    }

    /// <summary>
    /// Saves first. Up to level 100, and before the ending, it loads "scene1" directly. Otherwise,
    /// for example at Level 101, it opens the level-select dialog.
    /// </summary>
    public void PlayLevel()
    {
        if (PodeExibirDialog())
        {
            Main.main.Save();
            if (!Main.main.player.Messages.Ending && Main.main.player.Level <= 100)
            {
                Loading.instance.LoadLevel("scene1");
                return;
            }
            Utils.ShowDialog(guiSelectLevel);
        }
    }

    /// <summary>
    /// Moves guiPlay back by 1000 local units, undoing HideGuiPlay's +1000. The guiPlayVisible flag
    /// keeps the two moves paired, and only showing also saves.
    /// </summary>
    public void ShowGuiPlay()
    {
        if (!guiPlayVisible)
        {
            guiPlayVisible = true;
            LeanTween.moveLocalX(guiPlay.gameObject, guiPlay.transform.localPosition.x - 1000, 1).setEase(LeanTweenType.easeInOutBounce);
            Main.main.Save();
        }
    }

    public void HideGuiPlay()
    {
        if (guiPlayVisible)
        {
            guiPlayVisible = false;
            LeanTween.moveLocalX(guiPlay.gameObject, guiPlay.transform.localPosition.x + 1000, 1).setEase(LeanTweenType.easeInOutBounce);
        }
    }

    public void MainMenu()
    {
        Main.main.Save();
        Loading.instance.LoadLevel("mainmenu");
    }
}
