/*
 * Drives one weapon power-up slot on the board screen. Each frame it reads the player's charge and
 * threshold for its PowerType, fills the clipped bar to the charge fraction and shows how many
 * tokens remain. When the charge reaches the threshold it marks itself ReadForUse, calls Activate
 * on its UsePowerUp button and swings its panel away. Once UsePowerUp spends the charge back below
 * the threshold, ReadForUse clears and the panel swings back in. The static slot fields let
 * getDestino map a matched token name to the slot that SomaToken charges, so SetTokens must assign
 * token names first.
 */
using System;
using UnityEngine;
using tk2dUI2DDemo;

public class PowerUp : MonoBehaviour
{
    /// <summary>
    /// Reassigned to the matching slot on every Update of that slot, so each stays null until its
    /// slot has run one frame.
    /// </summary>
    public static PowerUp KatanaSprite;
    public static PowerUp DragonSprite;
    public static PowerUp KunaiSprite;
    public static PowerUp ShurikenSprite;

    public GameObject Base;
    public GameObject Chain;
    public tk2dSprite GlowFill;
    /// <summary>
    /// Current glow overlay alpha, kept in 0..1 by Update.
    /// </summary>
    public float GlowFillAlpha = 0f;
    /// <summary>
    /// Glow pulse state read by Update: 0 idle, 1 rising, 2 falling.
    /// </summary>
    public float GlowFillDir = 0f;
    public GameObject Hint;
    public tk2dClippedSprite PowerBar;
    public tk2dClippedSprite PowerBarGlow;
    public PowerType PowerType;
    /// <summary>
    /// Set only in Update when the charge reaches the threshold; it disables the collider and stops
    /// Show while the button is waiting to be used.
    /// </summary>
    public bool ReadForUse;

    public TMPro.TextMeshPro ToFill;
    public tk2dSprite Token;
    public bool Unlocked;
    public UsePowerUp UsePowerUp;
    public bool Visible;

    // Use this for initialization
    void Start()
    {
        // The hint starts edge-on at -90 degrees so it cannot be seen until OnMouseDown turns it
        // to 0, and Base starts at 120 degrees, the pose Hide leaves it in.
        Hint.transform.eulerAngles = new Vector3(0, -90, 0);
        Base.transform.localEulerAngles = new Vector3(0, 0, 120);
        // Runs once here so the Chain overlay is right before the first frame draws.
        CheckUnlocked();
    }

    void CheckUnlocked()
    {
        switch (PowerType)
        {
                case PowerType.Katana:
                    Unlocked = Main.main.player.Powers.KatanaUnlocked;
                    break;
                
                case PowerType.Dragon:
                    Unlocked = Main.main.player.Powers.DragonUnlocked;
                    break;

                case PowerType.Kunai:
                    Unlocked = Main.main.player.Powers.KunaiUnlocked;
                    break;

                case PowerType.Shuriken:
                    Unlocked = Main.main.player.Powers.ShurikenUnlocked;
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
        }
        // The chain overlay stays visible exactly while the weapon is locked.
        Chain.SetActive( !Unlocked );
    }

    public void Show()
    {
        // The swing-in waits 1 s, then takes 0.5 s with an overshoot ease.
        LeanTween.rotateZ(Base, 0, 0.5f).setEase(LeanTweenType.easeOutBack).setDelay(1f);
        SoundManager.PlaySFX("sfx-slip", false, 1f);
        Visible = true;
    }


    public void Hide()
    {
        LeanTween.rotateZ(Base, 120, 0.5f).setEase(LeanTweenType.easeInBack).setDelay(1f);
        SoundManager.PlaySFX("sfx-slip", false, 1f);
        Visible = false;
    }

    public void OnMouseDown()
    {
        // Turns the hint card to face the camera, and a second tween started now with a 2.5 s
        // delay turns it edge-on again.
        LeanTween.rotateY(Hint, 0, 0.5f).setEase(LeanTweenType.easeOutBack);
        LeanTween.rotateY(Hint, -90, 0.5f).setEase(LeanTweenType.easeInOutExpo).setDelay(2.5f);
        SoundManager.PlaySFX("sfx-slip", false, 0f);
        SoundManager.PlaySFX("sfx-slip", false, 2.5f);
    }

