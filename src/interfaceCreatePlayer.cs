/*
 * Creates a new player profile from a typed name. The OK button or the Return key checks the name,
 * adds the player, makes it the active one, saves and opens the game mode dialog. The name field
 * is filtered to letters and digits whenever its text changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class interfaceCreatePlayer : MonoBehaviour {
	
	// Variaveis
	public tk2dUIItem btOk;	
	public tk2dUITextInput edName;	

	public void Awake()
	{
		this.transform.position = new Vector3(0f,0f,5f);
	}

	// Initializes the objects
	void Start() 
	{		
		btOk.OnReleaseUIItem += btOk_OnReleaseUIItem;
	}

	private void btOk_OnReleaseUIItem (tk2dUIItem obj)
	{
        // A blank name or a name the save data already holds shows a localized error and leaves
        // this dialog open.
        if(edName.Text == string.Empty)
        {
            MainMenu.instance.formError.Show(I2.Loc.LocalizationManager.GetTermTranslation("playernameblank"));
            return;
        }

        if (Main.main.SaveData.TemPlayer(edName.Text))
        {
            MainMenu.instance.formError.Show(I2.Loc.LocalizationManager.GetTermTranslation("alreadyexists"));
        }
        else
        {
            Player NewPlayer = new Player(edName.Text);
            Main.main.SaveData.playerList.Add(NewPlayer);
            // The new player is last in the list, so its index becomes the active index.
            Main.main.SaveData.ActivePlayerIndex = Main.main.SaveData.playerList.Count - 1;                  
            // The players form is taken off Utils.ModalDialogs. Then this dialog closes, the data
            // is saved and the game mode dialog opens, in that order.
            Utils.ModalDialogs.Remove(MainMenu.instance.formPlayers);
            Utils.CloseDialog(this.gameObject);
            Main.main.Save();
            Utils.ShowDialog(Main.main.formGameMode);
        }
    }
	
	void Update () 
	{
		// Return acts like the OK button, and the handler ignores its argument, so passing null is
		// enough.
		if(Input.GetKeyUp(KeyCode.Return))
		  btOk_OnReleaseUIItem(null);
	}

    public void OnEnable()
    {
        edName.SetFocus();
        ShowKeyboard();
    }

    public void ShowKeyboard()
    {
    
    }
    public void OnTextChanged()
    {
        var InputText = edName.Text;
        var TextFiltered = string.Empty;

        // strip any characters we want to block
        foreach (char c in InputText)
        {
            // char.IsLetterOrDigit also accepts accented and non-Latin letters, while spaces and
            // punctuation are dropped.
            if (char.IsLetterOrDigit(c))
                TextFiltered += c;
        }
        // set the resulting string
        edName.Text = TextFiltered;
    }

}
