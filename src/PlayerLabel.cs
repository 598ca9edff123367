/*
 * Writes one player value, chosen by Info, into the TextMeshPro on the same object every frame.
 * The level choice shows the localized "freeplay" term once the ending flag is set or the level
 * passes 100; the other choices show extra moves, score or the player's GoldText. Any other Info
 * value throws.
 */
using UnityEngine;

public class PlayerLabel : MonoBehaviour
{
    public PlayerLabelInfo Info;

    private TMPro.TextMeshPro label;
    public string FreePlay;
	void Start () {
	    label = gameObject.GetComponent<TMPro.TextMeshPro>();
	    // Looked up once at Start, so a later language change does not update this text.
	    FreePlay = I2.Loc.LocalizationManager.GetTermTranslation("freeplay");
	}
	
	// Update is called once per frame
	void Update () {
	    switch (Info)
	    {
            case PlayerLabelInfo.Level:
                if (Main.main.player.Messages.Ending || Main.main.player.Level > 100)
                {
                    label.text = FreePlay;
                }
                else
                {
                    label.text = Main.main.player.Level.ToString();
                }
                break;
	        
            case PlayerLabelInfo.ExtraMoves:
	            label.text = Main.main.player.ExtraMoves.ToString();
	            break;
            
            case PlayerLabelInfo.Score:
	            label.text = Main.main.player.Score.ToString();
	            break;

            case PlayerLabelInfo.Gold:
	            label.text = Main.main.player.GoldText();
	            break;
	            
            default:
	            throw new System.ArgumentOutOfRangeException();
	    }
	    
	}
}
