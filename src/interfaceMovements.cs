/*
 * Each frame in challenge mode, shows the moves left as a number and the ratio of moves used as
 * two radial gauges. It pulses the gauge when that ratio changes and opens an out-of-moves dialog
 * once no moves remain. In relaxed mode it hides the number and empties the first gauge.
 */
using UnityEngine;

public class interfaceMovements : MonoBehaviour {

	// Variaveis
	public TMPro.TextMeshPro labelMoviments;
	public tk2dRadialSprite radial;
    public tk2dRadialSprite radial2;
    public float MovimentAnim=0;
	public float oldMoviment = 0;

	// Use this for initialization
	void Start () 
	{		
        
	}
	
	// Update is called once per frame
	void Update () 
	{
        if(Main.main.player.GameMode == GameMode.gmChallenge)
        {
			// Ratio of moves used, e.g. 15 of 30 gives 0.5.
			float moviment = (float) Match3Board.Board.board.Statistics.Movements/ (float)Match3Board.Board.board.Info.TotalMovimentos;
			if(oldMoviment != moviment)
			{
				// Grows the gauge to 1.1 and shrinks it back over 0.6 seconds. The glow gets its
				// default call when fewer than ten moves remain, and 0.6 otherwise.
				LeanTween.scale(radial.gameObject, new Vector3(1.1f,1.1f,1.1f), 0.3f).setEase(LeanTweenType.easeInOutSine);
				LeanTween.scale(radial.gameObject, new Vector3(1f,1f,1f), 0.3f).setEase(LeanTweenType.easeInOutSine).setDelay(0.3f);
                if (Match3Board.Board.board.Info.TotalMovimentos - Match3Board.Board.board.Statistics.Movements < 10)
                    radial2.GetComponent<Glow>().Play();
                else
                    radial2.GetComponent<Glow>().Play(0.6f);
			}

			// MovimentAnim rises toward the ratio at 0.2 per second, so going from 0.5 to 0.6
			// takes about half a second. When the ratio drops, the clamp's upper bound of moviment
			// brings it down at once.
			oldMoviment = moviment;
	        if(MovimentAnim < moviment)
	            MovimentAnim = Mathf.Clamp(MovimentAnim + Time.deltaTime/5,0,moviment);
	        else if(MovimentAnim > moviment)
	            MovimentAnim = Mathf.Clamp(MovimentAnim - Time.deltaTime/5,0,moviment);
	        radial.SetValue(MovimentAnim);
            radial2.SetValue(MovimentAnim);

            labelMoviments.text = (Match3Board.Board.board.Info.TotalMovimentos - Match3Board.Board.board.Statistics.Movements).ToString();
            labelMoviments.GetComponent<Renderer>().enabled = true;

            // Runs on every frame while no moves remain, and the dialog opens whenever
            // Utils.CanShowDialog allows it.
            if(Match3Board.Board.board.Info.TotalMovimentos - Match3Board.Board.board.Statistics.Movements <= 0)
            {
                if(Utils.CanShowDialog())
                {
                    if (Main.main.player.ExtraMoves <= 0)
                    {
                        Utils.ShowDialog(LevelInterface.instance.fornNoMovesLeftNoExtraMoves);
                    }
                    else
                    {
                        // The message's second value is the number of extra moves offered, capped
                        // at 5. For example, 8 extra moves shows 8 and 5, and 3 shows 3 and 3.
                        if (Main.main.player.ExtraMoves > 5)
                            LevelInterface.instance.formNoMovesLeftLabel.text = string.Format(I2.Loc.LocalizationManager.GetTermTranslation("outofmovesmessage"), Main.main.player.ExtraMoves, 5);
                        else
                            LevelInterface.instance.formNoMovesLeftLabel.text = string.Format(I2.Loc.LocalizationManager.GetTermTranslation("outofmovesmessage"), Main.main.player.ExtraMoves, Main.main.player.ExtraMoves);
                        Utils.ShowDialog(LevelInterface.instance.formNoMovesLeft);
                    }
                }
            }
        }
        else
        {   
            labelMoviments.GetComponent<Renderer>().enabled = false;
            radial.SetValue(0);
        }
    }

}
