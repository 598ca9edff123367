/*
 * Sequences five groups of buy buttons. In FixedUpdate, when Village allows dialogs, each group
 * checks its own Buttons. If the player can afford every unbought item, it sets GroupNReady once
 * and shows a "constructgroupN" message. If all items are bought, it sets GroupNCompleted and
 * shows a message that is passed a callback to slide the buy panel and reveal the next group. On
 * later checks, a completed group swaps visibility straight away through ShowGroupNNow. That is
 * how a reloaded save lands on the right group, and once group 5 is complete every group and the
 * buy panel are hidden.
 */
using UnityEngine;

public class VillageGroup : MonoBehaviour
{
    /// <summary>
    /// The group counts as complete when every item has Comprado set, and an empty array counts as
    /// complete.
    /// </summary>
    public VillageBuyItem[] Buttons;
    /// <summary>
    /// Chooses which flags and messages the switches use. Values outside 1 to 5 fall to default and
    /// change nothing.
    /// </summary>
    public int Group;
    /// <summary>
    /// Links to all five groups, which can include this one, so any group can switch the others on
    /// or off.
    /// </summary>
    public VillageGroup group1;
    public VillageGroup group2;
    public VillageGroup group3;
    public VillageGroup group4;
    public VillageGroup group5;

    private void Awake()
    {
    }

    private void Start()
    {
        // Unlike FixedUpdate, this runs without the PodeExibirDialog gate, so saved progress is
        // applied at load. Every group's Start repeats it for all five groups.
        group1.VerificaGrupos();
        group2.VerificaGrupos();
        group3.VerificaGrupos();
        group4.VerificaGrupos();
        group5.VerificaGrupos();
    }

    private void FixedUpdate()
    {
        // The gate keeps new messages from appearing over open forms or during a purchase.
        if (Village.instance.PodeExibirDialog())
        {
            VerificaGrupos();
        }
    }

