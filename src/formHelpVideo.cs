/*
 * Shows a help dialog with a sprite chosen by name, scaled evenly, and a localized caption. The
 * toggle stores the player's show-help choice in the save data.
 */
using UnityEngine;

public class formHelpVideo : MonoBehaviour
{
    public TMPro.TextMeshPro labelHelp;
    public tk2dSprite HelpImage;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void Show(string _video, string _text, float _scale=1.0f)
    {
        // _video is a sprite name, and _scale is applied to all three axes alike.
        HelpImage.SetSprite(_video);
        HelpImage.scale = new Vector3(_scale, _scale, _scale);        
        labelHelp.text = I2.Loc.LocalizationManager.GetTermTranslation(_text);
        Utils.ShowDialog(this.gameObject);
    }

    public void CloseHelpVideo()
    {
        Utils.CloseDialog(this.gameObject);
    }

    public void HelpToggle(tk2dUIToggleButton button)
    {
        Main.main.SaveData.ShowHelp = button.IsOn;
    }

}
