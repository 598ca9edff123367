/*
 * Shows a help dialog one page at a time. Start shows the page at ActivePage. Prior and Next move
 * that index, clamp it to the array bounds and redraw. OnEnable fills the version label from a
 * localized format term.
 */
using UnityEngine;

public class formGameHelp : MonoBehaviour
{
    // Variables
    public GameObject[] Pages;
    public int ActivePage;
    public TMPro.TextMeshPro labelVersion;

    void Start()
    {        
        ShowActivePage();
    }
    
    public void OnEnable()
    {
        labelVersion.text = string.Format(I2.Loc.LocalizationManager.GetTermTranslation("version"), Main.GameVersion);
    }

    /// <summary>
    /// Hides every non-null page, then shows the one at ActivePage, so ActivePage must be a valid
    /// index into Pages.
    /// </summary>
    void ShowActivePage()
    {
        foreach (GameObject go in Pages)
            if((go))
                go.gameObject.SetActive(false);
        Pages[ActivePage].gameObject.SetActive(true);
    }

    void Update()
    {
        
    }

    public void Prior()
    {
        ActivePage--;
        if(ActivePage <= 0)
            ActivePage = 0;
        ShowActivePage();
    }

    public void Next()
    {
        ActivePage++;
        if(ActivePage > Pages.Length-1)
            ActivePage = Pages.Length-1;
        ShowActivePage();
    }

    public void Close()
    {
        Utils.CloseDialog(this.gameObject);
    }

}