    // Update is called once per frame
    void Update ()
    {
        
        // Checked every frame so a weapon unlocked during play gains its collider and panel
        // without reloading.
        CheckUnlocked();

		// OnMouseDown only fires while a collider is enabled, so the hint works only on unlocked
		// slots that are not ready.
		GetComponent<Collider>().enabled = Unlocked && !ReadForUse;


        // Visible guards against calling Show every frame; Hide clears it, so after a spent charge
        // the panel returns on the next frame while the board is playing.
        if (Unlocked && !Visible && !ReadForUse && Match3Board.Board.board.Status == Match3Board.BoardStatus.bsPlaying)
        {
            Show();
        }

        // At 2.5 per second the glow rises from 0 to 1 in 0.4 s, then falls for another 0.4 s;
        // with a 0.1 s frame the alpha moves 0.25 per frame.
        if (GlowFillDir == 1f)
        {
            GlowFillAlpha += Time.deltaTime*2.5f;
            if (GlowFillAlpha > 1f)
            {
                GlowFillDir = 2f;
                GlowFillAlpha = 1f;
            }
        } else if (GlowFillDir == 2f)
        {
            GlowFillAlpha -= Time.deltaTime * 2.5f;
            if (GlowFillAlpha < 0f)
            {
                GlowFillDir = 0;
                GlowFillAlpha = 0f;
            }
        }

        GlowFill.color = new Color(1, 1, 1, GlowFillAlpha);
    
        switch (PowerType)
        {
            // The four cases do the same work, each on its own weapon's token, charge and
            // threshold fields.
            case PowerType.Katana:
                KatanaSprite = this;
                Token.SetSprite(Main.main.player.Powers.KatanaToken);
                // The bar height is the charge fraction, clamped to 0..1; for example 3 of 12
                // tokens clips the bar to a quarter.
                PowerBar.ClipRect = new Rect(0, 0, 1, Mathf.Clamp((float)Main.main.player.Powers.KatanaPower/ (float)Main.main.player.Powers.KatanaToUnlock, 0, 1));
                // Shows the tokens still needed, for example 12 - 3 = 9.
                ToFill.text = ((Main.main.player.Powers.KatanaToUnlock - Main.main.player.Powers.KatanaPower)).ToString();

                // The Activate and Hide calls are edge-triggered: they run only on the frame
                // ReadForUse flips to true, never again while the charge stays full.
                if (Main.main.player.Powers.KatanaPower >= Main.main.player.Powers.KatanaToUnlock)
                {
                    if (!ReadForUse)
                    {
                        ReadForUse = true;
                        UsePowerUp.Activate();
                        Hide();
                    }
                }
                else
                {
                    // Reached once UsePowerUp resets the charge to 0, which re-arms the edge above
                    // and lets the panel show again.
                    ReadForUse = false;
                }                
                break;

            case PowerType.Dragon:
                DragonSprite = this;
                Token.SetSprite(Main.main.player.Powers.DragonToken);
                PowerBar.ClipRect = new Rect(0, 0, 1, Mathf.Clamp((float) Main.main.player.Powers.DragonPower / (float) Main.main.player.Powers.DragonToUnlock, 0, 1));
                ToFill.text = ((Main.main.player.Powers.DragonToUnlock - Main.main.player.Powers.DragonPower)).ToString();
                
                if (Main.main.player.Powers.DragonPower >= Main.main.player.Powers.DragonToUnlock)
                {
                    if (!ReadForUse)
                    {
                        ReadForUse = true;
                        UsePowerUp.Activate();
                        Hide();
                    }
                }
                else
                {
                    ReadForUse = false;
                }
                break;

            case PowerType.Kunai:
                KunaiSprite = this;
                Token.SetSprite(Main.main.player.Powers.KunaiToken);
                PowerBar.ClipRect = new Rect(0, 0, 1, Mathf.Clamp((float)Main.main.player.Powers.KunaiPower/ (float)Main.main.player.Powers.KunaiToUnlock, 0, 1));
                ToFill.text = (Main.main.player.Powers.KunaiToUnlock - Main.main.player.Powers.KunaiPower).ToString();

                if (Main.main.player.Powers.KunaiPower >= Main.main.player.Powers.KunaiToUnlock)
                {
                    if (!ReadForUse)
                    {
                        ReadForUse = true;
                        UsePowerUp.Activate();
                        Hide();
                    }
                }
                else
                {
                    ReadForUse = false;
                }
                break;
                
            case PowerType.Shuriken:
                ShurikenSprite = this;
                Token.SetSprite(Main.main.player.Powers.ShurikenToken);
                PowerBar.ClipRect = new Rect(0, 0, 1, Mathf.Clamp((float) Main.main.player.Powers.ShurikenPower / (float) Main.main.player.Powers.ShurikenToUnlock, 0, 1));
                ToFill.text = (Main.main.player.Powers.ShurikenToUnlock - Main.main.player.Powers.ShurikenPower).ToString();

                if (Main.main.player.Powers.ShurikenPower >= Main.main.player.Powers.ShurikenToUnlock)
                {
                    if (!ReadForUse)
                    {
                        ReadForUse = true;
                        UsePowerUp.Activate();
                        Hide();
                    }
                }
                else
                {
                    ReadForUse = false;
                }
                break;
            
            default:
                throw new ArgumentOutOfRangeException();
        }

        // The glow layer is cut to the same height as the bar it outlines.
        PowerBarGlow.ClipRect = PowerBar.ClipRect;

    }

