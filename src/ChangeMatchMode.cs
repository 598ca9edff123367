/*
 * Lets the player choose the match mode with a 2D Toolkit toggle group. Start restores the saved
 * mode into the group and the board and sets the label. Each later change plays a click, relabels,
 * highlights only the selected button and writes the mode to the board. When the mode is not
 * mmToChoose while the help form is open, that form shrinks away and the start form and button
 * return.
 */
using UnityEngine;
using TMPro;

using System;

public class ChangeMatchMode:MonoBehaviour
{
    private tk2dUIToggleButtonGroup _group;
    public TextMeshPro _labelMatchMode;

    private void Start()
    {
        _group = gameObject.GetComponent<tk2dUIToggleButtonGroup>();
        _group.OnChange += new System.Action<tk2dUIToggleButtonGroup>(_group_OnChange);
        // Casts map button indices straight to MatchMode values, so the enum order must match the
        // buttons and the labels: 0 swap, 1 chain, 2 pop.
        _group.SelectedIndex = (int)Main.main.SaveData.player.MatchMode;
        Match3Board.Board.board.MatchMode = Main.main.SaveData.player.MatchMode;
        UpdateText(_group);
    }

    private void _group_OnChange(tk2dUIToggleButtonGroup obj)
    {
        SoundManager.PlaySFX(SoundManager.Load("sfx-click"));
        UpdateText(obj);
        if (Main.main.player.MatchMode != Match3Board.MatchMode.mmToChoose && LevelInterface.instance.formHelpMatchMode.gameObject.activeSelf)
        {
            LeanTween.scale(LevelInterface.instance.formHelpMatchMode.gameObject, Vector3.zero, 0.5f).setEase(LeanTweenType.easeInBack);
            LeanTween.moveLocalX(LevelInterface.instance.formLevelStart.gameObject, 0, 0.5f).setDelay(1).setEase(LeanTweenType.easeInBack);
            LeanTween.scale(LevelInterface.instance.btStartLevel.gameObject, Vector3.one, 0.5f).setEase(LeanTweenType.easeInOutBounce);
        }
    }

    private void UpdateText(tk2dUIToggleButtonGroup obj)
    {
        // An index outside 0 to 2 leaves the label text unchanged.
        if (obj.SelectedIndex == 0)
        {
            _labelMatchMode.text = I2.Loc.LocalizationManager.GetTermTranslation("swapmode", false);
        }
        if (obj.SelectedIndex == 1)
        {
            _labelMatchMode.text = I2.Loc.LocalizationManager.GetTermTranslation("chainmode", false);
        }
        if (obj.SelectedIndex == 2)
        {
            _labelMatchMode.text = I2.Loc.LocalizationManager.GetTermTranslation("popmode", false);
        }
        foreach (tk2dUIToggleButton item in obj.ToggleBtns)
        {
            item.gameObject.GetComponent<ScaleUpDown>().Active = false;
        }
        if (obj.SelectedToggleButton)
        {
            obj.SelectedToggleButton.gameObject.GetComponent<ScaleUpDown>().Active = true;
        }
        // An index of -1, meaning no selection, keeps the board's current mode.
        if (_group.SelectedIndex != -1)
        {
            Match3Board.Board.board.MatchMode = (Match3Board.MatchMode)_group.SelectedIndex;
        }
    }

    private void Update()
    {
    }
}
