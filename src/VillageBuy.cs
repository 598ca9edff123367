/*
 * Holds Inspector-set references for the village shop panel: four item buttons and the active one,
 * buy controls, title, description, price, sprite, the insufficient-gold notice, and extra-move
 * and power-unlock sections.
 */
using System;
using UnityEngine;

[Serializable]
public class VillageBuy
{
    public VillageBuyItem Bt1;
    public VillageBuyItem Bt2;
    public VillageBuyItem Bt3;
    public VillageBuyItem Bt4;
    public VillageBuyItem ActiveButton;
    public tk2dUIItem ButtonBuy;
    public tk2dUIHoverDisabledItem BuyButton;
    public TMPro.TextMeshPro BuyDescription;
    public GameObject BuyExtraMoves;
    public TMPro.TextMeshPro BuyExtraMovesLabel;
    public tk2dSprite BuySprite;
    public TMPro.TextMeshPro BuyTitle;
    public GameObject InssuficientGold;
    public TMPro.TextMeshPro PriceLabel;
    public UnityEngine.GameObject UnlockPower;
    public TMPro.TextMeshPro UnlockPowerLabel;
    public UnityEngine.GameObject formBuy;
}
