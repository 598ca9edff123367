/*
 * Runs the level screen. Start wires the buttons, moves the top and task toolbars 150 units out
 * and shrinks the rotate buttons and power-up toolbar to zero, then opens the level-start dialog.
 * StartLevel brings them back, fades the board in at 1.5 seconds and starts the game at 2.5.
 * Update mirrors board state into the controls and, every 3 seconds of play, shows at most one
 * unseen tutorial, marking it seen and saving.
 */
using Match3Board;
using TMPro;
using UnityEngine;

public class LevelInterface : MonoBehaviour
{    
	public Board GameBoard;
	public GameObject TaskToolbar , ToolbarUp , ToolbarPowerUp;
	public tk2dUIHoverItem btMenu;				
	public tk2dUIItem btSkip;		
	public tk2dUIHoverDisabledItem btRotateLeft , btRotateRight;
	public tk2dUIItem btStartLevel;
	public GameObject formLevelStart , formLevelCompleted , formMenu , formNoMovesLeft , fornNoMovesLeftNoExtraMoves;	
	public TextMeshPro labelLevelStart;		
	public tk2dCamera CameraInterface;		
	public labelCounter labelGold;
	public tk2dSprite Background;
	public GameObject Black;
	public formHelpVideo formHelpVideo;
	public formHelp formHelp;
	public formHelp formHelpMatchMode;
	public GameObject formGameHelp;
	public HintArrow HintArrow;	
	public TextMeshPro labelExtraMoves , formNoMovesLeftLabel ;		
	/// <summary>
	/// Set in Awake, before any Start runs; Buy5Hints reaches its dialog through it.
	/// </summary>
	public static LevelInterface instance;
	/// <summary>
	/// Play seconds toward the next help check; reset to 0 whenever it passes 3, whether or not a
	/// help is shown.
	/// </summary>
	float HelpTickCount;
    
	void Awake() 
    {
        instance = this;
    }
    
	// Use this for initialization
	void Start () 
    {
		btRotateLeft.uiItem.OnReleaseUIItem += RotateLeft;
		btRotateRight.uiItem.OnReleaseUIItem += RotateRight;						
		btMenu.uiItem.OnReleaseUIItem += ShowMenu;
		btSkip.OnReleaseUIItem += Skip;		
		btStartLevel.OnReleaseUIItem += StartLevel;				
		
		// TextMeshPro's SetText puts the player's level into the placeholder of the translated
		// "level" term.
		labelLevelStart.SetText(I2.Loc.LocalizationManager.GetTermTranslation("level"), Main.main.SaveData.player.Level);		
		
		// StartLevel tweens these back by the same 150 units, so both offsets must match.
		ToolbarUp.transform.Translate (0, 150, 0);		
		TaskToolbar.transform.Translate (0, -150, 0);	
		
		btRotateLeft.transform.localScale = Vector3.zero;
		btRotateRight.transform.localScale= Vector3.zero;
		ToolbarPowerUp.transform.localScale = Vector3.zero;
		
		
		Black.GetComponent<SpriteFadeInOut>().FadeOut();

		Utils.ShowDialog(formLevelStart, 1);
		
		
		// First visit only: the flag is set, the match-mode help scales in after 2 seconds, the
		// start button is shrunk to zero and the start dialog slides to local x 200.
		if (!Main.main.player.Messages.helpmatchmode)
		{
			Main.main.player.Messages.helpmatchmode =true; 			
			formHelpMatchMode.gameObject.SetActive(true);
			formHelpMatchMode.transform.localScale = Vector3.zero;
			LeanTween.scale(formHelpMatchMode.gameObject, Vector3.one, .5f).setDelay(2).setEase(LeanTweenType.easeOutBack);
			btStartLevel.transform.localScale = Vector3.zero;
			LeanTween.moveLocalX(formLevelStart.gameObject, 200, .5f).setDelay(1.5f).setEase(LeanTweenType.easeOutBack);
		}
	}
	
	/// <summary>
	/// Debug builds also call this with null while N is held in Update.
	/// </summary>
	void Skip(tk2dUIItem obj)
	{
		Match3Board.Board.board.Objectives.Skip();
	}
	
	/// <summary>
	/// After the start button: the dialog closes at once, the toolbars slide in from 0.5 s, the
	/// rotate buttons and power-up toolbar grow from 1.5 s, ShowBoard runs at 1.5 s and PlayStart
	/// at 2.5 s.
	/// </summary>
	void StartLevel(tk2dUIItem obj)
	{
		Utils.CloseDialog(formLevelStart,0);
		LeanTween.moveY(ToolbarUp, ToolbarUp.transform.position.y - 150 , 1).setEase(LeanTweenType.easeOutQuint).setDelay(.5f);
		LeanTween.moveY(TaskToolbar, TaskToolbar.transform.position.y + 150, 1).setEase(LeanTweenType.easeOutBounce).setDelay(.5f);								
		LeanTween.scale(btRotateLeft.gameObject, Vector3.one, 1).setEase(LeanTweenType.easeOutQuint).setDelay(1.5f);
		LeanTween.scale(btRotateRight.gameObject, Vector3.one, 1).setEase(LeanTweenType.easeOutQuint).setDelay(1.5f);
		LeanTween.scale(ToolbarPowerUp.gameObject, Vector3.one, 1).setEase(LeanTweenType.easeOutQuint).setDelay(1.5f);
		
		// Invoke finds these by method name, so renaming ShowBoard or PlayStart breaks the delayed
		// calls.
		Invoke("ShowBoard", 1.5f);
		Invoke ("PlayStart" , 2.5f);
	}

