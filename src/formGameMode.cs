/*
 * Lets the player pick challenge or relaxed mode. OnEnable remembers the current mode, each toggle
 * change writes the new mode to the player at once, Ok saves, and Cancel puts back the remembered
 * mode.
 */
using UnityEngine;

public class formGameMode : MonoBehaviour
{
    public tk2dUIToggleButtonGroup GameModeGroup;
    GameMode oldGameMode;

    void Start()
    {        
        
    }

    void Update()
    {
        
    }

    public void OnEnable()
    {
        oldGameMode = Main.main.player.GameMode;
    }

    public void GameModeChange()
    {
        if (Main.main.player != null)
            Main.main.player.GameMode = GameModeGroup.SelectedIndex == 0 ? GameMode.gmChallenge : GameMode.gmRelaxed;
    }

    public void Ok()
    {
        Main.main.Save();
        Utils.CloseDialog(this.gameObject);
    }

    public void Cancel()
    {
        Main.main.player.GameMode = oldGameMode;
        Utils.CloseDialog(this.gameObject);
    }

}
