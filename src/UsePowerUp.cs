/*
 * Handles the clickable weapon button under a PowerUp slot. Activate shows it after 1 s; a press
 * toggles the static PoderSelecionado, one selection shared by all buttons, and clears the board's
 * token selection, with Shuriken firing at once. UseSelectedPower starts the coroutine for its
 * type. Each coroutine zeroes that weapon's charge and spawns pooled "BoardItems" effects or moves
 * the button. After a wait, each coroutine hides the button, shows SpriteOff and re-enables
 * ScaleUpDown. Katana, Kunai and Dragon read Board.TokenEmFoco before their first yield, so it
 * must be set before UseSelectedPower, which clears it right after starting them.
 */
using System.Collections;
using PathologicalGames;
using UnityEngine;
using tk2dUI2DDemo;

public class UsePowerUp : MonoBehaviour
{
    public GameObject Colisao;
    public GameObject Glow;
    private Vector3 OriginalPosition;
    /// <summary>
    /// Update lights Glow only on the button stored here, so selecting one button visibly deselects
    /// the others.
    /// </summary>
    public static UsePowerUp PoderSelecionado = null;
    public PowerUp PowerUp;
    public ScaleUpDown ScaleUpDown;
    public GameObject SpriteOff;
    public tk2dUIItem buttonPower;
    public tk2dSprite sprite;

    // Use this for initialization
    private void Awake()
    {
        // Awake needs a child named "Colisao", a ScaleUpDown and a tk2dUIItem on this object, and
        // a PowerUp on the parent.
        Colisao = gameObject.transform.Find("Colisao").gameObject;
        ScaleUpDown = gameObject.GetComponent<ScaleUpDown>();
        buttonPower = gameObject.GetComponent<tk2dUIItem>();
        buttonPower.OnDownUIItem += SelecionaPoder;
        // Saved before any tween moves the button; every use returns it here.
        OriginalPosition = gameObject.transform.localPosition;
        PowerUp = transform.parent.GetComponent<PowerUp>();
    }

    private void SelecionaPoder(tk2dUIItem obj)
    {
        // Pressing the already selected button deselects it.
        if (PoderSelecionado == this)
        {
            PoderSelecionado = null;
        }
        else
        {
            Match3Board.Board.board.TokenEmFoco = null;
            Match3Board.Board.board.TokenSelecionado = null;
            PoderSelecionado = this;
            // Shuriken needs no target token, so it fires on press; the button jumps to its
            // parent's origin, and UsaShuriken puts it back in its slot.
            if (PowerUp.PowerType == PowerType.Shuriken)
            {
                gameObject.transform.localPosition = Vector3.zero;
                UseSelectedPower();
            }
        }
    }

    private void SelecionaDeselecionaPoder(tk2dUIItem obj)
    {
        if (!PoderSelecionado)
        {
            return;
        }
        bool show = false;
        PowerType _powerType = PoderSelecionado.PowerUp.PowerType;
        if (Match3Board.Token.TokenFocoPoder != null)
        {
            Match3Board.Board.board.TokenEmFoco = Match3Board.Token.TokenFocoPoder;
            PoderSelecionado.UseSelectedPower();
            show = true;
        }
        if (!show || _powerType != PowerType.Katana)
        {
            gameObject.transform.localPosition = OriginalPosition;
        }
        PoderSelecionado = null;
    }

    public IEnumerator UsaShuriken()
    {
        SoundManager.PlaySFX(SoundManager.Load("sfx-powerup-axe"));
        Main.main.player.Powers.ShurikenPower = 0;
        GetComponent<Renderer>().enabled = false;
        transform.localPosition = OriginalPosition;
        // Blocks five tokens picked by RandomToken and sends one pooled shuriken from the button
        // to each.
        for (var i = 1; i <= 5; i++)
        {
            Match3Board.Token _token = Match3Board.Token.RandomToken();
            _token.Blocked = true;
            Transform Shuriken = PoolManager.Pools["BoardItems"].Spawn("Power_Shuriken");
            Shuriken.GetComponent<Power_Shuriken>().SetToken(transform.position, _token);
        }
        yield return new WaitForSeconds(0.7f);
        GetComponent<Renderer>().enabled = true;
        SpriteOff.SetActive(true);
        gameObject.SetActive(false);
        PoderSelecionado = null;
        ScaleUpDown.Active = true;
    }

