/*
 * Holds Inspector-set references for the village hint panel's root, title, text and sprite.
 */
using System;

[Serializable]
public class VillageHint
{
    public UnityEngine.GameObject formHint;
    public TMPro.TextMeshPro hintDescription;
    public tk2dSprite hintSprite;
    public TMPro.TextMeshPro hintTitle;
}
