// The start program: the host's part of the engine. It creates Main (kept across scenes), builds
// each scene the game loads, runs the frames at the fixed step and reads typed commands that press
// the game's buttons, keys and board cells. The save folder is the first argument, or GAME_SAVE_DIR;
// GAME_SEED, when set, seeds the random source so that a board comes out the same each run.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Match3Board;
using UnityEngine;

static class Program
{
    const string Help = "commands: show | click [<name or parent/name>] | hover <name> | type <text> | slide <slider> <0 to 1> | key <key> | hold <key> <seconds> | tap <col> <row> | drag <col> <row> <col> <row> ... | pinch <in|out> <amount> | swipe <dx> <dy> | wait <seconds> | help | quit";

    static void Main(string[] args)
    {
        var dir = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
        if (!string.IsNullOrEmpty(dir)) Application.persistentDataPath = dir;
        if (int.TryParse(Environment.GetEnvironmentVariable("GAME_SEED"), out var seed)) UnityEngine.Random.InitState(seed);
        Engine.BuildScene = Scenes.Build;
        Scenes.Prefabs();
        Engine.BeginBuild();
        Scenes.Persistent();
        Engine.EndBuild(Engine.SceneObjects.ToList());
        Application.LoadLevel("MainMenu");
        Run(1);
        Console.WriteLine(Help);
        Show();
        string line;
        while (!Engine.Quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            try { Execute(line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries)); }
            catch (Exception ex) when (ex is FormatException || ex is IndexOutOfRangeException || ex is ArgumentException) { Console.WriteLine("? " + Help); }
        }
        if (global::Main.main) global::Main.main.SendMessage("OnApplicationQuit");
        Console.WriteLine("bye");
    }

    static void Execute(string[] cmd)
    {
        if (cmd.Length == 0) return;
        var arg = cmd.Length > 1 ? cmd[1] : "";
        var nums = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (cmd[0].ToLowerInvariant())
        {
            case "show": Show(); return;
            case "help": Console.WriteLine(Help); return;
            case "quit": Engine.Quit = true; return;
            case "wait": Run(Num(nums[0])); return;
            case "click" when arg == "": Input.SetMouse(0, true); Engine.Frame(); Input.SetMouse(0, false); Engine.Frame(); break;
            case "click": Act(arg, Click); break;
            case "hover": Act(arg, g => { g.SendMessage("OnMouseEnter"); g.SendMessage("OnMouseOver"); g.GetComponent<tk2dUIItem>()?.SimulateHover(true); }); break;
            case "type":
                if (Focused() is tk2dUITextInput input) input.Type(arg); else Console.WriteLine("no text field has the focus");
                break;
            case "slide": Act(nums[0], g => { if (g.GetComponent<tk2dUIScrollbar>() is tk2dUIScrollbar bar) bar.Value = Num(nums[1]); else Console.WriteLine(g.name + " is no slider"); }); break;
            case "key" when arg.Equals("backspace", StringComparison.OrdinalIgnoreCase) && Focused() is tk2dUITextInput field: field.Type("\b"); break;
            case "key": Key(arg, 0); break;
            case "hold": Key(nums[0], Num(nums[1])); break;
            case "tap": Cell(Int(nums[0]), Int(nums[1]), t => { Mouse(t, true, "OnMouseDown"); Mouse(t, false, "OnMouseUp"); }); break;
            case "drag":
                var cells = new List<Token>();
                for (int i = 0; i + 1 < nums.Length; i += 2) Cell(Int(nums[i]), Int(nums[i + 1]), cells.Add);
                if (cells.Count == 0) break;
                Mouse(cells[0], true, "OnMouseDown");
                for (int i = 1; i < cells.Count; i++) { cells[i - 1].SendMessage("OnMouseExit"); cells[i].SendMessage("OnMouseEnter"); Run(0.1f); }
                Mouse(cells[0], false, "OnMouseUp");
                break;
            case "pinch": EasyTouch.Pinch(nums[0] == "in" ? -Num(nums[1]) : Num(nums[1])); break;
            case "swipe": EasyTouch.Swipe(new Vector2(Num(nums[0]), Num(nums[1]))); break;
            default: Console.WriteLine("? " + Help); return;
        }
        Run(1);
    }

    static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);
    static int Int(string s) => int.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>Runs frames at the fixed step for that many seconds of game time, or until the game quits.</summary>
    public static void Run(float seconds)
    {
        for (float t = 0; t < seconds && !Engine.Quit; t += Time.fixedDeltaTime) Engine.Frame();
    }

    static tk2dUITextInput Focused() =>
        Engine.SceneObjects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponentsInChildren<tk2dUITextInput>()).FirstOrDefault(t => t.IsFocus);

    static void Key(string name, float seconds)
    {
        if (!Enum.TryParse(name, true, out KeyCode key)) { Console.WriteLine("no key " + name); return; }
        Input.SetKey(key, true);
        Engine.Frame();
        Run(seconds);
        Input.SetKey(key, false);
    }

    static void Mouse(Component target, bool down, string message)
    {
        Input.SetMouse(0, down);
        target.SendMessage(message);
        Engine.Frame();
    }

    /// <summary>A click on an object: its UI item's press and release, and the mouse messages its scripts take.</summary>
    static void Click(GameObject g)
    {
        var item = g.GetComponent<tk2dUIItem>();
        if (!Clickable(g)) { Console.WriteLine(g.name + " is off"); return; }
        if (item != null && tk2dUIManager.Instance != null && !tk2dUIManager.Instance.enabled) { Console.WriteLine("the interface is busy"); return; }
        Input.SetMouse(0, true);
        g.SendMessage("OnMouseDown");
        Engine.Frame();
        Input.SetMouse(0, false);
        item?.SimulateClick();
        if (!g.destroyed) { g.SendMessage("OnMouseUp"); g.SendMessage("OnMouseUpAsButton"); }
    }

    static void Act(string name, Action<GameObject> action)
    {
        var g = Find(name);
        if (g == null) Console.WriteLine("nothing to press named " + name); else action(g);
    }

    static void Cell(int col, int row, Action<Token> action)
    {
        var tab = Board.board && Board.board.Tabs != null ? Board.board.BoardTabinColunaLinha(col, row) : null;
        if (tab == null || !tab.Token) Console.WriteLine($"no token at {col} {row}"); else action(tab.Token);
    }

    /// <summary>The objects a user can see now: those of the top dialog when one is open, else the whole scene.</summary>
    static IEnumerable<GameObject> Visible()
    {
        var top = Utils.ModalDialogs.LastOrDefault(d => d && d.activeInHierarchy);
        var roots = top != null ? new[] { top } : Engine.SceneObjects.Where(g => g.transform.parent == null && g.activeInHierarchy);
        // What a tween has moved past the screen's edge (the village toolbar that H slides away) is not seen.
        return roots.SelectMany(r => r.GetComponentsInChildren<Transform>()).Select(t => t.gameObject)
            .Where(g => Math.Abs(g.transform.position.x) <= Screen.width / 2f && Math.Abs(g.transform.position.y) <= Screen.height / 2f);
    }

    static bool Clickable(GameObject g)
    {
        var colliders = g.GetComponents<Collider>();
        if (colliders.Length > 0 && !colliders.Any(c => c.enabled)) return false;
        return g.GetComponent<tk2dUIItem>() != null || colliders.Length > 0 && !g.GetComponent<Token>();
    }

    /// <summary>A shown object by name, or by parent/name, else a button by the text it shows (a level of the level select); a clickable one first.</summary>
    static GameObject Find(string name)
    {
        var parts = name.Split('/');
        var found = Visible().Where(g => g.name == parts[^1] && (parts.Length == 1 || g.transform.parent != null && g.transform.parent.name == parts[^2])).ToList();
        if (found.Count == 0) found = Visible().Where(g => Text(g) == name).Select(Owner).ToList();
        return found.FirstOrDefault(Clickable) ?? found.FirstOrDefault();
    }

    /// <summary>The object a text stands for: a child named label is its parent's text.</summary>
    static GameObject Owner(GameObject g) => g.name == "label" && g.transform.parent ? g.transform.parent.gameObject : g;

    static string Text(GameObject g) => g.GetComponent<TMPro.TextMeshPro>()?.text ?? g.GetComponent<tk2dTextMesh>()?.text
        ?? (g.GetComponent<tk2dUITextInput>() is tk2dUITextInput field ? "[" + field.Text + "]" : null)
        ?? g.GetComponent<tk2dUIScrollbar>()?.Value.ToString("0.##", CultureInfo.InvariantCulture);

    /// <summary>A plain token by its sprite's first letter (red r, blue b, ...); a bomb *, a box X, a rock R.</summary>
    static char Letter(Token token) => token.Info.TipoToken switch
    {
        TipoToken.Bomb => '*', TipoToken.Box => 'X', TipoToken.Rock => 'R',
        _ => token.GetComponent<tk2dSprite>().spriteName.FirstOrDefault(),
    };

    static void Show()
    {
        Console.WriteLine("scene: " + Application.loadedLevelName + (Utils.ModalDialogs.Count > 0 ? ", dialog: " + Utils.ModalDialogs.Last().name : ""));
        var shown = Visible().Where(g => g.GetComponent<Renderer>() is not Renderer r || r.enabled).ToList();
        foreach (var g in shown)
        {
            var text = Text(g);
            var name = Owner(g).name;
            // A text scaled to nothing is not seen.
            if (!string.IsNullOrEmpty(text) && g.transform.localScale != Vector3.zero) Console.WriteLine($"  {name}: {text.Replace("\n", " | ")}");
        }
        Console.WriteLine("  buttons: " + string.Join(", ", shown.Where(Clickable).Select(g =>
            g.name + (g.GetComponent<tk2dUIToggleButton>() is tk2dUIToggleButton t && t.IsOn ? "[on]" : "")).Distinct()));
        var board = Board.board;
        if (Application.loadedLevelName != "scene1" || !board || board.Tabs == null) return;
        for (int r = 0; r < board.Tabs.GetLength(1); r++)
        {
            var line = $"  {r,2} ";
            for (int c = 0; c < board.Tabs.GetLength(0); c++)
            {
                var tab = board.Tabs[c, r];
                line += tab == null || !tab.Visible ? " #" : !tab.Token ? " ." : " " + Letter(tab.Token);
            }
            Console.WriteLine(line);
        }
        Console.WriteLine("     " + string.Concat(Enumerable.Range(0, board.Tabs.GetLength(0)).Select(c => " " + c % 10)));
        var cells = board.Tabs.Cast<BoardTab>().Where(t => t && t.Visible).SelectMany(t => new[] { t.Token ? t.Token.PresoPattern : "", t.Wood ? "wood" : "",
            t.MetalTile > 0 ? "metal" + t.MetalTile : "", t.GoldTile > 0 ? "gold" : "" }.Where(k => k != "").Select(k => $"{k} {t.Coluna} {t.Linha}")).ToList();
        if (cells.Count > 0) Console.WriteLine("  cells: " + string.Join(", ", cells));
        var camera = board.BoardCamera.GetComponent<tk2dCamera>();
        Console.WriteLine(FormattableString.Invariant($"  camera: zoom {camera.ZoomFactor:0.##} at {camera.transform.position.x:0} {camera.transform.position.y:0}"));
        // A hint is an arrow from a token in swap mode, and the tokens of a group shaking in chain and pop modes.
        var arrow = LevelInterface.instance ? LevelInterface.instance.HintArrow : null;
        if (arrow && arrow.gameObject.activeInHierarchy)
        {
            // The arrow bobs 50 units along its heading from the token, so the token is the nearest to the middle of the bob, 25 units back.
            var angle = arrow.transform.localEulerAngles.z * Mathf.PI / 180;
            var back = arrow.transform.position - 25 * new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0);
            var from = Token.TokenList.Where(t => t && t.Anexasdoem).OrderBy(t => Vector3.Distance(t.transform.position, back)).FirstOrDefault();
            if (from) Console.WriteLine($"  hint: {arrow.Direction} from {from.Anexasdoem.Coluna} {from.Anexasdoem.Linha}");
        }
        var shaking = Token.TokenList.Where(t => t && t.Anexasdoem && LeanTween.isTweening(t.gameObject)).Select(t => $"{t.Anexasdoem.Coluna} {t.Anexasdoem.Linha}").ToList();
        if (shaking.Count > 0) Console.WriteLine("  hint: " + string.Join(", ", shaking));
    }
}
