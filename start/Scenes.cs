// The start program's scenes: each scene the game loads, built from the game's own classes with
// the scene data the editor would hold (buttons, the village's buy items, the board's interface),
// and the prefabs that Resources.Load and the "BoardItems" pool hand out.
using System;
using System.Linq;
using Match3Board;
using PathologicalGames;
using TMPro;
using UnityEngine;
using static Build;

/// <summary>
/// Program hands Build to the engine as its scene builder and calls Prefabs once, then Persistent,
/// before the first scene loads. Most builders make the controller with Raw, set by hand the fields
/// that need more than an empty child of their type, then call Fill for the rest; Fill skips any
/// field that is already set, so the order matters.
/// </summary>
static class Scenes
{
    /// <summary>Builds a scene by name; as in the engine, the case of the name does not matter.</summary>
    public static void Build(string scene)
    {
        // Lowering the name lets "Village", which the level buttons pass, and "village" reach the
        // same case; for example "MainMenu" becomes "mainmenu".
        switch (scene.ToLowerInvariant())
        {
            case "mainmenu": MainMenuScene(); break;
            case "intro": IntroScene(); break;
            case "village": VillageScene(); break;
            case "scene1": BoardScene(); break;
            case "credits": CreditsScene(); break;
            // Each name after the scene's name becomes a button "bt" plus that name, calling the
            // controller's method of the same name, such as btClose calling Close.
            case "moregames": Popup<MoreGames>("moregames", "Close", "VisitUs"); break;
            case "rate": Popup<Rate>("rate", "Close", "RateNow"); break;
            case "purchase": Popup<Purchase>("purchase", "Close", "Buy", "AlreadyBought"); break;
            // An unknown name only logs the error, so the loaded scene has no objects.
            default: Debug.LogError("No scene " + scene); break;
        }
    }