    public IEnumerator UsaDragon()
    {
        SoundManager.PlaySFX(SoundManager.Load("sfx-bonus-powerup-used"));
        Main.main.player.Powers.DragonPower = 0;
        SpriteOff.SetActive(true);
        gameObject.SetActive(false);
        // Collects the focus token's whole row and column; the Contains check keeps the crossing
        // token, which lies in both lines, from being listed twice, so an 8 by 8 board yields at
        // most 15 tokens.
        var TokenWillDie = new System.Collections.Generic.List<Match3Board.Token>();
        for (var col = 0; col <= Match3Board.Board.board.Info.TotalColunas - 1; col++)
        {
            // Tabs is indexed column first, so this loop walks the focus token's row.
            Match3Board.Token token = Match3Board.Board.board.Tabs[col, Match3Board.Board.board.TokenEmFoco.Anexasdoem.Linha].Token;
            if (token != null && !TokenWillDie.Contains(token))
            {
                TokenWillDie.Add(token);
            }
        }

        for (var row = 0; row <= Match3Board.Board.board.Info.TotalLinhas - 1; row++)
        {
            Match3Board.Token token = Match3Board.Board.board.Tabs[Match3Board.Board.board.TokenEmFoco.Anexasdoem.Coluna, row].Token;
            if (token != null && !TokenWillDie.Contains(token))
            {
                TokenWillDie.Add(token);
            }
        }

        foreach (Match3Board.Token _token in TokenWillDie)
        {
            _token.Blocked = true;
            // One pooled fire effect per token, each starting at the button's position.
            Transform DragonFire = PoolManager.Pools["BoardItems"].Spawn("prefab_dragonfire", transform.position, Quaternion.identity);
            DragonFire.GetComponent<Power_Dragon>().SetToken(transform.position, _token.Anexasdoem, true);
        }
        
        yield return new WaitForSeconds(1f);
        transform.localPosition = OriginalPosition;
        PoderSelecionado = null;
        ScaleUpDown.Active = true;
    }

    public IEnumerator UsaKunai()
    {
        Main.main.player.Powers.KunaiPower = 0;
        SoundManager.PlaySFX(SoundManager.Load("sfx-powerup-bow-and_arrow"));
        Main.main.player.Powers.KunaiPower = 0;
        GetComponent<Renderer>().enabled = false;
        PoolManager.Pools["BoardItems"].Spawn("Power_Kunai_Left", Match3Board.Board.board.TokenEmFoco.transform.position, Quaternion.identity);
        PoolManager.Pools["BoardItems"].Spawn("Power_Kunai_Right", Match3Board.Board.board.TokenEmFoco.transform.position, Quaternion.identity);
        transform.localPosition = OriginalPosition;
        yield return new WaitForSeconds(0.7f);
        GetComponent<Renderer>().enabled = true;
        SpriteOff.SetActive(true);
        gameObject.SetActive(false);
        PoderSelecionado = null;
        ScaleUpDown.Active = true;
    }

    public IEnumerator UsaKatana()
    {
        Main.main.player.Powers.KatanaPower = 0;
        // The target is captured before the first yield because UseSelectedPower clears
        // TokenEmFoco as soon as this coroutine pauses.
        Match3Board.Token _token = Match3Board.Board.board.TokenEmFoco;
        _token.Blocked = true;
        Main.main.player.Powers.KatanaPower = 0;
        // The button slides to 30 units right of the token over 1 s, tilts 30 degrees at 1.2 s and
        // back at 1.55 s; the token is killed after 1.9 s.
        LeanTween.move(gameObject, new Vector3(_token.transform.position.x + 30, _token.transform.position.y, _token.transform.position.z), 1f).setEase(LeanTweenType.easeOutSine);
        LeanTween.rotateZ(gameObject, 30, 0.3f).setDelay(1.2f);
        LeanTween.rotateZ(gameObject, 0, 0.3f).setDelay(1.55f);
        SoundManager.PlaySFX("sfx-powerup-axe", false, 1.2f);
        yield return new WaitForSeconds(1.9f);
        _token.Blocked = false;
        _token.Mata(false);
        GetComponent<Renderer>().enabled = false;
        yield return new WaitForSeconds(0.5f);
        GetComponent<Renderer>().enabled = true;
        SpriteOff.SetActive(true);
        gameObject.SetActive(false);
        transform.localPosition = OriginalPosition;
        PoderSelecionado = null;
        ScaleUpDown.Active = true;
    }

    // Update is called once per frame
    private void Update()
    {
        // Refreshed every frame from the shared selection.
        Glow.SetActive(PoderSelecionado == this);
    }

    public void Activate()
    {
        // Invoked by method name, so DelayActivate must keep that exact name.
        Invoke("DelayActivate", 1);
    }

    public void DelayActivate()
    {
        sprite = gameObject.GetComponent<tk2dSprite>();
        sprite.scale = new Vector3(0.8f, 0.8f, 0.8f);
        SpriteOff.SetActive(false);
        gameObject.SetActive(true);

        SoundManager.PlaySFX(SoundManager.Load("sfx-powerup-ready"));
    }

    /// <summary>
    /// Only the branch matching PowerType runs. The cleanup below runs as soon as the coroutine
    /// reaches its first yield, not when the coroutine ends.
    /// </summary>
    public void UseSelectedPower()
    {
        if (PowerUp.PowerType == PowerType.Katana)
        {
            StartCoroutine(UsaKatana());
        }
        if (PowerUp.PowerType == PowerType.Kunai)
        {
            StartCoroutine(UsaKunai());
        }

        if (PowerUp.PowerType == PowerType.Dragon)
        {
            StartCoroutine(UsaDragon());
        }
        if (PowerUp.PowerType == PowerType.Shuriken)
        {
            StartCoroutine(UsaShuriken());
        }
        Glow.SetActive(false);
        PoderSelecionado = null;
        ScaleUpDown.Active = true;
        Match3Board.Board.board.TokenEmFoco = null;
        Match3Board.Board.board.TokenSelecionado = null;
    }
}