    private void VerificaGrupos()
    {
        bool allBuildingsInGroupCompleted = true;

        foreach (VillageBuyItem item in this.Buttons)
        {
            if (!item.Comprado)
            {
                allBuildingsInGroupCompleted = false;
                break;
            }
        }

        if (Main.main.player != null)
        {
            // These flags are shared, so every group hides the play panel while any group is ready
            // but not yet completed. A group's first completion calls ShowGuiPlay.
            if (Main.main.player.Messages.Group1Ready && !Main.main.player.Messages.Group1Completed)
            {
                Village.instance.HideGuiPlay();
            }

            if (Main.main.player.Messages.Group2Ready && !Main.main.player.Messages.Group2Completed)
            {
                Village.instance.HideGuiPlay();
            }

            if (Main.main.player.Messages.Group3Ready && !Main.main.player.Messages.Group3Completed)
            {
                Village.instance.HideGuiPlay();
            }

            if (Main.main.player.Messages.Group4Ready && !Main.main.player.Messages.Group4Completed)
            {
                Village.instance.HideGuiPlay();
            }

            if (Main.main.player.Messages.Group5Ready && !Main.main.player.Messages.Group5Completed)
            {
                Village.instance.HideGuiPlay();
            }

            if (Main.main.player.Messages.Group5Ready && Main.main.player.Messages.Group5Completed)
            {
                HideAllGroupsNow();
            }

            // Sums the prices of unbought items. For example, unbought items at 300 and 500 with
            // Gold 800 pass the check, since 800 <= 800.
            if (!allBuildingsInGroupCompleted)
            { // Verifica se tem dinheiro pra completar o grupo
                int goldNeededToFinishGroup = 0;
                foreach (VillageBuyItem item in this.Buttons)
                {
                    if (!item.Comprado)
                    {
                        goldNeededToFinishGroup += item.GoldNeeded;
                    }
                }

                if (goldNeededToFinishGroup <= Main.main.player.Gold)
                {
                    switch (Group)
                    {
                        default:
                            break;
                        case 1:
                            // The Ready flag is set before Show so each construct message appears
                            // only once.
                            if (!Main.main.player.Messages.Group1Ready)
                            {
                                Main.main.player.Messages.Group1Ready = true;
                                Village.instance.formGeisha.Show(I2.Loc.LocalizationManager.GetTermTranslation("constructgroup1"));
                            }
                            break;
                        case 2:
                            if (!Main.main.player.Messages.Group2Ready)
                            {
                                Main.main.player.Messages.Group2Ready = true;
                                Village.instance.formGeisha.Show(I2.Loc.LocalizationManager.GetTermTranslation("constructgroup2"));
                            }
                            break;
                        case 3:
                            if (!Main.main.player.Messages.Group3Ready)
                            {
                                Main.main.player.Messages.Group3Ready = true;
                                Village.instance.formGeisha.Show(I2.Loc.LocalizationManager.GetTermTranslation("constructgroup3"));
                            }
                            break;
                        case 4:
                            if (!Main.main.player.Messages.Group4Ready)
                            {
                                Main.main.player.Messages.Group4Ready = true;
                                Village.instance.formGeisha.Show(I2.Loc.LocalizationManager.GetTermTranslation("constructgroup4"));
                            }
                            break;
                        case 5:
                            if (!Main.main.player.Messages.Group5Ready)
                            {
                                Main.main.player.Messages.Group5Ready = true;
                                Village.instance.formGeisha.Show(I2.Loc.LocalizationManager.GetTermTranslation("constructgroup5"));
                            }
                            break;
                    }
                }
            }

            if (allBuildingsInGroupCompleted)
            {
                switch (Group)
                {
                    default:
                        break;
                    case 1:
                        if (!Main.main.player.Messages.Group1Completed)
                        {
                            Main.main.player.Messages.Group1Completed = true;
                            // On the first completion, the flag is set, the message is shown with
                            // ShowGroup2 passed along, and the play panel returns. On later checks
                            // the else branch swaps groups immediately.
                            Village.instance.formGeisha.Show(I2.Loc.LocalizationManager.GetTermTranslation("group1completed"), ShowGroup2);
                            Village.instance.ShowGuiPlay();
                        }
                        else
                        {
                            ShowGroup2Now();
                        }
                        break;

                    case 2:
                        if (!Main.main.player.Messages.Group2Completed)
                        {
                            Main.main.player.Messages.Group2Completed = true;
                            Village.instance.formGeisha.Show(I2.Loc.LocalizationManager.GetTermTranslation("group2completed"), ShowGroup3);
                            Village.instance.ShowGuiPlay();
                        }
                        else
                        {
                            ShowGroup3Now();
                        }
                        break;
                    case 3:
                        if (!Main.main.player.Messages.Group3Completed)
                        {
                            Main.main.player.Messages.Group3Completed = true;
                            Village.instance.formGeisha.Show(I2.Loc.LocalizationManager.GetTermTranslation("group3completed"), ShowGroup4);
                            Village.instance.ShowGuiPlay();
                        }
                        else
                        {
                            ShowGroup4Now();
                        }
                        break;

                    case 4:
                        if (!Main.main.player.Messages.Group4Completed)
                        {
                            Main.main.player.Messages.Group4Completed = true;
                            Village.instance.formGeisha.Show(I2.Loc.LocalizationManager.GetTermTranslation("group4completed"), ShowGroup5);
                            Village.instance.ShowGuiPlay();
                        }
                        else
                        {
                            ShowGroup5Now();
                        }
                        break;
                    case 5:
                        if (!Main.main.player.Messages.Group5Completed)
                        {
                            Main.main.player.Messages.Group5Completed = true;
                            // Below level 100 the completion message is shown, with HideAllGroups
                            // passed along. Otherwise only the flag is set, and the next check
                            // hides everything. Either way the play panel returns.
                            if (Main.main.player.Level < 100)
                            {
                                Village.instance.formGeisha.Show(string.Format(I2.Loc.LocalizationManager.GetTermTranslation("allbuildingscompleted"), Main.main.player.Name), HideAllGroups);
                            }
                            Village.instance.ShowGuiPlay();
                        }
                        else
                        {
                            HideAllGroupsNow();
                        }
                        break;
                }
            }
        }
    }

    private void HideAllGroupsNow()
    {
        group1.gameObject.SetActive(false);
        group2.gameObject.SetActive(false);
        group3.gameObject.SetActive(false);
        group4.gameObject.SetActive(false);
        group5.gameObject.SetActive(false);
        Village.instance.guiBuy.SetActive(false);
    }