    /// <summary>The objects kept across scenes: Main with Loading, the UI manager, options, game mode, black message and cursor.</summary>
    public static void Persistent()
    {
        // Main is built raw so that formOptions, formGameMode and GameCursor can be set before the
        // final Fill(main); otherwise Fill would give each of them an empty child.
        var main = Raw<Main>("Main");
        main.gameObject.AddComponent<Loading>();
        main.gameObject.AddComponent<tk2dUIManager>();
        // The options' two groups are set before Fill. Fill would give each a bare child group,
        // and tk2dUI types are not filled, so that group would have no toggles.
        var options = Raw<interfaceOptions>("formOptions", main.transform);
        // With no target the group sends no change message; instead the loop below makes each
        // toggle a button calling the options method named after it, such as Relaxed or English.
        Group(options.GameModeGroup = Make<tk2dUIToggleButtonGroup>("GameModeGroup", options.transform), null, null, "Relaxed", "Challenge");
        Group(options.LanguageGroup = Make<tk2dUIToggleButtonGroup>("LanguageGroup", options.transform), null, null,
            "English", "French", "Russian", "German", "Polish", "Czech", "Portuguese");
        foreach (var b in options.GameModeGroup.ToggleBtns.Concat(options.LanguageGroup.ToggleBtns)) Button(b.gameObject, options, b.name);
        // Fill runs after the groups are set, so it leaves them and only makes the remaining
        // fields, including the btAchievements, btPrivacy and btCredits objects used below.
        Fill(options);
        // The clickable Achievements button is a child named btAchievements inside the filled
        // btAchievements object.
        Button("btAchievements", options.btAchievements.transform, options, "Achievements");
        Button(options.btPrivacy, options, "Privacy");
        Button("btVisitUs", options.transform, options, "VisitUs");
        // Credits loads the credits scene and closes the options dialog, which stays on Main.
        options.btCredits.gameObject.AddComponent<LoadLevelIfClicked>().LevelToLoad = "credits";
        options.btCredits.OnClick += () => Utils.CloseDialog(options.gameObject);
        main.formOptions = options.gameObject;
        // The dialog starts hidden and is only shown when opened.
        options.gameObject.SetActive(false);
        var mode = Raw<formGameMode>("formGameMode", main.transform);
        // Here Challenge is index 0 and Relaxed index 1, the reverse of the options group's order,
        // and the group reports changes to GameModeChange on formGameMode.
        Group(mode.GameModeGroup = Make<tk2dUIToggleButtonGroup>("GameModeGroup", mode.transform), mode, "GameModeChange", "Challenge", "Relaxed");
        // As the saved scene holds it: Challenge, a new player's mode, is on.
        typeof(tk2dUIToggleButtonGroup).GetField("selectedIndex", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(mode.GameModeGroup, 0);
        Button("btOk", mode.transform, mode, "Ok");
        Button("btCancel", mode.transform, mode, "Cancel");
        main.formGameMode = mode.gameObject;
        mode.gameObject.SetActive(false);
        // GameCursor is set before Fill(main) so that it is left alone; ApplySettings turns it on
        // or off from the CustomCursor option.
        main.GameCursor = Make<GameCursor>("GameCursor", main.transform).gameObject;
        // Fill(main) comes last and only fills fields still null, such as BlackMessage.
        Fill(main);
    }

    static void MainMenuScene()
    {
        // MainMenu is built raw so that its dialogs, assigned below, are not replaced by empty
        // children when Fill(menu) runs.
        var menu = Raw<MainMenu>("MainMenu");
        var create = Raw<interfaceCreatePlayer>("formCreatePlayer", menu.transform);
        // Adding the hover-disabled item also adds its companion tk2dUIItem, which makes the
        // cancel button clickable.
        menu.btCancelCreatePlayer = Make<tk2dUIHoverDisabledItem>("btCancel", create.transform).gameObject;
        menu.btCancelCreatePlayer.AddComponent<CloseDialogIfClicked>().Dialog = create.gameObject;
        // Fill returns the form, so the name field it creates can be limited to 12 characters at
        // once.
        Fill(create).edName.maxCharacterLength = 12;
        create.edName.sendMessageTarget = create.gameObject;
        create.edName.SendMessageOnTextChangeMethodName = "OnTextChanged";
        // The name field gets the focus so that the typed "type" and "key backspace" commands
        // reach it.
        create.edName.SetFocus();
        menu.formCreatePlayer = create.gameObject;

        var players = Raw<MainMenu_Players>("formPlayers", menu.transform);
        // The group is made with no toggles and then given four: Player1 to Player4, each with a
        // text and a collider.
        players.listPlayers = Group(Make<tk2dUIToggleButtonGroup>("listPlayers", players.transform), null, null);
        players.listPlayers.ToggleBtns = Enumerable.Range(1, 4).Select(i =>
            (tk2dUIToggleButton)Add(Obj("Player" + i, players.transform, typeof(TextMeshPro), typeof(BoxCollider)), typeof(tk2dUIToggleButton))).ToArray();
        var delete = Raw<formDeletePlayer>("dialogDeletePlayer", menu.transform);
        // The OK button has an empty click method; it acts on release, calling DeletePlayerOk.
        var deleteOk = Button("btOk", delete.transform, delete, "");
        deleteOk.SendMessageOnReleaseMethodName = "DeletePlayerOk";
        // The collider lets the command reader count btCancel as clickable; clicking it closes the
        // delete dialog.
        Obj("btCancel", delete.transform, typeof(BoxCollider)).AddComponent<CloseDialogIfClicked>().Dialog = delete.gameObject;
        players.dialogDeletePlayer = delete.gameObject;
        players.deleteplayertext = Make<TextMeshPro>("deleteplayertext", delete.transform);
        // Fill(players) runs after listPlayers, the delete dialog and its text are set, so it
        // keeps them.
        menu.formPlayers = Fill(players).gameObject;

        // The quit dialog is a plain object with no script of its own; MainMenu reads its OK item.
        var quit = Obj("formQuitGame", menu.transform);
        menu.btQuitOk = Make<tk2dUIItem>("btOk", quit.transform);
        Obj("btCancel", quit.transform, typeof(BoxCollider)).AddComponent<CloseDialogIfClicked>().Dialog = quit;
        menu.formQuitGame = quit;
        var extras = Obj("formExtras", menu.transform);
        // Each extras button calls the MainMenu method of the same name; for example btCredits
        // calls Credits.
        foreach (var m in new[] { "Credits", "Privacy", "VisitUs", "Facebook", "Twitter", "CloseExtras" }) Button("bt" + m, extras.transform, menu, m);
        menu.formExtras = extras;
        // Credits also closes the extras dialog, on top of its own method.
        extras.transform.Find("btCredits").GetComponent<tk2dUIItem>().OnClick += () => Utils.CloseDialog(extras);
        Button("btExtras", menu.transform, menu, "Extras");
        menu.btRate = Button("btRate", menu.transform, menu, "RateNow").gameObject;
        menu.Black = Make<SpriteFadeInOut>("Black", menu.transform);
        // Fill(menu) makes formError, hidden because of its "form" name, so the error dialog's OK
        // button can only be added after it.
        Fill(menu);
        Obj("btOk", menu.formError.transform, typeof(BoxCollider)).AddComponent<CloseDialogIfClicked>().Dialog = menu.formError.gameObject;
        // The dialogs built by hand are hidden here; those made by Fill start hidden already.
        foreach (var f in new[] { create.gameObject, players.gameObject, delete.gameObject, quit, extras }) f.SetActive(false);
    }

    static void IntroScene()
    {
        var intro = Raw<Intro>("Intro");
        IntroImage next = null;
        // The pages are made from last to first so each one's Next already exists. Page 4 gets
        // Next null, page 3 gets page 4, and so on, leaving next at page 1 after the loop.
        for (int i = 4; i >= 1; i--)
        {
            var page = Make<IntroImage>("IntroPage" + i, intro.transform);
            page.Next = next;
            next = page;
            // The last page is kept apart, since its going inactive marks the end of the intro.
            if (i == 4) intro.LastIntro = page;
        }
        intro.FirstIntro = next;
        // Skip calls Intro's Skip method.
        intro.BtSkip = Button("btSkip", intro.transform, intro, "Skip").gameObject;
        Fill(intro);
    }

    static void CreditsScene()
    {
        var credits = Raw<Credits>("Credits");
        // These values are set before Fill, which only makes objects for null reference fields and
        // leaves numbers alone.
        credits.MinY = -400; credits.MaxY = 1600; credits.CreditsTime = 30;
        Fill(credits);
    }

    /// <summary>An additive screen: its controller with a black backdrop and its buttons.</summary>
    static void Popup<T>(string name, params string[] methods) where T : MonoBehaviour
    {
        // The controller is built raw so that its buttons and Purchase's parts are in place before
        // Fill.
        var popup = Raw<T>(name);
        foreach (var m in methods) Button("bt" + m, popup.transform, popup, m);
        if (popup is Purchase purchase)
        {
            // Purchase's six public fields Button1 to Button6 are found by name and each given a
            // SpriteRenderer child.
            for (int i = 1; i <= 6; i++) typeof(Purchase).GetField("Button" + i).SetValue(purchase, Make<SpriteRenderer>("Button" + i, purchase.transform));
            // The six sprites purchase1 to purchase6 are listed in the same order as the buttons.
            purchase.Sprites = Enumerable.Range(1, 6).Select(i => new Sprite("purchase" + i)).ToList();
        }
        Fill(popup);
    }

    static void VillageScene()
    {
        var village = Raw<Village>("Village");
        // The Village object also gets the UI camera.
        village.gameObject.AddComponent<tk2dUICamera>();
        var buildings = Obj("Buildings", village.transform);
        var buyButtons = Obj("VillageBuyButtons", village.transform);
        village.guiBuy = buyButtons;
        // Twenty buy items are split into five groups of four: item n goes to group (n - 1) / 4 at
        // slot (n - 1) % 4. For example, item 7 lands in group2 at slot 2.
        VillageGroup[] groups = new VillageGroup[5];
        for (int g = 0; g < 5; g++)
        {
            groups[g] = Raw<VillageGroup>("group" + (g + 1), buyButtons.transform);
            // Group numbers count from 1, matching the object names group1 to group5.
            groups[g].Group = g + 1;
            groups[g].Buttons = new VillageBuyItem[4];
        }
        string[] powers = { "katana", "shuriken", "kunai", "dragon" };
        for (int n = 1; n <= 20; n++)
        {
            var building = Obj("building" + n, buildings.transform, typeof(VillageBuilding));
            building.GetComponent<VillageBuilding>().HintName = "building" + n;
            building.GetComponent<VillageBuilding>().HintSprite = "building" + n;
            // The buildings spread along x in steps of 40 from -360 to 400, with y cycling through
            // 0 to 80; building 7 sits at -120, 40.
            building.transform.localPosition = new Vector3(40 * n - 400, 20 * (n % 5), 0);
            // Each building starts hidden and is listed in its buy item's ObjectsToShow.
            building.SetActive(false);
            var item = Raw<VillageBuyItem>("buy" + n, groups[(n - 1) / 4].transform);
            item.gameObject.AddComponent<BoxCollider>();
            // Item n costs 100 times n gold and is given n as its ExtraMoves, so item 20 costs
            // 2000.
            item.GoldNeeded = 100 * n;
            item.ExtraMoves = n;
            item.BuySprite = "buy" + n;
            // Items 1 to 4 unlock katana, shuriken, kunai and dragon in that order; the others
            // unlock nothing.
            item.PowerUpToUnlock = n <= 4 ? powers[n - 1] : string.Empty;
            item.ObjectsToShow = new System.Collections.Generic.List<GameObject> { building };
            // Fill makes the item's btOn and Check objects, which are then hidden.
            Fill(item);
            item.btOn.SetActive(false);
            item.Check.SetActive(false);
            groups[(n - 1) / 4].Buttons[(n - 1) % 4] = item;
            village.VillageBuyButtons.Add(item.gameObject);
        }
        foreach (var group in groups)
        {
            group.group1 = groups[0]; group.group2 = groups[1]; group.group3 = groups[2]; group.group4 = groups[3]; group.group5 = groups[4];
            // Every group holds references to all five groups, and only group1 starts active.
            group.gameObject.SetActive(group == groups[0]);
        }
        // Fill(village) makes ToolBarUp, Buy, Hint, Ending and the other parts used below, so the
        // steps after it depend on it.
        Fill(village);
        // One PlayerLabel is made for each PlayerLabelInfo value: labelLevel, labelExtraMoves,
        // labelScore and labelGold. Each brings its companion TextMeshPro.
        foreach (PlayerLabelInfo info in Enum.GetValues(typeof(PlayerLabelInfo))) Make<PlayerLabel>("label" + info, village.ToolBarUp.transform).Info = info;
        // The buy form's four slots start on group1's items.
        village.Buy.Bt1 = groups[0].Buttons[0]; village.Buy.Bt2 = groups[0].Buttons[1];
        village.Buy.Bt3 = groups[0].Buttons[2]; village.Buy.Bt4 = groups[0].Buttons[3];
        // The ButtonBuy child made by Fill is destroyed, and ButtonBuy then points at BuyButton's
        // own UI item, so a single visible button serves both fields.
        village.Buy.BuyButton.gameObject.SetActive(true);
        UnityEngine.Object.Destroy(village.Buy.ButtonBuy.gameObject);
        village.Buy.ButtonBuy = village.Buy.BuyButton.uiItem;
        Obj("btClose", village.Buy.formBuy.transform, typeof(BoxCollider)).AddComponent<CloseDialogIfClicked>().Dialog = village.Buy.formBuy;
        Obj("btClose", village.Hint.formHint.transform, typeof(BoxCollider)).AddComponent<CloseDialogIfClicked>().Dialog = village.Hint.formHint;
        // The building animation gets a sprite and a particles child, and stays hidden until used.
        village.AnimationBuilding.AddComponent<tk2dSprite>();
        Obj("particles", village.AnimationBuilding.transform, typeof(ParticleSystem));
        village.AnimationBuilding.SetActive(false);
        // UnlockParticleSystem gets its particles and is then made a prefab, so that it can be
        // copied rather than shown in place.
        Add(village.UnlockParticleSystem, typeof(ParticleSystem));
        Engine.MakePrefab(village.UnlockParticleSystem);
        foreach (var dialog in new Component[] { village.formGeisha, village.formSamurai })
            Obj("btClose", dialog.transform, typeof(BoxCollider)).AddComponent<CloseDialogIfClicked>().Dialog = dialog.gameObject;
        village.formGeisha.gameObject.SetActive(false);
        village.formSamurai.gameObject.SetActive(false);

        // guiPlay holds the play, main menu and goals buttons, each calling the Village method it
        // names.
        village.guiPlay = Obj("guiPlay", village.transform);
        Button("btPlay", village.guiPlay.transform, village, "PlayLevel");
        Button("btMainMenu", village.guiPlay.transform, village, "MainMenu");
        Button("btGoals", village.guiPlay.transform, village, "ShowGoals");
        // formGoals is a plain object made by Fill; its script is added to it here and then
        // filled.
        var goals = village.formGoals.AddComponent<formGoals>();
        Fill(goals);
        Obj("btClose", goals.transform, typeof(BoxCollider)).AddComponent<CloseDialogIfClicked>().Dialog = goals.gameObject;
        // guiSelectLevel counts as a dialog by name, so Fill made it hidden; its script and its
        // Next, Prior and Close buttons go on that object.
        var select = village.guiSelectLevel.AddComponent<formSelectLevel>();
        Fill(select);
        Button("btNext", select.transform, select, "Next");
        Button("btPrior", select.transform, select, "Prior");
        Obj("btClose", select.transform, typeof(BoxCollider)).AddComponent<CloseDialogIfClicked>().Dialog = select.gameObject;
        // Each ending caption is a translated text, as the other captions are.
        foreach (var field in typeof(VillageEnding).GetFields().Where(f => f.Name.StartsWith("labelEnding")))
        {
            var caption = (GameObject)field.GetValue(village.Ending);
            // The text is the key that follows the field's prefix; for example labelEnding1 gets
            // "ending1".
            caption.AddComponent<TextMeshPro>().text = "ending" + field.Name.Substring("labelEnding".Length);
            caption.AddComponent<TranslateLabel>();
        }
        // The ending's buttons call Village's NextEnding and MainMenu.
        Button("btNext", village.Ending.Ending.transform, village, "NextEnding");
        Button("btMainMenu", village.Ending.Ending.transform, village, "MainMenu");
    }

    static void BoardScene()
    {
        // The interface and the board are both built raw, and each is filled near the end, once
        // its parts are set.
        var ui = Raw<LevelInterface>("LevelInterface");
        var board = Raw<Board>("Board");
        ui.GameBoard = board;
        // The pool is named BoardItems, the name under which the board's prefabs are handed out.
        Make<SpawnPool>("BoardItems").poolName = "BoardItems";
        ui.CameraInterface = Make<tk2dCamera>("CameraInterface", ui.transform);
        ui.CameraInterface.gameObject.AddComponent<Camera>();
        // The board camera carries a tk2dCamera and a Camera; the board keeps the Camera, and the
        // command reader reads the tk2dCamera's zoom through it.
        var boardCamera = Make<tk2dCamera>("BoardCamera");
        boardCamera.gameObject.AddComponent<Camera>();
        boardCamera.gameObject.AddComponent<BoardCamera>();
        board.BoardCamera = boardCamera.GetComponent<Camera>();
        board.Foco = Obj("Foco", board.transform, typeof(tk2dSprite));
        ui.Black = Make<SpriteFadeInOut>("Black", ui.transform).gameObject;
        ui.ToolbarUp = Obj("ToolbarUp", ui.transform);
        var moves = Make<interfaceMovements>("Movements", ui.ToolbarUp.transform);
        // radial2 was created when Make filled the movements counter, so the glow can be added to
        // it at once.
        moves.radial2.gameObject.AddComponent<Glow>();
        Make<Shuffle>("Shuffle", ui.ToolbarUp.transform);
        ui.labelGold = Make<labelCounter>("labelGold", ui.ToolbarUp.transform);
        ui.TaskToolbar = Obj("TaskToolbar", ui.transform);
        var frame = Raw<frameTasks>("frameTasks", ui.TaskToolbar.transform);
        // Each of the four task buttons is stored twice: in board.taskButtons and in frameTasks'
        // BoardTask field of the same number, found by name. Each also gets a Task slot with a
        // sphere and imageobjective child.
        board.taskButtons = new GameObject[4];
        for (int i = 1; i <= 4; i++)
        {
            var task = Make<Task>("BoardTask" + i, frame.transform);
            task.gameObject.AddComponent<BoxCollider>();
            board.taskButtons[i - 1] = task.gameObject;
            typeof(frameTasks).GetField("BoardTask" + i).SetValue(frame, task);
            var slot = Obj("Task" + i, frame.transform, typeof(TextMeshPro));
            Obj("imageobjective", Obj("sphere", slot.transform).transform, typeof(tk2dSprite));
            typeof(frameTasks).GetField("Task" + i).SetValue(frame, slot);
        }
        ui.ToolbarPowerUp = Obj("ToolbarPowerUp", ui.transform);
        // One PowerUp is made for each PowerType and named after it, with a Use child that carries
        // a sprite, a ScaleUpDown, a Colisao child and its button.
        foreach (PowerType type in Enum.GetValues(typeof(PowerType)))
        {
            var power = Raw<PowerUp>(type.ToString(), ui.ToolbarPowerUp.transform);
            power.PowerType = type;
            power.gameObject.AddComponent<BoxCollider>();
            var use = Raw<UsePowerUp>("Use" + type, power.transform);
            use.gameObject.AddComponent<tk2dSprite>();
            use.gameObject.AddComponent<ScaleUpDown>();
            Obj("Colisao", use.transform);
            use.buttonPower = use.gameObject.AddComponent<tk2dUIItem>();
            // UsePowerUp is a type that Fill leaves alone, so the power's link to its button must
            // be set by hand before Fill(power).
            power.UsePowerUp = Fill(use);
            Fill(power);
            // The button shows once its power is ready.
            use.gameObject.SetActive(false);
        }
        var start = Raw<ChangeMatchMode>("formLevelStart", ui.transform);
        // The toggles are Swap, Chain and Pop, so their indices 0, 1 and 2 equal the MatchMode
        // values of those modes.
        Group(start.gameObject.AddComponent<tk2dUIToggleButtonGroup>(), null, null, "Swap", "Chain", "Pop");
        foreach (var b in start.GetComponent<tk2dUIToggleButtonGroup>().ToggleBtns) b.gameObject.AddComponent<ScaleUpDown>();
        ui.btStartLevel = Make<tk2dUIItem>("btStartLevel", start.transform);
        ui.labelLevelStart = Make<TextMeshPro>("labelLevelStart", start.transform);
        ui.formLevelStart = Fill(start).gameObject;
        var completed = Raw<formLevelCompleted>("formLevelCompleted", ui.transform);
        Fill(completed);
        // The Village button has an empty click method; loading the village is done by
        // LoadLevelIfClicked.
        Button("btVillage", completed.transform, completed, "").gameObject.AddComponent<LoadLevelIfClicked>().LevelToLoad = "Village";
        // Continue loads scene1 again for the next level.
        completed.btContinue.AddComponent<LoadLevelIfClicked>().LevelToLoad = "scene1";
        completed.btContinue.AddComponent<BoxCollider>();
        ui.formLevelCompleted = completed.gameObject;
        var menu = Raw<formMenu>("formMenu", ui.transform);
        Fill(menu);
        Button("btHelp", menu.transform, menu, "ShowGameHelp");
        // Restart calls RestartLevel on the interface, not on the menu.
        Button("btRestart", menu.transform, ui, "RestartLevel");
        Obj("btVillage", menu.transform, typeof(BoxCollider)).AddComponent<LoadLevelIfClicked>().LevelToLoad = "Village";
        Obj("btClose", menu.transform, typeof(BoxCollider)).AddComponent<CloseDialogIfClicked>().Dialog = menu.gameObject;
        ui.formMenu = menu.gameObject;
        var help = Raw<formGameHelp>("formGameHelp", ui.transform);
        // The three help pages are translated texts, in swap, chain, pop order.
        help.Pages = new[] { "helpswapmode", "helpchainmode", "helppopmode" }.Select((term, i) =>
        {
            var page = Make<TextMeshPro>("Page" + (i + 1), help.transform);
            page.text = term;
            return Add(page.gameObject, typeof(TranslateLabel)).gameObject;
        }).ToArray();
        foreach (var m in new[] { "Prior", "Next", "Close" }) Button("bt" + m, help.transform, help, m);
        ui.formGameHelp = Fill(help).gameObject;
        // Each dialog is stored in the LevelInterface field that bears its exact name, found by
        // reflection.
        foreach (var name in new[] { "formNoMovesLeft", "fornNoMovesLeftNoExtraMoves" })
        {
            var dialog = Obj(name, ui.transform);
            // With no extra moves left, only a restart is offered.
            if (name == "formNoMovesLeft") Button("btBuy5Hints", dialog.transform, ui, "Buy5Hints");
            Button("btRestart", dialog.transform, ui, "RestartLevel");
            typeof(LevelInterface).GetField(name).SetValue(ui, dialog);
        }
        // The no-moves label sits inside formNoMovesLeft, so it shows only with that dialog.
        ui.formNoMovesLeftLabel = Make<TextMeshPro>("labelNoMovesLeft", ui.formNoMovesLeft.transform);
        // Fill(ui) makes formHelpVideo, formHelp, formHelpMatchMode and HintArrow, which the lines
        // below need.
        Fill(ui);
        // A click anywhere on each of the three help screens calls CloseHelpVideo.
        Button(ui.formHelpVideo.gameObject, ui.formHelpVideo, "CloseHelpVideo");
        Button(ui.formHelp.gameObject, ui.formHelp, "CloseHelpVideo");
        Button(ui.formHelpMatchMode.gameObject, ui.formHelpMatchMode, "CloseHelpVideo");
        // The board is filled last, after its camera, Foco and task buttons are set.
        Fill(board);
        // The hint arrow also starts hidden; the command reader reports a hint arrow only while it
        // is active.
        foreach (var f in new[] { start.gameObject, completed.gameObject, menu.gameObject, help.gameObject, ui.formNoMovesLeft, ui.fornNoMovesLeftNoExtraMoves,
            ui.formHelpVideo.gameObject, ui.formHelp.gameObject, ui.formHelpMatchMode.gameObject, ui.HintArrow.gameObject }) f.SetActive(false);
    }

    /// <summary>The prefabs that Resources.Load and the pools copy.</summary>
    public static void Prefabs()
    {
        // The prefabs get their own build, which ends with no scene objects, since they are only
        // copied. Prefab records each one under its name.
        Engine.BeginBuild();
        // A level button of the level select; its label child holds the text, which the command
        // reader maps back to this button.
        var art = Prefab("LevelArt", typeof(LevelArt), typeof(tk2dSprite), typeof(BoxCollider));
        Obj("label", art.transform, typeof(TextMeshPro));
        Button(art, art.GetComponent<LevelArt>(), "PlayLevel");
        var goal = Prefab("VillageGoal", typeof(Goal));
        Prefab("Tab", typeof(BoardTab), typeof(tk2dSprite));
        var token = Prefab("Token", typeof(tk2dSprite), typeof(ScaleUpDown), typeof(TokenSelecionadoEffect), typeof(BoxCollider), typeof(Token));
        // The bomb glow child starts hidden.
        Obj("BombGlow", token.transform, typeof(tk2dSprite)).SetActive(false);
        // A token's collider nearly fills its 70-unit tab, so a kunai flying along a row meets each token of that row.
        token.GetComponent<BoxCollider>().size = new Vector3(60, 60, 1);
        Prefab("prefab_score", typeof(ScoreEffect));
        Prefab("prefab_coin", typeof(ParticleSystem), typeof(Gold));
        Prefab("SpecialTokenFound", typeof(tk2dSprite), typeof(SpecialTokenFound));
        Prefab("FallSprite", typeof(tk2dSprite), typeof(FallSprite));
        // Its particles flow until it reaches its power, which stops them.
        Prefab("TokenMatchFillPower", typeof(ParticleSystem), typeof(TokenMatchFillPower)).GetComponent<ParticleSystem>().loop = true;
        Prefab("TokenMatchEffect", typeof(ParticleSystem), typeof(TokenMatchScript));
        // The two kunai prefabs differ only in Direction: the Left prefab gets Esquerda, the Right
        // prefab gets Direita.
        Prefab("Power_Kunai_Left", typeof(tk2dSprite), typeof(BoxCollider), typeof(Power_Kunai)).GetComponent<Power_Kunai>().Direction = Power_Kunai_Direction.Esquerda;
        Prefab("Power_Kunai_Right", typeof(tk2dSprite), typeof(BoxCollider), typeof(Power_Kunai)).GetComponent<Power_Kunai>().Direction = Power_Kunai_Direction.Direita;
        Prefab("Power_Shuriken", typeof(tk2dSprite), typeof(Power_Shuriken));
        Prefab("prefab_dragonfire", typeof(tk2dSprite), typeof(Power_Dragon));
        // Each of these nine effects is a particle system with a TokenMatchScript.
        foreach (var effect in new[] { "bomb_explode", "particle_explodetoken", "prefab_bombcreate", "prefab_boxbreak", "prefab_chainbreak",
            "prefab_icebreak", "prefab_metalbreak", "prefab_rockbreak", "token_explode" })
            Prefab(effect, typeof(ParticleSystem), typeof(TokenMatchScript));
        Engine.EndBuild(new GameObject[0]);
    }
}