	/// <summary>
	/// TrocaRepetidos runs on the board only in swap mode, after the fade-in starts.
	/// </summary>
	public void ShowBoard()
	{
		GameBoard.FadeIn ();
		SoundManager.PlaySFX (SoundManager.Load ("sfx-frame-show"));
		
		if (Match3Board.Board.board.MatchMode == Match3Board.MatchMode.mmSwap) {
			Match3Board.Board.board.TrocaRepetidos ();
		}
	}
	
	public void PlayStart()
	{	
		Match3Board.Board.board.StartGame ();				
	}
	
	/// <summary>
	/// Escape in Update calls this with null on every frame the key is held.
	/// </summary>
	void ShowMenu(tk2dUIItem obj)
	{
		Utils.ShowDialog (formMenu, 0);
		SoundManager.PlaySFX (SoundManager.Load ("sfx-frame-show"));				
	}
	
	void RotateLeft(tk2dUIItem obj)
	{
		GameBoard.RotateRight();		
	}
	
	void RotateRight(tk2dUIItem obj)
	{
		GameBoard.RotateLeft();		
	}
    
	void Update()
	{					
		// GetKey is true on every held frame, so holding N calls Skip repeatedly.
		if (Debug.isDebugBuild && Input.GetKey (KeyCode.N))
			Skip(null);
		
		// Returning skips the rest of Update, so the help timer pauses in the frame Escape is pressed.
		if (Input.GetKeyDown (KeyCode.Escape))		
		{
			ShowMenu(null);
			return;
		}
		
		btRotateLeft.Enabled = GameBoard.PodeRotacionar();
		btRotateRight.Enabled = GameBoard.PodeRotacionar();
		
		labelGold.Value = Match3Board.Board.board.Statistics.Gold;
		
		// Help time counts only while the board is playing, help is switched on in save data and
		// Utils.CanShowDialog allows it.
		if (Match3Board.Board.board.isPlaying () && Main.main.SaveData.ShowHelp && Utils.CanShowDialog())
		{
			HelpTickCount += Time.deltaTime;
			// Each check walks the chain below and shows the first unseen help that applies,
			// setting its flag and saving so it shows once. For example, in swap mode with nothing
			// seen, one check shows the swap help and a later one shows the task-bar help, since
			// chain and pop help need their own modes.
			if (HelpTickCount > 3)
			{
				HelpTickCount = 0;
				// Mode helps test the player's MatchMode; ShowBoard tests the board's.
				if (!Main.main.player.Messages.helpswapmode && Main.main.player.MatchMode == MatchMode.mmSwap)
				{
					Main.main.player.Messages.helpswapmode = true;
					formHelpVideo.Show("swap.focused", "helpswapmode");
					Main.main.Save();
				}
				else if (!Main.main.player.Messages.helpchainmode && Main.main.player.MatchMode == MatchMode.mmChain)
				{
					Main.main.player.Messages.helpchainmode = true;
					formHelpVideo.Show("chain.focused", "helpchainmode");
					Main.main.Save();
				}
				else if (!Main.main.player.Messages.helppopmode && Main.main.player.MatchMode == MatchMode.mmPop)
				{
					Main.main.player.Messages.helppopmode = true;
					formHelpVideo.Show("pop.focused", "helppopmode");
					Main.main.Save();
				}else if (!Main.main.player.Messages.helptaskbar)
				{
					Main.main.player.Messages.helptaskbar= true;
					formHelp.Show("helptaskbar");
					formHelp.ArrowTaskBar.FadeIn();
					Main.main.Save();
				}else if (!Main.main.player.Messages.helpgoldentile)
				{
					Main.main.player.Messages.helpgoldentile = true;
					formHelpVideo.Show("gold_tile", "helpgoldentile",2);		
					Main.main.Save();
				}				
				else if (!Main.main.player.Messages.helprotate)
				{						
					Main.main.player.Messages.helprotate = true;
					formHelp.Show("helprotate");
					formHelp.ArrowRotate.FadeIn();
					Main.main.Save();
				}else 
				{
					// Pinch and drag help appear only outside Windows, macOS and Linux standalone
					// players, and they return early, so no level help is tried on that check.
					if (Application.platform != RuntimePlatform.WindowsPlayer && Application.platform != RuntimePlatform.OSXPlayer && Application.platform != RuntimePlatform.LinuxPlayer)
					{
						if (!Main.main.player.Messages.helppinchzoom)
						{
							Main.main.player.Messages.helppinchzoom = true;
							formHelpVideo.Show("PinchZoom", "helppinch");
							Main.main.Save();
							return;
						}else if (!Main.main.player.Messages.helppinchmove)
						{
							Main.main.player.Messages.helppinchmove = true;
							formHelpVideo.Show("DragMove", "helpzoom");
							Main.main.Save();
							return;
						}
					}
					
					// Each level help needs that exact level, so at most one can apply; chain
					// order, not level number, decides which is tested first.
					if (!Main.main.player.Messages.helpbox && Main.main.player.Level == 3)
					{
						Main.main.player.Messages.helpbox = true;
						formHelpVideo.Show("box1", "helpbox",2);
						Main.main.Save();
					}
					else if (!Main.main.player.Messages.helpwood && Main.main.player.Level == 6)
					{
						Main.main.player.Messages.helpwood = true;
						formHelpVideo.Show("wood", "helpwood",2);
						Main.main.Save();
					}else if (!Main.main.player.Messages.helprock && Main.main.player.Level == 17)
					{
						Main.main.player.Messages.helprock = true;
						formHelpVideo.Show("rock1", "helprock",2);
						Main.main.Save();
					}else if (!Main.main.player.Messages.helpice && Main.main.player.Level == 8)
					{
						Main.main.player.Messages.helpice = true;
						formHelpVideo.Show("ice1", "helpice",2);
						Main.main.Save();
					}else if (!Main.main.player.Messages.helpchain && Main.main.player.Level == 24)
					{
						Main.main.player.Messages.helpchain = true;
						formHelpVideo.Show("chain1", "helpchain",2);
						Main.main.Save();
					}
					else if (!Main.main.player.Messages.helpmetal && Main.main.player.Level == 30)
					{
						Main.main.player.Messages.helpmetal = true;
						formHelpVideo.Show("metal1", "helpmetal",2);
						Main.main.Save();
					}
					else if (!Main.main.player.Messages.helpshuffle && Shuffle.instance.btShuffle.Enabled)
					{
						Main.main.player.Messages.helpshuffle = true;
						formHelp.Show("helpshuffle");
						formHelp.ArrowShuffle.FadeIn();
						Main.main.Save();
					}else if (!Main.main.player.Messages.helptimer && Main.main.player.GameMode == GameMode.gmChallenge)
					{
						Main.main.player.Messages.helptimer = true;
						formHelp.Show("helptimer");
						formHelp.ArrowTimer.FadeIn();
						Main.main.Save();
					}else if (!Main.main.player.Messages.HelpPower1 && Main.main.player.Powers.KatanaUnlocked)
					{
						Main.main.player.Messages.HelpPower1 = true;
						formHelpVideo.Show("katana", "helppowerup1");
						Main.main.Save();
					}
					else if (!Main.main.player.Messages.HelpPower2 && Main.main.player.Powers.ShurikenUnlocked)
					{
						Main.main.player.Messages.HelpPower2 = true;
						formHelpVideo.Show("shuriken", "helppowerup2");
						Main.main.Save();
					}
					else if (!Main.main.player.Messages.HelpPower3 && Main.main.player.Powers.KunaiUnlocked)
					{
						Main.main.player.Messages.HelpPower3 = true;
						formHelpVideo.Show("kunai", "helppowerup3");
						Main.main.Save();
					}
					else if (!Main.main.player.Messages.HelpPower4 && Main.main.player.Powers.DragonUnlocked)
					{
						Main.main.player.Messages.HelpPower4 = true;
						formHelpVideo.Show("dragon", "helppowerup4");
						Main.main.Save();
					}
				}
			}
		}
	}

