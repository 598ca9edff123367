/*
 * Menu bar whose options button, wired in Start, opens the options dialog; ShowGameHelp opens the
 * level's game help dialog.
 */
using UnityEngine;

public class formMenu : MonoBehaviour
{
    public tk2dUIItem btOptions;
         
    void Start()
    {
        btOptions.OnReleaseUIItem += Options;
    }

    private void Options(tk2dUIItem obj)
    {
        Utils.ShowDialog(Main.main.formOptions);
    }

    void Update()
    {
        
    }

    public void ShowGameHelp()
    {    
        Utils.ShowDialog(LevelInterface.instance.formGameHelp);
    }

}
