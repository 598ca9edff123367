/*
 * When enabled, logs a rating event, updates the completed-level statistics and the flag for the
 * match mode just played, checks achievements and starts a coroutine that counts up the results.
 * The coroutine resets the labels, then animates in turn the moves made, the moves left (challenge
 * mode only), the score and the gold tiles. It then credits the gold to the player and pops in the
 * continue button. Each count takes about one second, the gold count two, with short pauses
 * between them.
 */
using UnityEngine;
using System.Collections;

public class formLevelCompleted : MonoBehaviour
{
	// Variables
	public TMPro.TextMeshPro lbMovements;
	public TMPro.TextMeshPro lbMovementsRemain;
	public TMPro.TextMeshPro lbScore;
	public TMPro.TextMeshPro lbGoldTile;
	public TMPro.TextMeshPro lbTotalGold;
	public TMPro.TextMeshPro lbPercenteCompleted;
	public tk2dClippedSprite LevelBar;
	public GameObject btContinue;
	
	void Start () 
	{	
	}
	
	void OnEnable()
	{
        UniRate.Instance.LogEvent(true);

		StartCoroutine("DoTheMagic", 0.5f);
		Main.main.SaveData.Statistics.LevelsCompleted++;
        // Only the swap, chain and pop modes set a flag; any other mode sets none.
        switch (Main.main.player.MatchMode)
        {
            case Match3Board.MatchMode.mmSwap: Main.main.SaveData.Statistics.SwapMode = true; break;
            case Match3Board.MatchMode.mmChain: Main.main.SaveData.Statistics.ChainMode = true; break;
            case Match3Board.MatchMode.mmPop: Main.main.SaveData.Statistics.PopMode = true; break;
        }

        // Runs after the level counter and mode flag are updated, so the check sees this level.
        Main.main.SaveData.CheckAchievements();
	}
	
	public IEnumerator DoTheMagic() 
	{
        // Initialize
		lbMovements.text = "0";
		lbMovementsRemain.text = "0";
		lbScore.text = "0";
		lbGoldTile.text = "0";
		lbTotalGold.text = "0";
		// Both the label and the bar use Level-1, so level 1 starts at 0% with an empty bar. The
		// bar width is that value over 100, e.g. level 31 shows 30% and a 0.3-wide clip.
		lbPercenteCompleted.text = string.Format("{0:0.##}", (Main.main.player.Level-1))+"%";
		LevelBar.ClipRect = new Rect(0f,0f,(Main.main.player.Level-1)/100f,1);
		btContinue.SetActive(false);
		
		yield return new WaitForSeconds(0.5f);
        
		// Progress rises from 0 to 1 by frame time, so the count takes about a second. The label
		// shows the total times the progress, rounded: 40 moves at 0.5 shows 20, and the exact
		// total once progress reaches 1.
		float Movements = 0;
		while(Movements < 1f)
		{
			Movements = Mathf.Clamp(Movements + Time.deltaTime, 0f, 1f);
			if(Movements < 1f) 
				lbMovements.text = Mathf.RoundToInt((Match3Board.Board.board.Statistics.Movements)*Movements).ToString();
			else 
				lbMovements.text = Match3Board.Board.board.Statistics.Movements.ToString();

			// Plays a tick on each frame of the count through the capped call under the "number"
			// key.
			SoundManager.PlayCappedSFX(SoundManager.Load("sfx-results-number-increase"), "number", float.MaxValue, float.MaxValue);
			yield return null;			
		}

		yield return new WaitForSeconds(0.3f);
		
        // Moimentos restantes
		if(Main.main.player.GameMode == GameMode.gmChallenge)
		{
			float MovementsRemain =  0f;
			while(MovementsRemain < 1f)
			{
				MovementsRemain = Mathf.Clamp(MovementsRemain + Time.deltaTime, 0f, 1f);
				// Moves left are the total minus the moves made, e.g. 30 - 22 = 8.
				if(MovementsRemain < 1f) 
					lbMovementsRemain.text = Mathf.RoundToInt((Match3Board.Board.board.Info.TotalMovimentos - Match3Board.Board.board.Statistics.Movements)*MovementsRemain).ToString();					
				else 
					lbMovementsRemain.text = (Match3Board.Board.board.Info.TotalMovimentos - Match3Board.Board.board.Statistics.Movements).ToString();

	            SoundManager.PlayCappedSFX(SoundManager.Load("sfx-results-number-increase"), "number", float.MaxValue, float.MaxValue);
				yield return null;			
			}
		}
		else 
        {
			lbMovementsRemain.text = I2.Loc.LocalizationManager.GetTermTranslation("relaxed");
    	    SoundManager.PlayCappedSFX(SoundManager.Load("sfx-results-number-increase"), "number", float.MaxValue, float.MaxValue);
        }			
		
		yield return new WaitForSeconds(0.3f);
		
        // Pontuação
		if(Match3Board.Board.board.Statistics.Score > 0)
		{
			float Score = 0;
			while(Score < 1f)
			{
				Score = Mathf.Clamp(Score + Time.deltaTime, 0f, 1f);
				if(Score < 1f) 
					lbScore.text = Mathf.RoundToInt((Match3Board.Board.board.Statistics.Score)*Score).ToString();
				else 
					lbScore.text = Match3Board.Board.board.Statistics.Score.ToString();

	            SoundManager.PlayCappedSFX(SoundManager.Load("sfx-results-number-increase"), "number", float.MaxValue, float.MaxValue);
				yield return null;			
			}
		}
		
        // Tile Gold (moeda)
		float Gold = 0;
		while(Gold < 1f)
		{
			// Halving the step stretches this count to about two seconds.
			Gold = Mathf.Clamp(Gold + Time.deltaTime/2, 0f, 1f);
			if(Gold < 1f)
            {
                lbGoldTile.text = Mathf.RoundToInt((Match3Board.Board.board.Objectives.GoldTile.Needed) * Gold).ToString();
                // Each gold tile is worth 50 gold, so 3 tiles count up to 150.
                lbTotalGold.text = Mathf.RoundToInt((Match3Board.Board.board.Objectives.GoldTile.Needed * 50) * Gold).ToString();
            }
			else
            {
                lbGoldTile.text = Mathf.RoundToInt((float)Match3Board.Board.board.Objectives.GoldTile.Needed).ToString();
                lbTotalGold.text = Mathf.RoundToInt((float)(Match3Board.Board.board.Objectives.GoldTile.Needed * 50)).ToString();
            }		            

            SoundManager.PlayCappedSFX(SoundManager.Load("sfx-results-number-increase"), "number", float.MaxValue, float.MaxValue);
			yield return null;
		}

        SoundManager.PlaySFX(SoundManager.Load("sfx-results-coin-falling"), false, 0f, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);   
		// The gold is credited only after the count ends, and this coroutine does not save it.
		Main.main.player.Gold += Match3Board.Board.board.Objectives.GoldTile.Needed * 50;

        yield return new WaitForSeconds(0.3f);

        // Continuar
		btContinue.SetActive(true);
		// The scale starts at zero, so the tween grows the button in with a bounce over half a
		// second.
		btContinue.transform.localScale = Vector3.zero;
		LeanTween.scale(btContinue, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutBounce);
        SoundManager.PlaySFX(SoundManager.Load("sfx-powerup-ready"), false, 0f, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);   

    }

	void Update () 
	{
	}
}
