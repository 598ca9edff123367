/*
 * Represents one purchasable building button. It marks itself bought when any of its ObjectsToShow
 * is saved visible, both in Start and when Village's Start calls Loaded. Update swaps the off and
 * on sprites as gold crosses GoldNeeded. A click fills the shared buy dialog and registers this
 * item as Village.Buy.ActiveButton. Village's buy handler then calls Buy, which starts BuyItens.
 * BuyItens spends the gold, grants extra moves, plays an eight-second construction fade, restores
 * the panels and saves.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class VillageBuyItem : MonoBehaviour
{
    public string BuySprite;
    public GameObject Check;
    /// <summary>
    /// Set only by ConfiguraBotaoComprado. VillageGroup reads it to judge group completion, and
    /// Village reads it to unlock powers.
    /// </summary>
    public bool Comprado;
    public int ExtraMoves;
    public int GoldNeeded;
    /// <summary>
    /// BuyItens places the construction animation at the first entry, so a purchasable item needs
    /// at least one object; LINQ First throws on an empty list.
    /// </summary>
    public List<GameObject> ObjectsToShow;
    public string PowerUpToUnlock = string.Empty;
    public GameObject btOff;
    public GameObject btOn;

    private void Start()
    {
        foreach (GameObject objectName in ObjectsToShow)
        {
            if (Main.main.SaveData.VillageSave(objectName.name).Visible)
            {
                this.ConfiguraBotaoComprado();
                break;
            }
        }
    }

    public void Loaded()
    {
        foreach (GameObject objectName in ObjectsToShow)
        {
            if (Main.main.SaveData.VillageSave(objectName.name).Visible)
            {
                this.ConfiguraBotaoComprado();
                break;
            }
        }
    }

    private void Update()
    {
        if (!Comprado)
        {
            // Past level 100, gold is raised to exactly GoldNeeded for an unbought item. For
            // example, Gold 40 with GoldNeeded 100 becomes 100.
            if (Main.main.player.Level > 100 && Main.main.player.Gold < GoldNeeded)
            {
                Main.main.player.Gold += (GoldNeeded - Main.main.player.Gold);
            }

            // Effects fire only on a transition. Off turns to on, with particles and sound, when
            // gold reaches GoldNeeded, and on turns back to off when gold falls below it.
            if (this.btOff.activeSelf)
            {
                if (Main.main.player.Gold >= GoldNeeded)
                {
                    this.btOff.SetActive(false);
                    this.btOn.SetActive(true);

                    // Particle System de Desbloqueio
                    var newParticle = (Instantiate(Village.instance.UnlockParticleSystem) as GameObject).GetComponent<ParticleSystem>();
                    newParticle.transform.GetComponent<Renderer>().sortingLayerName = "Interface";
                    newParticle.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, -20f);
                    newParticle.Play();
                    // The particle object is destroyed after its start lifetime plus 5 seconds.
                    Destroy(newParticle.gameObject, newParticle.startLifetime + 5f);

                    SoundManager.PlaySFX(SoundManager.Load("unlock_power"));
                }
            }
            else if (Main.main.player.Gold < GoldNeeded)
            {
                this.btOff.SetActive(true);
                this.btOn.SetActive(false);
            }
        }
    }

    public void OnMouseEnter()
    {
    }

    private void OnMouseUpAsButton()
    {
        Village.instance.Buy.BuyTitle.text = I2.Loc.LocalizationManager.GetTermTranslation(name + "name");
        Village.instance.Buy.BuyDescription.text = I2.Loc.LocalizationManager.GetTermTranslation(name + "text");
        Village.instance.Buy.BuySprite.SetSprite(this.BuySprite);
        Village.instance.Buy.BuyExtraMovesLabel.text = string.Format(I2.Loc.LocalizationManager.GetTermTranslation("buyextramoves"), this.ExtraMoves);
        Village.instance.Buy.PriceLabel.text = this.GoldNeeded.ToString();
        // When a power is unlocked, the extra-moves label shifts left to make room for the power
        // line. Otherwise the power line is hidden and the label is centred.
        if (this.PowerUpToUnlock != string.Empty)
        {
            Village.instance.Buy.BuyExtraMoves.transform.localPosition = new Vector3(-144f, -49f, 0f);
            Village.instance.Buy.UnlockPower.SetActive(true);
            Village.instance.Buy.UnlockPowerLabel.text = I2.Loc.LocalizationManager.GetTermTranslation(this.PowerUpToUnlock);
        }
        else
        {
            Village.instance.Buy.UnlockPower.SetActive(false);
            Village.instance.Buy.BuyExtraMoves.transform.localPosition = new Vector3(0f, -49f, 0f);
        }
        // The buy button is shown only when Gold >= GoldNeeded, and the insufficient-gold notice
        // is its opposite. This is the only affordability check before BuyItens deducts the gold.
        Village.instance.Buy.BuyButton.gameObject.SetActive((Main.main.player.Gold >= GoldNeeded));
        Village.instance.Buy.InssuficientGold.SetActive(!Village.instance.Buy.BuyButton.gameObject.activeSelf);
        // Remembered here so Village.ButtonBuy_OnReleaseUIItem knows which item to purchase.
        Village.instance.Buy.ActiveButton = this;
        Utils.ShowDialog(Village.instance.Buy.formBuy);
    }

    public void Buy()
    {
        // Stays true until the end of BuyItens, which keeps dialogs, group checks and level start
        // blocked during the animation.
        Village.instance.ComprandoCoisa = true;
        // The three panels slide 150 units off screen. BuyItens slides them back by the same 150,
        // so the two offsets must match.
        LeanTween.moveY(Village.instance.guiBuy, Village.instance.guiBuy.transform.position.y - 150f, 1f).setEase(LeanTweenType.easeInCirc);
        LeanTween.moveY(Village.instance.guiPlay, Village.instance.guiPlay.transform.position.y - 150f, 1f).setEase(LeanTweenType.easeInCirc);
        LeanTween.moveY(Village.instance.ToolBarUp, Village.instance.ToolBarUp.transform.position.y + 150f, 1f).setEase(LeanTweenType.easeInCirc);
        Utils.CloseDialog(Village.instance.Buy.formBuy);
        StartCoroutine(this.BuyItens());
        SoundManager.PlaySFX("sfx-building-icon-buy");
        SoundManager.PlaySFX("sfx-frame-show");
        SoundManager.PlaySFX("sfx-collect-gold-tile");
    }

    public IEnumerator BuyItens()
    {
        // Disabling the UI camera blocks UI input for the whole construction.
        Village.instance.GetComponent<tk2dUICamera>().enabled = false;
        Main.main.player.Gold -= this.GoldNeeded;
        Main.main.player.ExtraMoves += this.ExtraMoves;
        // The item is marked bought before the animation, so Update stops toggling its buttons
        // right away.
        this.ConfiguraBotaoComprado();
        Village.instance.AnimationBuilding.transform.localPosition = new Vector3(this.ObjectsToShow.First().transform.localPosition.x, this.ObjectsToShow.First().transform.localPosition.y, -10);

        Village.instance.AnimationBuilding.SetActive(true);
        Village.instance.AnimationBuilding.GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 0f);
        Village.instance.AnimationBuilding.GetComponentInChildren<ParticleSystem>().Play();
        yield return new WaitForSeconds(.5f);
        SoundManager.PlaySFX(SoundManager.Load("sfx-construction-animation"));

        float time = 0;
        // The overlay's alpha rises by a third per second, reaching 1 after about 3 s, and is then
        // clamped. Each object in ObjectsToShow fades in linearly over 8 s, so at time 4 its alpha
        // is 0.5.
        while (time <= 8)
        {
            if (Village.instance.AnimationBuilding.GetComponent<tk2dSprite>().color.a < 1)
            {
                Village.instance.AnimationBuilding.GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, Village.instance.AnimationBuilding.GetComponent<tk2dSprite>().color.a + (Time.deltaTime / 3));
            }
            if (Village.instance.AnimationBuilding.GetComponent<tk2dSprite>().color.a > 1)
            {
                Village.instance.AnimationBuilding.GetComponent<tk2dSprite>().color = Color.white;
            }

            foreach (GameObject g in this.ObjectsToShow)
            {
                g.gameObject.SetActive(true);
                g.gameObject.GetComponent<tk2dSprite>().color = Color.Lerp(new Color(1, 1, 1, 0), Color.white, (time / 8));
            }

            time += Time.deltaTime;
            yield return null;
        }
        Village.instance.AnimationBuilding.GetComponentInChildren<ParticleSystem>().Stop();
        // After the loop, the overlay fades at 1 per second. The next loop then waits for the
        // particles to die before the overlay is hidden.
        while (Village.instance.AnimationBuilding.GetComponent<tk2dSprite>().color.a > 0)
        {
            Village.instance.AnimationBuilding.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, Village.instance.AnimationBuilding.GetComponent<tk2dSprite>().color.a - Time.deltaTime);
            yield return null;
        }
        while (Village.instance.AnimationBuilding.GetComponentInChildren<ParticleSystem>().IsAlive())
        {
            yield return null;
        }
        Village.instance.AnimationBuilding.SetActive(false);
        Village.instance.GetComponent<tk2dUICamera>().enabled = true;
        LeanTween.moveY(Village.instance.guiBuy, Village.instance.guiBuy.transform.position.y + 150f, 1.5f).setEase(LeanTweenType.easeOutCirc);
        LeanTween.moveY(Village.instance.guiPlay, Village.instance.guiPlay.transform.position.y + 150f, 1.5f).setEase(LeanTweenType.easeOutCirc);
        LeanTween.moveY(Village.instance.ToolBarUp, Village.instance.ToolBarUp.transform.position.y - 150f, 1.5f).setEase(LeanTweenType.easeOutCirc);
        SoundManager.PlaySFX(SoundManager.Load("sfx-frame-show"));
        yield return null;

        // Village.Save records building visibility, then Main.main.Save persists it.
        // ComprandoCoisa is cleared last so the gate reopens only after saving.
        Village.instance.Save();
        Main.main.Save();
        Village.instance.ComprandoCoisa = false;
    }

    /// <summary>
    /// Shows the check, leaves the off sprite visible and disables the collider so a bought item
    /// cannot be clicked again.
    /// </summary>
    private void ConfiguraBotaoComprado()
    {
        Comprado = true;
        Check.SetActive(true);
        this.btOff.SetActive(true);
        this.btOn.SetActive(false);
        GetComponent<Collider>().enabled = false;
        Comprado = true;
    }
}
