/*
 * The confirm handler resets the active player index to -1, removes the player selected in the
 * MainMenu_Players list, refreshes that list and closes this dialog.
 */
using UnityEngine;

public class formDeletePlayer : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }

    public void DeletePlayerOk(tk2dUIItem clickedUIItem)
    {
        Main.main.SaveData.ActivePlayerIndex = -1;
        Main.main.SaveData.playerList.RemoveAt(MainMenu_Players.instance.listPlayers.SelectedIndex);
        MainMenu_Players.instance.UpdatePlayerList();
        Utils.CloseDialog(gameObject);
    }
}
