/*
 * Lists up to four saved players in child slots named Player1 to Player4. OnEnable fills a slot
 * for each player, turns off the rest and selects the active player's slot. Update allows New
 * below four players and Delete above one. Ok makes the selected slot's index the active player,
 * sets TimeToCheckAchievements to 0.1 and closes the panel.
 */
using UnityEngine;

using Match3Board;
using TMPro;
using System;

public class MainMenu_Players : MonoBehaviour 
{
	public tk2dUIHoverDisabledItem btDelete;
	public tk2dUIHoverDisabledItem btNew;	
	public tk2dUIHoverDisabledItem btOk;	
	public TextMeshPro deleteplayertext;
	public tk2dUIToggleButtonGroup listPlayers;	
	public GameObject dialogDeletePlayer;	
	public static MainMenu_Players instance;
	
	void Start()
    {
		instance = this;
        btOk.uiItem.OnReleaseUIItem += Ok;
        btNew.uiItem.OnReleaseUIItem += New;
		btDelete.uiItem.OnReleaseUIItem += Delete;
    }
	
	void Delete(tk2dUIItem obj)
	{
		deleteplayertext.text = string.Format(I2.Loc.LocalizationManager.GetTermTranslation("areyousuredeleteplayer"), listPlayers.SelectedToggleButton.GetComponent<TextMeshPro>().text);		
		Utils.ShowDialog(dialogDeletePlayer, 0);
		
	}
	
	void OnEnable()
	{
		UpdatePlayerList ();		
	}

    public void UpdatePlayerList()
    {
        // i is the 1-based next slot; index is the 0-based toggle to select, and it stays 0 when
        // no player is active or none matches.
        int i = 1;
        int index = 0;

        foreach (Player player in Main.main.SaveData.playerList)
        {
            Transform p = this.gameObject.transform.FindChild("Player" + i);

            if (p)
            {
                p.GetComponent<TextMeshPro>().text = player.Name;
                // Players are matched by name, so with duplicate names the later slot wins.
                if (Main.main.player != null && player.Name == Main.main.player.Name)
                {
                    index = i - 1;
                }

                p.gameObject.GetComponent<Renderer>().enabled = true;
                p.gameObject.GetComponent<Collider>().enabled = true;

                i++;
            }
        }

        // Turns off the renderer and collider for every slot after the last filled one, through
        // slot 4; with three players only Player4 is off.
        for (i = i; i <= 4; i++)
        {
            this.gameObject.transform.FindChild("Player" + i).transform.gameObject.GetComponent<Renderer>().enabled = false;
            this.gameObject.transform.FindChild("Player" + i).transform.gameObject.GetComponent<Collider>().enabled = false;
        }

		listPlayers.SelectedIndex = index;
    }

	void New(tk2dUIItem obj)
	{
		MainMenu.instance.btCancelCreatePlayer.GetComponent<tk2dUIHoverDisabledItem>().Enabled = true;
		Utils.ShowDialog(MainMenu.instance.formCreatePlayer, 0);		
	}
	
	void Ok(tk2dUIItem obj)
	{
        Main.main.SaveData.ActivePlayerIndex = listPlayers.SelectedIndex;
        Main.main.TimeToCheckAchievements = .1f;
        Utils.CloseDialog(this.gameObject, 0);
	}
        
    void Update()
    {
        btNew.Enabled = Main.main.SaveData.playerList.Count < 4;
        btDelete.Enabled = Main.main.SaveData.playerList.Count > 1;
    }
}