    /// <summary>
    /// Slides the buy panel down over 1 s, then hides every group after the same 1 s. Invoke looks
    /// the method up by name, so the string must match HideAllGroupsNow.
    /// </summary>
    private void HideAllGroups()
    {
        LeanTween.moveY(Village.instance.guiBuy, Village.instance.guiBuy.transform.position.y - 150f, 1f).setEase(LeanTweenType.easeInCirc);
        Invoke("HideAllGroupsNow", 1f);
    }

    /// <summary>
    /// Uses two tweens on guiBuy. The first moves it down 150 over 1 s and calls ShowGroup2Now on
    /// completion. The second, delayed 1 s, moves it back to the y read at call time.
    /// </summary>
    private void ShowGroup2()
    {
        LeanTween.moveY(Village.instance.guiBuy, Village.instance.guiBuy.transform.position.y - 150f, 1f).setEase(LeanTweenType.easeInCirc).setOnComplete(ShowGroup2Now);
        LeanTween.moveY(Village.instance.guiBuy, Village.instance.guiBuy.transform.position.y, 1f).setEase(LeanTweenType.easeInCirc).setDelay(1f);
    }

    private void ShowGroup3()
    {
        LeanTween.moveY(Village.instance.guiBuy, Village.instance.guiBuy.transform.position.y - 150f, 1f).setEase(LeanTweenType.easeInCirc).setOnComplete(ShowGroup3Now);
        LeanTween.moveY(Village.instance.guiBuy, Village.instance.guiBuy.transform.position.y, 1f).setEase(LeanTweenType.easeInCirc).setDelay(1f);
    }

    private void ShowGroup4()
    {
        LeanTween.moveY(Village.instance.guiBuy, Village.instance.guiBuy.transform.position.y - 150f, 1f).setEase(LeanTweenType.easeInCirc).setOnComplete(ShowGroup4Now);
        LeanTween.moveY(Village.instance.guiBuy, Village.instance.guiBuy.transform.position.y, 1f).setEase(LeanTweenType.easeInCirc).setDelay(1f);
    }

    private void ShowGroup5()
    {
        LeanTween.moveY(Village.instance.guiBuy, Village.instance.guiBuy.transform.position.y - 150f, 1f).setEase(LeanTweenType.easeInCirc).setOnComplete(ShowGroup5Now);
        LeanTween.moveY(Village.instance.guiBuy, Village.instance.guiBuy.transform.position.y, 1f).setEase(LeanTweenType.easeInCirc).setDelay(1f);
    }

    /// <summary>
    /// Does nothing while guiBuy has an active tween, or once group 3 is completed. Because group 1
    /// calls this on every check, the completion check stops it from reopening group 2 later.
    /// </summary>
    public void ShowGroup2Now()
    {
        if (!Main.main.player.Messages.Group3Completed && !LeanTween.isTweening(Village.instance.guiBuy))
        {
            group1.gameObject.SetActive(false);
            group2.gameObject.SetActive(true);
        }
    }

    public void ShowGroup3Now()
    {
        if (!Main.main.player.Messages.Group4Completed && !LeanTween.isTweening(Village.instance.guiBuy))
        {
            group1.gameObject.SetActive(false);
            group2.gameObject.SetActive(false);
            group3.gameObject.SetActive(true);
        }
    }

    public void ShowGroup4Now()
    {
        if (!Main.main.player.Messages.Group5Completed && !LeanTween.isTweening(Village.instance.guiBuy))
        {
            group1.gameObject.SetActive(false);
            group2.gameObject.SetActive(false);
            group3.gameObject.SetActive(false);
            group4.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// There is no completion check here because group 5 is last; once it is completed,
    /// HideAllGroupsNow takes over.
    /// </summary>
    public void ShowGroup5Now()
    {
        if (!LeanTween.isTweening(Village.instance.guiBuy))
        {
            group1.gameObject.SetActive(false);
            group2.gameObject.SetActive(false);
            group3.gameObject.SetActive(false);
            group4.gameObject.SetActive(false);
            group5.gameObject.SetActive(true);
        }
    }
}
