// Stand-in for 2D Toolkit (tk2d): sprites, text meshes and cameras. A sprite keeps its sprite
// name, id, color, scale and clip rect; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteCollectionData : Object { }

public class tk2dSpriteDefinition { public string name; }

[RequireComponent(typeof(MeshRenderer))]
public class tk2dBaseSprite : MonoBehaviour
{
    static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
    public tk2dSpriteCollectionData Collection;
    public string spriteName = "";
    public Color color = Color.white;
    public Vector3 scale = Vector3.one;

    /// <summary>One id for each sprite name, the same wherever it is used.</summary>
    public static int SpriteIdOf(string name)
    {
        if (!ids.TryGetValue(name ?? "", out int id)) ids[name ?? ""] = id = ids.Count;
        return id;
    }
    public int spriteId => SpriteIdOf(spriteName);
    public tk2dSpriteDefinition CurrentSprite => new tk2dSpriteDefinition { name = spriteName };
    public void SetSprite(string name) { spriteName = name; }
    public void SetSprite(tk2dSpriteCollectionData collection, string name) { if (collection != null) Collection = collection; spriteName = name; }
    public int SortingOrder
    {
        get => GetComponent<Renderer>().sortingOrder;
        set => GetComponent<Renderer>().sortingOrder = value;
    }
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dClippedSprite : tk2dBaseSprite
{
    public Rect ClipRect = new Rect(0, 0, 1, 1);
}

/// <summary>A sprite shown as a filled share of a circle, from 0 to 1.</summary>
public class tk2dRadialSprite : tk2dBaseSprite
{
    public float Value;
    public void SetValue(float value) { Value = Mathf.Clamp01(value); }
}

[RequireComponent(typeof(MeshRenderer))]
public class tk2dTextMesh : MonoBehaviour
{
    public string text = "";
    public Color color = Color.white;
    public Vector3 scale = Vector3.one;
}

[RequireComponent(typeof(Camera))]
public class tk2dCamera : MonoBehaviour
{
    public float ZoomFactor = 1;
}
