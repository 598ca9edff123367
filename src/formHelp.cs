/*
 * Shows a localized help text dialog. Closing it also calls SpriteFadeInOut.FadeOutAll, and the
 * toggle stores the player's show-help choice in the save data.
 */
using UnityEngine;

public class formHelp : MonoBehaviour
{
    public TMPro.TextMeshPro labelHelp;
    public SpriteFadeInOut ArrowTaskBar;
    public SpriteFadeInOut ArrowShuffle;
    public SpriteFadeInOut ArrowRotate;
    public SpriteFadeInOut ArrowTimer;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void Show(string _text)
    {
        // The argument is a localization term key, not the displayed text.
        labelHelp.text = I2.Loc.LocalizationManager.GetTermTranslation(_text);
        Utils.ShowDialog(this.gameObject);
    }

    public void CloseHelpVideo()
    {
        Utils.CloseDialog(this.gameObject);
        SpriteFadeInOut.FadeOutAll();
    }

    public void HelpToggle(tk2dUIToggleButton button)
    {
        Main.main.SaveData.ShowHelp = button.IsOn;
    }

}