	public void RestartLevel()
	{
		SoundManager.PlaySFX (SoundManager.Load ("sfx-click"));
		Loading.instance.LoadLevel ("scene1");
	}
	
	/// <summary>
	/// Spends 5 ExtraMoves for 5 more board moves and closes the no-moves dialog. It then pops the
	/// translated message in at 0.5 s and out at 2 s, and saves.
	/// </summary>
	public void Buy5Hints()
	{
		Utils.CloseDialog(LevelInterface.instance.formNoMovesLeft, 0);
		Main.main.player.ExtraMoves -= 5;
		Match3Board.Board.board.Info.TotalMovimentos += 5;
		labelExtraMoves.text = string.Format(I2.Loc.LocalizationManager.GetTermTranslation("buyextramoves"),5);
		labelExtraMoves.gameObject.SetActive(true);
		labelExtraMoves.transform.localScale = Vector3.zero;
		
		SoundManager.PlaySFX("sfx-frame-show",false,.5f);
		
		LeanTween.scale(labelExtraMoves.gameObject, Vector3.one,.5f).setEase(LeanTweenType.easeOutBack).setDelay(.5f);
		// When the shrink finishes, DisableLabelExtraMoves deactivates the label instead of
		// leaving it active at zero scale.
		LeanTween.scale(labelExtraMoves.gameObject, Vector3.zero,.5f).setEase(LeanTweenType.easeInBack).setDelay(2).setOnComplete(DisableLabelExtraMoves);
		
		SoundManager.PlaySFX("sfx-frame-show",false,2f);
		Main.main.Save();
	}
	
	void DisableLabelExtraMoves()
	{
		labelExtraMoves.gameObject.SetActive(false);
	}
}