    /// <summary>
    /// Assigns the board's first four available tokens in a fixed order that differs from the case
    /// order above: Katana 0, Kunai 1, Shuriken 2, Dragon 3, so AvailableTokens needs at least four
    /// entries.
    /// </summary>
    public static void SetTokens()
    {
        Main.main.player.Powers.KatanaToken = Match3Board.Board.board.AvailableTokens[0];
        Main.main.player.Powers.KunaiToken = Match3Board.Board.board.AvailableTokens[1];
        Main.main.player.Powers.ShurikenToken = Match3Board.Board.board.AvailableTokens[2];
        Main.main.player.Powers.DragonToken = Match3Board.Board.board.AvailableTokens[3];
    }

    /// <summary>
    /// Returns the slot charged by a token name, testing Katana, Dragon, Kunai, then Shuriken, so
    /// if two weapons share a name the first wins; returns null when no weapon uses the name.
    /// </summary>
    public static PowerUp getDestino(string token)
    {
        if (Main.main.player.Powers.KatanaToken == token)
        {
            return KatanaSprite;
        }
        else if (Main.main.player.Powers.DragonToken == token)
        {
            return DragonSprite;
        }
        else if (Main.main.player.Powers.KunaiToken == token)
        {
            return KunaiSprite;
        }
        else if (Main.main.player.Powers.ShurikenToken == token)
        {
            return ShurikenSprite;
        }
        return null;
    }

    /// <summary>
    /// Adds one token of charge; Update then detects whether the threshold is reached.
    /// </summary>
    public void SomaToken()
    {
        switch (PowerType)
        {
            case PowerType.Katana:
                Main.main.player.Powers.KatanaPower++;
                break;
            
            case PowerType.Dragon:
                Main.main.player.Powers.DragonPower++;
                break;

            case PowerType.Kunai:
                Main.main.player.Powers.KunaiPower++;
                break;

            case PowerType.Shuriken:
                Main.main.player.Powers.ShurikenPower++;
                break;
            
            default:
                throw new ArgumentOutOfRangeException();
        }
        // Restarts the glow pulse rising from its current alpha, so quick repeated tokens keep it
        // lit.
        GlowFillDir = 1;
    }
}
