// The start program's helpers for building objects as the Unity editor would: an object with the
// game's components, each null public field that the code reads filled with a child of its type
// (named after the field), and buttons pointed at the methods the editor would name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Match3Board;
using UnityEngine;

static class Build
{
    /// <summary>Components that a component finds on its own object.</summary>
    static readonly Dictionary<Type, Type[]> companions = new Dictionary<Type, Type[]>
    {
        { typeof(tk2dUIHoverDisabledItem), new[] { typeof(tk2dUIItem) } },
        { typeof(tk2dUIHoverItem), new[] { typeof(tk2dUIItem) } },
        { typeof(tk2dUIToggleButton), new[] { typeof(tk2dUIItem) } },
        { typeof(tk2dUIToggleControl), new[] { typeof(tk2dUIItem) } },
        { typeof(tk2dUIProgressBar), new[] { typeof(tk2dClippedSprite) } },
        { typeof(SpriteFadeInOut), new[] { typeof(tk2dSprite) } },
        { typeof(ScaleUpDown), new[] { typeof(tk2dSprite) } },
        { typeof(TMPro.TextMeshPro), new[] { typeof(MeshRenderer) } },
        { typeof(PlayerLabel), new[] { typeof(TMPro.TextMeshPro) } },
        { typeof(formGeisha), new[] { typeof(tk2dSprite) } },
        { typeof(formSamurai), new[] { typeof(tk2dSprite) } },
        { typeof(VillageBuilding), new[] { typeof(tk2dSprite), typeof(BoxCollider) } },
        { typeof(ParticleSystem), new[] { typeof(MeshRenderer) } },
    };
    /// <summary>Fields the game sets itself at run time, or that the scenes set by hand.</summary>
    static readonly HashSet<Type> leftAlone = new HashSet<Type>
    {
        typeof(Token), typeof(BoardTab), typeof(Task), typeof(Board), typeof(PowerUp), typeof(UsePowerUp), typeof(IntroImage),
        typeof(VillageBuyItem), typeof(VillageGroup), typeof(Transform), typeof(PlayerGoals), typeof(SaveData),
    };

    public static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent, false);
        g.SetActive(active);
        return g;
    }

    /// <summary>A child with the given components, each filled.</summary>
    public static GameObject Obj(string name, Transform parent, params Type[] types)
    {
        var g = Obj(name, parent);
        foreach (var t in types) Add(g, t);
        return g;
    }

    public static T Make<T>(string name, Transform parent = null) where T : Component => (T)Add(Obj(name, parent), typeof(T));

    /// <summary>A component with its companions; filled unless the caller sets fields first and fills after.</summary>
    public static Component Add(GameObject g, Type type, bool fill = true)
    {
        if (companions.TryGetValue(type, out var with))
            foreach (var t in with) if (g.GetComponent(t) == null) Add(g, t);
        var c = g.GetComponent(type) ?? g.AddComponent(type);
        if (c is tk2dUIProgressBar bar && bar.clippedSpriteBar == null) bar.clippedSpriteBar = g.GetComponent<tk2dClippedSprite>();
        if (fill) Fill(c, c.transform, 0);
        return c;
    }

    public static T Raw<T>(string name, Transform parent = null) where T : Component => (T)Add(Obj(name, parent), typeof(T), false);
    public static T Fill<T>(T c) where T : Component { Fill(c, c.transform, 0); return c; }

    static bool IsGameType(Type t) => t.Assembly == typeof(Main).Assembly && t.Namespace != "UnityEngine" && !t.Name.StartsWith("tk2dUI") && t.Namespace != "TMPro";

    /// <summary>Gives each null public field of a component (or of a plain class it holds) a child of its type.</summary>
    public static void Fill(object target, Transform owner, int depth)
    {
        if (depth > 4 || !IsGameType(target.GetType())) return;
        foreach (var f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            var t = f.FieldType;
            if (leftAlone.Contains(t) || f.Name == "ActiveButton") continue;
            var value = f.GetValue(target);
            // The editor saves a public string it never set as empty.
            if (t == typeof(string)) { if (value == null) f.SetValue(target, ""); }
            else if (t == typeof(GameObject))
            {
                if (value == null) f.SetValue(target, Obj(f.Name, owner, !IsDialog(f.Name)));
            }
            else if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
            {
                if (value != null) continue;
                var child = Obj(f.Name, owner);
                f.SetValue(target, Add(child, t));
                if (IsDialog(f.Name)) child.SetActive(false);
            }
            else if (t.IsClass && t.IsSerializable && IsGameType(t) && !typeof(Delegate).IsAssignableFrom(t))
            {
                if (value == null) f.SetValue(target, value = Activator.CreateInstance(t));
                // The parts of a dialog's class sit in that dialog, as the editor places them.
                var dialog = t.GetFields().FirstOrDefault(d => d.FieldType == typeof(GameObject) && IsDialog(d.Name));
                if (dialog != null && dialog.GetValue(value) == null) dialog.SetValue(value, Obj(dialog.Name, owner, false));
                Fill(value, dialog != null ? ((GameObject)dialog.GetValue(value)).transform : owner, depth + 1);
            }
        }
    }

    static bool IsDialog(string name) => name.StartsWith("form") || name.StartsWith("forn") || name.StartsWith("dialog") || name == "guiSelectLevel" || name == "Ending";

    /// <summary>A button that sends its click to a method of the target, as the editor sets it.</summary>
    public static tk2dUIItem Button(GameObject g, MonoBehaviour target, string method)
    {
        var item = g.GetComponent<tk2dUIItem>() ?? g.AddComponent<tk2dUIItem>();
        item.sendMessageTarget = target.gameObject;
        item.SendMessageOnClickMethodName = method;
        return item;
    }

    public static tk2dUIItem Button(string name, Transform parent, MonoBehaviour target, string method) => Button(Obj(name, parent), target, method);

    /// <summary>A radio group of toggle buttons, each a child of the group named as given.</summary>
    public static tk2dUIToggleButtonGroup Group(tk2dUIToggleButtonGroup group, MonoBehaviour target, string method, params string[] names)
    {
        group.ToggleBtns = names.Select(n => (tk2dUIToggleButton)Add(Obj(n, group.transform), typeof(tk2dUIToggleButton))).ToArray();
        if (target != null) { group.sendMessageTarget = target.gameObject; group.SendMessageOnChangeMethodName = method; }
        return group;
    }

    /// <summary>An object built outside the scene that Resources.Load and the pools copy.</summary>
    public static GameObject Prefab(string name, params Type[] types)
    {
        var g = Obj(name, null, types);
        Engine.MakePrefab(g);
        Resources.Prefabs[name] = g;
        return g;
    }
}
