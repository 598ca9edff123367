/*
 * Runs a grid-based match puzzle board whose cells are BoardTab objects held in a column-by-row
 * array. Start loads the level XML into board info, objectives, usable token names and pooled
 * tabs, then works out borders, spawn tabs and the first tokens, in that order. After StartGame
 * sets the playing status, Update settles falling tokens, resolves matches in swap mode, times
 * hints and ends the level once the objectives are complete. FixedUpdate animates quarter turns
 * and then remaps the tab array so it matches the turn. Each drop sets a shared lock timer, so
 * PodeRotacionar reports false for a second after the last fall.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using DG.Tweening;
using PathologicalGames;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Match3Board {
public class Board : MonoBehaviour {

	/// <summary>
	/// Set to the latest instance in Awake; Update reads MatchMode and Tabs through this static
	/// reference.
	/// </summary>
	public static Board board;
	/// <summary>
	/// Filled with the usabletoken names in LoadLevel; this file only adds to it.
	/// </summary>
	public List<string> AvailableTokens;
	public Camera BoardCamera;
	public BoardConfiguration Configuration;
	public GameObject Foco;
	public BoardInfo Info;
	/// <summary>
	/// Set to 0.2 when a turn is committed and counted down toward zero in ControlRotation.
	/// </summary>
	public float LastRotationTickCount;

	public BoardObjectives Objectives;

	public BoardStatistics Statistics;
	public BoardStatus Status;
	/// <summary>
	/// Seconds during which PodeRotacionar reports false; DerrubaObjeto sets it to 1 and
	/// ControlRotation counts it down.
	/// </summary>
	private float TimeBloqueiaRotacao;
	public Token TokenEmFoco;
	public string _Background;
	private Token _tokenSelecionado;

	public float AparecendoSpeed = 8;
	public Transform cachedTrasnform;

	/// <summary>
	/// Z angle shown on the board transform during a turn; it is reset to zero once the turn is
	/// written into the tab array.
	/// </summary>
	public Vector3 currentRotation = new Vector3(0, 0, 0);
	public Vector3 desiredRotation;
	/// <summary>
	/// Seconds of play since the last automatic hint.
	/// </summary>
	public float HintTickCount;
	public RotatingStatus Rotating = RotatingStatus.NoRotate;
	/// <summary>
	/// Degrees per second. At 150 and a 0.02 second fixed step, a turn moves 3 degrees per step, so
	/// 90 degrees takes 30 steps.
	/// </summary>
	public float RotationSpeed = 150;
	public bool SpawnActive = true;
	public GameObject[] taskButtons;

	/// <summary>
	/// Scratch selection list; ShowHint borrows it in chain and pop modes and restores its earlier
	/// contents.
	/// </summary>
	public List<Token> TokensSelecionados  = new List<Token>();
	[SerializeField]
	private MatchMode _matchMode = MatchMode.mmToChoose;
	public bool NeedCheckQuedas = true;
	public bool NeedCheckCombinations;

	/// <summary>
	/// Indexed [column, row] and sized from totalcolunas and totallinhas in LoadLevel.
	/// </summary>
	public BoardTab[,] Tabs { get; set; }

	public string Background
	{
		get { return _Background; }
		set
		{
			_Background = value;
		}
	}

	public Token TokenSelecionado
	{
		get
		{
			return this._tokenSelecionado;
		}
		// Every assignment plays the click sound, including the null that Update assigns when the
		// selected token can no longer be focused.
		set
		{
			this._tokenSelecionado = value;
			SoundManager.PlaySFX(SoundManager.Load("sfx-token-click"), false, 0f, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
		}
	}

	public MatchMode MatchMode
	{
		get { return _matchMode; }
		set
		{
			// The value is copied onto the player object; Awake writes the field directly and so
			// skips this copy.
			_matchMode = value;
			Main.main.player.MatchMode = _matchMode;
		}
	}

	/// <summary>
	/// Runs before Start, so the static reference and statistics exist before the level loads.
	/// </summary>
	public void Awake()
	{
		board = this;
		AvailableTokens = new List<string>();
		Statistics = new BoardStatistics();
		Rotating = RotatingStatus.NoRotate;
		cachedTrasnform = transform;
		this._matchMode = MatchMode.mmToChoose;
	}

	private void Start()
	{
		// Empties the static token registry so that ShowHint does not search tokens from an
		// earlier board.
		Token.TokenList.Clear();
		// The level file name is the player's level number as text.
		LoadLevel(Main.main.player.Level.ToString());
	}

	private void Update()
	{
		// While the key is held, a hint is shown every frame, whether the board is playing or not.
		if (Input.GetKey("h"))
		{
			ShowHint();
		}

		if (isPlaying())
		{
			// After more than 10 seconds of play, a hint is shown and the timer starts again from
			// zero.
			HintTickCount += Time.deltaTime;
			if (HintTickCount > 10)
			{
				ShowHint();
				HintTickCount = 0;
			}
		}

		if (isPlaying())
		{
			// Falls are settled before swap-mode matches are checked in the same frame.
			VerificaQuedas();
			if (board.MatchMode == MatchMode.mmSwap)
			{
				// Detection and resolution run every frame only in swap mode; chain and pop
				// matches are not resolved here.
				VerificaCombinadosCom();
				NeedCheckCombinations = false;
			}
			if (TokenSelecionado != null)
			{
				if (!TokenSelecionado.PodeFocar())
				{
					TokenSelecionado = null;
				}
			}
			// Status leaves bsPlaying on the next line, so this block runs once per level; the
			// saved level number moves on for the next load.
			if (Objectives.Completed())
			{
				foreach (var boardTab in board.Tabs)
				{
					boardTab.HideGlow();
				}
				LevelCompleted();
				Status = BoardStatus.bsCompleted;
				Main.main.SaveData.player.Level++;
			}
		}
	}

	void FixedUpdate()
	{
		// Objectives update in every status; only rotation waits for play.
		Objectives.Update();
		if (isPlaying()) {
			ControlRotation();
		}
	}

	/// <summary>
	/// Fades the tabs, moves the top toolbar up and the task toolbar down by 150 units after a 1
	/// second delay, shrinks both rotate buttons to zero, replaces the music with the finish jingle
	/// and shows the completion dialog.
	/// </summary>
	void LevelCompleted()
	{
		FadeOut();
		SoundManager.PlaySFX(SoundManager.Load("sfx-frame-show"), false, 0f, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
		LeanTween.moveY(LevelInterface.instance.ToolbarUp, LevelInterface.instance.ToolbarUp.transform.position.y + 150,
		                2f).setEase(LeanTweenType.easeOutQuint).setDelay(1);
		LeanTween.moveY(LevelInterface.instance.TaskToolbar, LevelInterface.instance.TaskToolbar.transform.position.y -150,
		                2f).setEase(LeanTweenType.easeOutBounce).setDelay(1);
		LeanTween.scale(LevelInterface.instance.btRotateLeft.gameObject, Vector3.zero,1f).setEase(LeanTweenType.easeOutQuint);
		LeanTween.scale(LevelInterface.instance.btRotateRight.gameObject, Vector3.zero,1f).setEase(LeanTweenType.easeOutQuint);
		SoundManager.StopMusic();
		SoundManager.PlaySFX(SoundManager.Load("sfx-level-finished-jingle"), false, 0f, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
		Utils.ShowDialog(LevelInterface.instance.formLevelCompleted, 2.5f);
	}

	/// <summary>
	/// Counts down both timers, steps the visual turn toward desiredRotation, and when the turn
	/// arrives, remaps Tabs and resets the transform.
	/// </summary>
	private void ControlRotation()
	{
		if (TimeBloqueiaRotacao > 0)
		{
			TimeBloqueiaRotacao -= Time.deltaTime;
		}
		if (LastRotationTickCount > 0)
		{
			LastRotationTickCount -= Time.deltaTime;
		}
		if (Rotating != RotatingStatus.NoRotate)
		{
			// Each clamp stops the step at the target so the angle never overshoots. For example,
			// going from 0 toward 90 at 3 degrees a step gives 3, 6, and so on until exactly 90.
			if (currentRotation.z < desiredRotation.z)
			{
				currentRotation = new Vector3(currentRotation.x, currentRotation.y,
											  Mathf.Clamp(currentRotation.z + Time.deltaTime * RotationSpeed,
												currentRotation.z,
												desiredRotation.z));
			}
			if (currentRotation.z > desiredRotation.z)
			{
				currentRotation = new Vector3(currentRotation.x, currentRotation.y,
											  Mathf.Clamp(currentRotation.z - Time.deltaTime * RotationSpeed,
												desiredRotation.z,
												currentRotation.z));
			}

			gameObject.transform.eulerAngles = currentRotation;

			// Approximately allows for float drift; the snap on the next line makes the stored
			// angle exact.
			if (Mathf.Approximately(currentRotation.z, desiredRotation.z))
			{
				currentRotation = desiredRotation;

				// Buffer that lets RotacionaDefinitivamente read the old layout while it
				// overwrites Tabs.
				var Tempboardtabs = new BoardTab[Info.TotalColunas, Info.TotalLinhas];
				
				// Three passes of the same quarter-turn remap equal one quarter turn the other
				// way, so both directions use one method.
				if (Rotating == RotatingStatus.RotateRight) {
					RotacionaDefinitivamente(Tempboardtabs);
					RotacionaDefinitivamente(Tempboardtabs);
					RotacionaDefinitivamente(Tempboardtabs);
				} else {
					RotacionaDefinitivamente(Tempboardtabs);
				}

				Rotating = RotatingStatus.NoRotate;
				// The transform goes back to zero because the tabs now hold the turned layout
				// themselves.
				currentRotation = Vector3.zero;
				desiredRotation = Vector3.zero;
				gameObject.transform.eulerAngles = Vector3.zero;
				// The first visible tab in each column changes after a turn, so the spawn tabs are
				// chosen again.
				CreateSpawn();
				LastRotationTickCount = 0.2f;
			}
		}
	}

	/// <summary>
	/// Copies every tab into the buffer first, so that every read comes from the layout before the
	/// turn, then puts each tab at its turned cell and updates its coordinates.
	/// </summary>
	private void RotacionaDefinitivamente(BoardTab[,] tempTabs)
	{
		for (var i1 = 0; i1 <= Info.TotalColunas - 1; i1++)
			for (var i2 = 0; i2 <= Info.TotalLinhas - 1; i2++)
				tempTabs[i1, i2] = Tabs[i1, i2];
		for (var i1 = 0; i1 <= Info.TotalColunas - 1; i1++)
			for (var i2 = 0; i2 <= Info.TotalLinhas - 1; i2++)
			{
				// The cell at [i1, i2] moves to [TotalColunas-1-i2, i1]. On a 9 by 9 board, (2,5)
				// goes to (3,2) and (0,0) goes to (8,0). Indices stay in range only when
				// TotalColunas equals TotalLinhas.
				Tabs[Info.TotalColunas - 1 - i2, i1] = tempTabs[i1, i2];
				Tabs[Info.TotalColunas - 1 - i2, i1].Coluna = Info.TotalColunas - 1 - i2;
				Tabs[Info.TotalColunas - 1 - i2, i1].Linha = i1;
				Tabs[Info.TotalColunas - 1 - i2, i1].Configure();
				tempTabs[i1, i2].RotacionaDireita();
				if (tempTabs[i1, i2].TemAlgo())
				{
					// The occupying token is sent to the new cell of its tab.
					tempTabs[i1, i2].Token.MovePara(Info.TotalColunas - 1 - i2, i1);
				}
			}
	}

	/// <summary>
	/// First every tab records what it combines with, then every token with a count above zero
	/// resolves. Clearing does not start until all detection is done.
	/// </summary>
	public void VerificaCombinadosCom()
	{
		// The loops stop before the last column and the last row, so tabs there are not checked.
		for (var c = 0; c < Info.TotalColunas - 1; c++)
			for (var r = 0; r < Info.TotalLinhas - 1; r++)
				if (Tabs[c, r] != null)
				{
					Tabs[c, r].CheckCombinadosCom();
				}

		for (var c = 0; c < Info.TotalColunas - 1; c++)
			for (var r = 0; r < Info.TotalLinhas - 1; r++)
				if (Tabs[c, r] != null)
					if (Tabs[c, r].Token != null)
						if (Tabs[c, r].Token.CombinandoComTotal > 0)
						{
							Tabs[c, r].Token.FazCombinacao();
						}
	}

	/// <summary>
	/// Reads the level XML from Resources, builds Info, objectives, usable tokens and pooled tabs,
	/// then sets the background, borders, spawn tabs, first tokens, objectives and power-ups in
	/// that order.
	/// </summary>
	private void LoadLevel(string LevelName)
	{
		var xmlAsset = (TextAsset) Resources.Load("Levels/" + LevelName);
		var doc = new XmlDocument();
		doc.LoadXml(xmlAsset.text);
		XmlNodeList boards = doc.GetElementsByTagName("board");

		// If there are several board elements, the last one wins. Every attribute except
		// totalmovimento must be present, since its Value is read without a null check.
		foreach (XmlNode board in boards as XmlNodeList)
		{
			Background = board.Attributes["background"].Value;
			Info.Offsetx = XmlConvert.ToInt32(board.Attributes["offsetx"].Value);
			Info.Offsety = XmlConvert.ToInt32(board.Attributes["offsety"].Value);
			Info.TotalColunas = XmlConvert.ToInt32(board.Attributes["totalcolunas"].Value);
			Info.TotalLinhas = XmlConvert.ToInt32(board.Attributes["totallinhas"].Value);
			Info.TabWidth = XmlConvert.ToInt32(board.Attributes["tabwidth"].Value);
			Info.TabHeight = XmlConvert.ToInt32(board.Attributes["tabheight"].Value);
			if (board.Attributes["totalmovimento"] != null)
			{
				Info.TotalMovimentos = XmlConvert.ToInt32(board.Attributes["totalmovimento"].Value);
			}
			else
			{
				// Used when a level gives no move limit.
				Info.TotalMovimentos = 100;
			}
			Objectives.Token1.Needed = XmlConvert.ToInt32(board.Attributes["token1"].Value);
			Objectives.Token2.Needed = XmlConvert.ToInt32(board.Attributes["token2"].Value);
			Objectives.Token3.Needed = XmlConvert.ToInt32(board.Attributes["token3"].Value);
			Objectives.Metal.Needed = XmlConvert.ToInt32(board.Attributes["metal"].Value);
			Objectives.GoldTile.Needed = XmlConvert.ToInt32(board.Attributes["goldtile"].Value);
			Objectives.Chests.Needed = XmlConvert.ToInt32(board.Attributes["chests"].Value);
			Objectives.Box.Needed = XmlConvert.ToInt32(board.Attributes["box"].Value);
			Objectives.Rock.Needed = XmlConvert.ToInt32(board.Attributes["rock"].Value);
			Objectives.Ice.Needed = XmlConvert.ToInt32(board.Attributes["ice"].Value);
			Objectives.Wood.Needed = XmlConvert.ToInt32(board.Attributes["wood"].Value);
			Objectives.Chain.Needed = XmlConvert.ToInt32(board.Attributes["chain"].Value);
		}

		XmlNodeList tokenList = doc.GetElementsByTagName("usabletoken");

		foreach (XmlNode token in tokenList as XmlNodeList)
		{
			AvailableTokens.Add(token.Attributes["name"].Value);
		}
		XmlNodeList tabs = doc.GetElementsByTagName("tab");

		// Sized after all board elements are read, so the position of the board element in the
		// file does not affect sizing.
		Tabs = new BoardTab[Info.TotalColunas, Info.TotalLinhas];

		foreach (XmlNode tab in tabs as XmlNodeList)
		{
			int coluna = XmlConvert.ToInt32(tab.Attributes["coluna"].Value);
			int linha = XmlConvert.ToInt32(tab.Attributes["linha"].Value);
			// In the tab flags, -1 means true; for example visible="-1" makes a playable tab and
			// "0" a hidden one.
			int visivel = XmlConvert.ToInt32(tab.Attributes["visible"].Value);
			int nospawn = XmlConvert.ToInt32(tab.Attributes["nospawn"].Value);
			int emptyatstart = XmlConvert.ToInt32(tab.Attributes["emptyatstart"].Value);
			int goldtile = XmlConvert.ToInt32(tab.Attributes["goldtile"].Value);
			int wood = XmlConvert.ToInt32(tab.Attributes["wood"].Value);
			string tokenName = tab.Attributes["token"].Value;
			string patter = tab.Attributes["presopattern"].Value;
			int metal = XmlConvert.ToInt32(tab.Attributes["metal"].Value);
			// Any nonzero metal value becomes 1, so "3" is stored as 1.
			if (metal != 0)
				metal = 1;
			// Tabs come from the BoardItems pool and are parented to the board, so they turn with
			// its transform.
			var newTab = PoolManager.Pools["BoardItems"].Spawn("Tab").GetComponent<BoardTab>();
			newTab.transform.parent = transform;
			newTab.Init(this, visivel == -1, coluna, linha, emptyatstart == -1, goldtile, wood == -1, metal, nospawn == -1, tokenName, patter);
			// Cells without a tab element stay null. The second CreateBorders pass and
			// FillWithTokens index Tabs without null checks, so each cell needs a tab element.
			Tabs[coluna, linha] = newTab;
		}

		tk2dSpriteCollectionData back =
			Resources.Load(Background, typeof (tk2dSpriteCollectionData)) as tk2dSpriteCollectionData;
		LevelInterface.instance.Background.SetSprite(back, Background);

		// Borders need the visibility of every tab; spawn tabs are set before tokens fill;
		// objectives start once tokens exist.
		CreateBorders();

		CreateSpawn();

		FillWithTokens();

		Objectives.Start();
		PowerUp.SetTokens();
	}

	/// <summary>
	/// Spawns a token on each tab that is visible, empty and not marked empty-at-start. The last
	/// column and the last row are not visited.
	/// </summary>
	private void FillWithTokens()
	{
		for (var c = 0; c < Info.TotalColunas - 1; c++)
			for (var r = 0; r < Info.TotalLinhas - 1; r++)
				if (Tabs[c, r].Visible)
					if (!Tabs[c, r].TemAlgo())
						if (!Tabs[c, r].Emptyatstart)
						{
							Tabs[c, r].SpawnToken();
						}
	}

	/// <summary>
	/// Returns null out of range and when TemAlgo(true) is false for the tab, so callers can pass
	/// offsets such as col+3 without checking bounds.
	/// </summary>
	public Token BoardTokenInColunaLinha(int col, int row)
	{
		if ((col >= 0) & (row >= 0) & (col <= Info.TotalColunas - 1) & (row <= Info.TotalLinhas - 1))
			if (Tabs[col, row].TemAlgo(true))
				return Tabs[col, row].Token;
		return null;
	}

	public BoardTab BoardTabinColunaLinha(int col, int row)
	{
		if ((col >= 0) & (row >= 0) & (col <= Info.TotalColunas - 1) & (row <= Info.TotalLinhas - 1))
			return Tabs[col, row];
		return null;
	}

	/// <summary>
	/// Scans from the last cell backward and breaks each run of three equal tokens (same spriteId
	/// and KeyIndex) going to higher columns or higher rows by retyping one of them.
	/// </summary>
	public void TrocaRepetidos()
	{
		for (int col = Info.TotalColunas - 1; col >= 0; col--)
			for (int lin = Info.TotalLinhas - 1; lin >= 0; lin--)
				if (Tabs[col, lin].Visible)
					if (!Tabs[col, lin].Emptyatstart)
						if (Tabs[col, lin].TemToken())
						{
							bool troca;
							do
							{
								troca = false;
								// A non-null result for col+1 and col+2 proves those cells are in
								// range, so the Tabs lookups just below cannot overrun.
								if (BoardTokenInColunaLinha(col + 1, lin) != null)
									if (BoardTokenInColunaLinha(col + 2, lin) != null)
										if (BoardTokenInColunaLinha(col + 1, lin).spriteId ==
											Tabs[col, lin].Token.spriteId)
											if (BoardTokenInColunaLinha(col + 2, lin).spriteId ==
												Tabs[col, lin].Token.spriteId)
												if (Tabs[col + 1, lin].KeyIndex == Tabs[col, lin].KeyIndex)
													if (Tabs[col + 2, lin].KeyIndex == Tabs[col, lin].KeyIndex)
													{
														// When the starting piece is a plain token, its
														// neighbor is retyped; otherwise the starting piece
														// is.
														if (Tabs[col, lin].Token.Info.TipoToken == TipoToken.Token)
														{
															Tabs[col + 1, lin].Token.TrocaTipo(string.Empty);
														}
														else
														{
															Tabs[col, lin].Token.TrocaTipo(string.Empty);
														}
														troca = true;
													}
								if (BoardTokenInColunaLinha(col, lin + 1) != null)
									if (BoardTokenInColunaLinha(col, lin + 2) != null)
										if (BoardTokenInColunaLinha(col, lin + 1).spriteId ==
											Tabs[col, lin].Token.spriteId)
											if (BoardTokenInColunaLinha(col, lin + 2).spriteId ==
												Tabs[col, lin].Token.spriteId)
												if (Tabs[col, lin + 1].KeyIndex == Tabs[col, lin].KeyIndex)
													if (Tabs[col, lin + 2].KeyIndex == Tabs[col, lin].KeyIndex)
													{
														if (Tabs[col, lin].Token.Info.TipoToken == TipoToken.Token)
														{
															Tabs[col, lin + 1].Token.TrocaTipo("");
														}
														else
														{
															Tabs[col, lin].Token.TrocaTipo(string.Empty);
														}
														troca = true;
													}
							} while (troca);
						}
	}

	/// <summary>
	/// Cells outside the grid count as empty, like hidden tabs, so edge tabs get outer borders.
	/// </summary>
	private bool EmptyTab(int Acol, int Arow)
	{
		if ((Acol > Info.TotalColunas - 1) | (Arow > Info.TotalLinhas - 1) | (Acol < 0) | (Arow < 0))
			return true;
		return !Tabs[Acol, Arow].Visible;
	}

	/// <summary>
	/// Cells outside the grid carry no border.
	/// </summary>
	private bool TemEstaBorda(string ABorda, int Acol, int Arow)
	{
		if ((Acol > Info.TotalColunas - 1) | (Arow > Info.TotalLinhas - 1) | (Acol < 0) | (Arow < 0))
			return false;

		return (Tabs[Acol, Arow].Border1 == ABorda) | (Tabs[Acol, Arow].Border2 == ABorda);
	}

	/// <summary>
	/// First pass: clears all border data, then gives each hidden tab a border code based on which
	/// of its four neighbors are playable. Second pass: sets corner flags on hidden tabs from the
	/// codes their neighbors carry.
	/// </summary>
	private void CreateBorders()
	{
		for (var c = 0; c <= Info.TotalColunas - 1; c++)
			for (var r = 0; r <= Info.TotalLinhas - 1; r++)
				if (Tabs[c, r] != null)
				{
					Tabs[c, r].Border1 = string.Empty;
					Tabs[c, r].Border2 = string.Empty;
					Tabs[c, r].Quina1 = false;
					Tabs[c, r].Quina2 = false;
					Tabs[c, r].Quina3 = false;
					Tabs[c, r].Quina4 = false;
					// Counter-rotates the second border sprite against the tab's own z angle; for
					// example, a tab at 90 ends up with 270.
					Tabs[c, r].border2Sprite.transform.localEulerAngles = new Vector3(
						Tabs[c, r].transform.localEulerAngles.x,
						Tabs[c, r].transform.localEulerAngles.y,
						360 - Tabs[c, r].transform.localEulerAngles.z);
					if (EmptyTab(c, r))
					{
						// The checks run in sequence and a later match overwrites Border1, so the
						// four-sided b9 case and the strip cases below win over the corner codes
						// above.
						if (!EmptyTab(c - 1, r))
							if (!EmptyTab(c, r + 1))
								if (EmptyTab(c + 1, r))
								{
									Tabs[c, r].Border1 = "b12";
								}
						if (EmptyTab(c - 1, r))
							if (!EmptyTab(c, r + 1))
								if (!EmptyTab(c + 1, r))
								{
									Tabs[c, r].Border1 = "b13";
								}


						if (!EmptyTab(c, r - 1))
							if (!EmptyTab(c + 1, r))
								if (EmptyTab(c, r + 1))
								{
									Tabs[c, r].Border1 = "b10";
								}
						if (!EmptyTab(c, r - 1))
							if (!EmptyTab(c - 1, r))
								if (EmptyTab(c, r + 1))
								{
									Tabs[c, r].Border1 = "b11";
								}


						if (!EmptyTab(c - 1, r))
							if (!EmptyTab(c, r + 1))
								if (!EmptyTab(c, r - 1))
									if (EmptyTab(c + 1, r))
									{
										Tabs[c, r].Border1 = "b16";
									}
						if (!EmptyTab(c + 1, r))
							if (!EmptyTab(c, r + 1))
								if (!EmptyTab(c, r - 1))
									if (EmptyTab(c - 1, r))
									{
										Tabs[c, r].Border1 = "b17";
									}


						if (!EmptyTab(c - 1, r))
							if (!EmptyTab(c, r + 1))
								if (!EmptyTab(c + 1, r))
									if (EmptyTab(c, r - 1))
									{
										Tabs[c, r].Border1 = "b14";
									}

						if (!EmptyTab(c - 1, r))
							if (!EmptyTab(c, r - 1))
								if (!EmptyTab(c + 1, r))
									if (EmptyTab(c, r + 1))
									{
										Tabs[c, r].Border1 = "b15";
									}

						if (!EmptyTab(c - 1, r))
							if (!EmptyTab(c + 1, r))
								if (!EmptyTab(c, r - 1))
									if (!EmptyTab(c, r + 1))
									{
										Tabs[c, r].Border1 = "b9";
									}


						// Strip cases: a hidden tab with both column neighbors empty and both row
						// neighbors playable gets b1 as Border1 and b2 as Border2; the column case
						// works the same way with b4 and b3.
						if (EmptyTab(c - 1, r) && EmptyTab(c + 1, r) && !EmptyTab(c, r - 1))
						{
							Tabs[c, r].Border1 = "b1";
							if (!EmptyTab(c, r + 1))
							{
								Tabs[c, r].Border2 = "b2";
							}
						}
						else if (EmptyTab(c - 1, r) && EmptyTab(c + 1, r) && !EmptyTab(c, r + 1))
						{
							Tabs[c, r].Border1 = "b2";
							if (!EmptyTab(c, r - 1))
							{
								Tabs[c, r].Border2 = "b1";
							}
						}
						else if (EmptyTab(c, r - 1) && EmptyTab(c, r + 1) && !EmptyTab(c - 1, r))
						{
							Tabs[c, r].Border1 = "b4";
							if (!EmptyTab(c + 1, r))
							{
								Tabs[c, r].Border2 = "b3";
							}
						}
						else if (EmptyTab(c, r - 1) && EmptyTab(c, r + 1) && !EmptyTab(c + 1, r))
						{
							Tabs[c, r].Border1 = "b3";
							if (!EmptyTab(c - 1, r))
							{
								Tabs[c, r].Border2 = "b4";
							}
						}
					}
				}
		// The codes from the first pass must all be set before any corner flag is worked out.
		for (var c = 0; c <= Info.TotalColunas - 1; c++)
			for (var r = 0; r <= Info.TotalLinhas - 1; r++)
				if (!Tabs[c, r].Visible)
				{
					// In C#, | binds tighter than &&, so each condition reads as (any code on the
					// first neighbor) && (any code on the second neighbor).
					if (TemEstaBorda("b3", c, r + 1) |
						TemEstaBorda("b13", c, r + 1) |
						TemEstaBorda("b14", c, r + 1) |
						TemEstaBorda("b17", c, r + 1) &&
						TemEstaBorda("b2", c + 1, r) |
						TemEstaBorda("b13", c + 1, r) |
						TemEstaBorda("b17", c + 1, r))
					{
						Tabs[c, r].Quina1 = true;
					}
					if (TemEstaBorda("b4", c, r + 1) |
						TemEstaBorda("b12", c, r + 1) |
						TemEstaBorda("b14", c, r + 1) |
						TemEstaBorda("b17", c, r + 1) &&
						TemEstaBorda("b2", c - 1, r) |
						TemEstaBorda("b12", c - 1, r) |
						TemEstaBorda("b16", c - 1, r))
					{
						Tabs[c, r].Quina4 = true;
					}
					if (TemEstaBorda("b1", c - 1, r) |
						TemEstaBorda("b11", c - 1, r) |
						TemEstaBorda("b16", c - 1, r) &&
						TemEstaBorda("b4", c, r - 1) |
						TemEstaBorda("b11", c, r - 1) |
						TemEstaBorda("b15", c, r - 1))
					{
						Tabs[c, r].Quina3 = true;
					}

					if (TemEstaBorda("b1", c + 1, r) |
						TemEstaBorda("b10", c + 1, r) |
						TemEstaBorda("b17", c + 1, r) &&
						TemEstaBorda("b3", c, r - 1) |
						TemEstaBorda("b10", c, r - 1) |
						TemEstaBorda("b15", c, r - 1))
					{
						Tabs[c, r].Quina2 = true;
					}
				}
	}

	/// <summary>
	/// Clears Spawn on the inner cells, then marks the first visible tab in each inner column, in
	/// row order, as that column's spawn tab.
	/// </summary>
	private void CreateSpawn()
	{
		bool hasActiveOne = false;

		// Covers columns 1 to TotalColunas-3 and rows 1 to TotalLinhas-3; on 9 by 9 that is 1 to
		// 6.
		for (int c = 1; c < Info.TotalColunas - 2; c++)
			for (int r = 1; r < Info.TotalLinhas - 2; r++)
				Tabs[c, r].Spawn = false;
		for (int c = 1; c < Info.TotalColunas - 2; c++)
		{
			hasActiveOne = false;
			for (int r = 1; r < Info.TotalLinhas - 2; r++)
			{
				if ((!hasActiveOne) && (Tabs[c, r].Visible))
				{
					// A NoSpawn tab still takes its column's single slot, so that column gets no
					// spawn tab.
					if (!Tabs[c, r].NoSpawn)
						Tabs[c, r].Spawn = true;
					hasActiveOne = true;
				}
			}
		}
	}

	/// <summary>
	/// True only when the tab is in range, visible and occupied, and its token allows falling
	/// through both PodeCair and Info.PodeCair. Any exception is logged with the coordinates and
	/// gives false.
	/// </summary>
	private bool TemObjetoPodeCair(int AColuna, int ALinha)
	{
		bool lResult = false;
		try
		{
			if ((AColuna <= Info.TotalColunas - 1) && (ALinha <= Info.TotalLinhas - 1))
				if (Tabs[AColuna, ALinha] != null)
				{
					BoardTab lTabAtual = Tabs[AColuna, ALinha];
					lResult = lTabAtual.Visible;
					lResult = lResult && (lTabAtual.TemAlgo());
					lResult = lResult && (lTabAtual.Token.PodeCair());
					lResult = lResult && (lTabAtual.Token.Info.PodeCair);
				}
		}
		catch
		{
			Debug.Log(AColuna + " - " + ALinha);
		}
		return lResult;
	}

	/// <summary>
	/// Moves falling tokens one cell at a time: straight to row+1 when that tab accepts them,
	/// otherwise sideways to a diagonal tab that accepts side entry. The whole grid is scanned
	/// again until a pass moves nothing.
	/// </summary>
	private void VerificaQuedas()
	{
		bool repeat = true;
		while (repeat)
		{
			repeat = false;
			for (int row = 0; row < Info.TotalLinhas - 2; row++)
			{
				// Row 0 is handled first, and within each row the columns run from the last one
				// down to 1.
				for (int col = Info.TotalColunas - 1; col > 0; col--)
				{
					if (TemObjetoPodeCair(col, row))
					{
						// This loop runs exactly once, for row+1 only.
						for (int tryRow = (row + 1); tryRow <= (row + 1); tryRow++)
						{
							if ((Tabs[col, tryRow].PodeCairAqui()))
							{
								DerrubaObjeto(Tabs[col, row].Token, col, (row + 1));
								repeat = true;
								// This break leaves only the one-step loop, so the diagonal checks
								// below run after a straight drop as well.
								break;
							}
							else if (Tabs[col, tryRow].Visible)
							{
								// A visible tab that is occupied and cannot be passed stops the
								// straight attempt.
								if (!Tabs[col, tryRow].TemObjectoPodePular())
								{
									break;
								}
							}
						}

						if (Tabs[col - 1, (row + 1)].PodeCairAqui())
							if (Tabs[col - 1, (row + 1)].PodeReceberEscorrendoLaterais())
							{
								DerrubaObjeto(Tabs[col, row].Token, (col - 1), (row + 1));
								repeat = true;
								// This break leaves the column loop; since repeat is set, the scan
								// restarts from row 0.
								break;
							}
						if (Tabs[col + 1, (row + 1)].PodeCairAqui())
							if (Tabs[col + 1, (row + 1)].PodeReceberEscorrendoLaterais())
							{
								DerrubaObjeto(Tabs[col, row].Token, (col + 1), (row + 1));
								repeat = true;
								break;
							}
					}
				}
			}
		}
	}

	/// <summary>
	/// A null token is ignored. Otherwise the token drops and rotation is locked for one second.
	/// </summary>
	private void DerrubaObjeto(Token AToken, int Col, int Row)
	{
		if (AToken != null)
		{
			AToken.Derruba(Col, Row);
			TimeBloqueiaRotacao = 1;
		}
	}

	private bool TemObjetoPodeEscorrerLaterais(int AColuna, int ALinha)
	{
		return TemObjetoPodeCair(AColuna, ALinha);
	}

	/// <summary>
	/// Only sets a target 90 degrees below the current angle; ControlRotation performs the turn.
	/// Neither turn method checks PodeRotacionar.
	/// </summary>
	internal void RotateLeft()
	{
		SoundManager.PlaySFX(SoundManager.Load("sfx-frame-show"), false, 0f, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
		desiredRotation = new Vector3(currentRotation.x, currentRotation.y, currentRotation.z - 90);
		Rotating = RotatingStatus.RotateLeft;
	}

	internal void RotateRight()
	{
		SoundManager.PlaySFX(SoundManager.Load("sfx-frame-show"), false, 0f, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
		desiredRotation = new Vector3(currentRotation.x, currentRotation.y, currentRotation.z + 90);
		Rotating = RotatingStatus.RotateRight;
	}

	/// <summary>
	/// True only when no turn is in progress and the drop lock has run out.
	/// </summary>
	public bool PodeRotacionar()
	{
		return Mathf.Approximately(desiredRotation.z, currentRotation.z) && (TimeBloqueiaRotacao <= 0);
	}

	public bool isPlaying()
	{
		return Status == BoardStatus.bsPlaying;
	}

	/// <summary>
	/// Collects every token on an occupied tab whose PodeCair is true, then swaps random distinct
	/// pairs until at most one token is left.
	/// </summary>
	public void Shuffle()
	{
		int c;
		int r;
		List<Token> TokensMexiveis = new List<Token>();
		for (c = Info.TotalColunas - 1; c >= 0; c--)
			for (r = Info.TotalLinhas - 1; r >= 0; r--)
				if (Tabs[c, r].TemAlgo())
					if (Tabs[c, r].Token.PodeCair())
					{
						TokensMexiveis.Add(Tabs[c, r].Token);
					}
		// With an odd count, one token stays where it is; for example, 5 tokens give 2 swaps.
		while (TokensMexiveis.Count > 1)
		{
			// Random.Range with int bounds excludes the maximum, so every index in the list can be
			// picked. Picking the same token twice just draws again.
			Token tokenA = TokensMexiveis[Random.Range(0,TokensMexiveis.Count)];
			Token tokenB = TokensMexiveis[Random.Range(0, TokensMexiveis.Count)];
			if (tokenA != tokenB)
			{
				TokensMexiveis.Remove(tokenA);
				TokensMexiveis.Remove(tokenB);
				tokenA.FazShuffleCom(tokenB);
			}
		}
		SoundManager.PlaySFX("sfx-shuffle-used", false, 0f, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
	}

	/// <summary>
	/// Returns true at the first possible match. OnlyCheck suppresses the arrow or glow, so callers
	/// can test whether any move exists.
	/// </summary>
	public bool ShowHint(bool OnlyCheck = false)
	{
		switch (this.MatchMode)
		{
			case MatchMode.mmSwap:
				foreach (var token in Token.TokenList)
				{
					if (!token.PodeFocar())
					{
						continue;
					}
					// For each free neighbor, it tests whether the token, moved there, would line
					// up with two tokens beyond it. For the right neighbor of (2,4), the pairs
					// tested are (4,4)-(5,4), (3,5)-(3,6), (3,3)-(3,2) and (3,3)-(3,5).
					if (TemAlgoLivraParaMover(BoardTokenInColunaLinha(token.Anexasdoem.Coluna + 1, token.Anexasdoem.Linha)))
					{
						if (token.CombinaCom(BoardTokenInColunaLinha(token.Anexasdoem.Coluna + 2, token.Anexasdoem.Linha),
											 BoardTokenInColunaLinha(token.Anexasdoem.Coluna + 3, token.Anexasdoem.Linha)))
						{
							if (!OnlyCheck)
							{
								LevelInterface.instance.HintArrow.Show(HintArrowDirection.Right, token.transform.position);
							}
							return true;
						}
						if (token.CombinaCom(BoardTokenInColunaLinha(token.Anexasdoem.Coluna + 1, token.Anexasdoem.Linha + 1),
											 BoardTokenInColunaLinha(token.Anexasdoem.Coluna + 1, token.Anexasdoem.Linha + 2))
							|| token.CombinaCom(BoardTokenInColunaLinha(token.Anexasdoem.Coluna + 1, token.Anexasdoem.Linha - 1),
												BoardTokenInColunaLinha(token.Anexasdoem.Coluna + 1, token.Anexasdoem.Linha - 2)))
						{
							if (!OnlyCheck)
							{
								LevelInterface.instance.HintArrow.Show(HintArrowDirection.Right, token.transform.position);
							}
							return true;
						}
						if (token.CombinaCom(BoardTokenInColunaLinha(token.Anexasdoem.Coluna + 1, token.Anexasdoem.Linha - 1),
											 BoardTokenInColunaLinha(token.Anexasdoem.Coluna + 1, token.Anexasdoem.Linha + 1)))
						{
							if (!OnlyCheck)
							{
								LevelInterface.instance.HintArrow.Show(HintArrowDirection.Right, token.transform.position);
							}
							return true;
						}
					}
					// Left neighbor: the row pair beyond, the pair going to higher or to lower rows in
					// that column, or one on each side.
					if (TemAlgoLivraParaMover(BoardTokenInColunaLinha(token.Anexasdoem.Coluna - 1, token.Anexasdoem.Linha)))
					{
						if (token.CombinaCom(BoardTokenInColunaLinha(token.Anexasdoem.Coluna - 2, token.Anexasdoem.Linha),
											 BoardTokenInColunaLinha(token.Anexasdoem.Coluna - 3, token.Anexasdoem.Linha)))
						{
							if (!OnlyCheck)
							{
								LevelInterface.instance.HintArrow.Show(HintArrowDirection.Left, token.transform.position);
							}
							return true;
						}
						if (token.CombinaCom(BoardTokenInColunaLinha(token.Anexasdoem.Coluna - 1, token.Anexasdoem.Linha + 1),
											 BoardTokenInColunaLinha(token.Anexasdoem.Coluna - 1, token.Anexasdoem.Linha + 2))
							|| token.CombinaCom(BoardTokenInColunaLinha(token.Anexasdoem.Coluna - 1, token.Anexasdoem.Linha - 1),
												BoardTokenInColunaLinha(token.Anexasdoem.Coluna - 1, token.Anexasdoem.Linha - 2)))
						{
							if (!OnlyCheck)
							{
								LevelInterface.instance.HintArrow.Show(HintArrowDirection.Left, token.transform.position);
							}
							return true;
						}
						if (token.CombinaCom(BoardTokenInColunaLinha(token.Anexasdoem.Coluna - 1, token.Anexasdoem.Linha - 1),
											 BoardTokenInColunaLinha(token.Anexasdoem.Coluna - 1, token.Anexasdoem.Linha + 1)))
						{
							if (!OnlyCheck)
							{
								LevelInterface.instance.HintArrow.Show(HintArrowDirection.Left, token.transform.position);
							}
							return true;
						}
					}
					// Lower-row neighbor: pairs along row r-1 are tested: two to the right (or the
					// column pair beyond), one on each side, or two to the left.
					if (TemAlgoLivraParaMover(BoardTokenInColunaLinha(token.Anexasdoem.Coluna, token.Anexasdoem.Linha - 1)))
					{
						if (token.CombinaCom(BoardTokenInColunaLinha(token.Anexasdoem.Coluna + 1, token.Anexasdoem.Linha - 1),
											 BoardTokenInColunaLinha(token.Anexasdoem.Coluna + 2, token.Anexasdoem.Linha - 1))
							|| token.CombinaCom(BoardTokenInColunaLinha(token.Anexasdoem.Coluna, token.Anexasdoem.Linha - 2),
												BoardTokenInColunaLinha(token.Anexasdoem.Coluna, token.Anexasdoem.Linha - 3)))
						{
							if (!OnlyCheck)
							{
								LevelInterface.instance.HintArrow.Show(HintArrowDirection.Up, token.transform.position);
							}
							return true;
						}
						if (token.CombinaCom(BoardTokenInColunaLinha(token.Anexasdoem.Coluna - 1, token.Anexasdoem.Linha - 1),
											 BoardTokenInColunaLinha(token.Anexasdoem.Coluna + 1, token.Anexasdoem.Linha - 1)))
						{
							if (!OnlyCheck)
							{
								LevelInterface.instance.HintArrow.Show(HintArrowDirection.Up, token.transform.position);
							}
							return true;
						}
						if (token.CombinaCom(BoardTokenInColunaLinha(token.Anexasdoem.Coluna - 1, token.Anexasdoem.Linha - 1),
											 BoardTokenInColunaLinha(token.Anexasdoem.Coluna - 2, token.Anexasdoem.Linha - 1)))
						{
							if (!OnlyCheck)
							{
								LevelInterface.instance.HintArrow.Show(HintArrowDirection.Up, token.transform.position);
							}
							return true;
						}
					}
					// Higher-row neighbor: the same three pairs along row r+1, and the column pair beyond.
					if (TemAlgoLivraParaMover(BoardTokenInColunaLinha(token.Anexasdoem.Coluna, token.Anexasdoem.Linha + 1)))
					{
						if (token.CombinaCom(BoardTokenInColunaLinha(token.Anexasdoem.Coluna + 1, token.Anexasdoem.Linha + 1),
											 BoardTokenInColunaLinha(token.Anexasdoem.Coluna + 2, token.Anexasdoem.Linha + 1))
							|| token.CombinaCom(BoardTokenInColunaLinha(token.Anexasdoem.Coluna, token.Anexasdoem.Linha + 2),
												BoardTokenInColunaLinha(token.Anexasdoem.Coluna, token.Anexasdoem.Linha + 3)))
						{
							if (!OnlyCheck)
							{
								LevelInterface.instance.HintArrow.Show(HintArrowDirection.Down, token.transform.position);
							}
							return true;
						}
						if (token.CombinaCom(BoardTokenInColunaLinha(token.Anexasdoem.Coluna - 1, token.Anexasdoem.Linha + 1),
											 BoardTokenInColunaLinha(token.Anexasdoem.Coluna + 1, token.Anexasdoem.Linha + 1)))
						{
							if (!OnlyCheck)
							{
								LevelInterface.instance.HintArrow.Show(HintArrowDirection.Down, token.transform.position);
							}
							return true;
						}
						if (token.CombinaCom(BoardTokenInColunaLinha(token.Anexasdoem.Coluna - 1, token.Anexasdoem.Linha + 1),
											 BoardTokenInColunaLinha(token.Anexasdoem.Coluna - 2, token.Anexasdoem.Linha + 1)))
						{
							if (!OnlyCheck)
							{
								LevelInterface.instance.HintArrow.Show(HintArrowDirection.Down, token.transform.position);
							}
							return true;
						}
					}
				}
				break;
			case MatchMode.mmChain:
			case MatchMode.mmPop:
				// SelecionaVizinhos fills TokensSelecionados, so the player's selection is saved
				// and put back on every exit.
				List<Token> backup = new List<Token>();
				backup.AddRange(TokensSelecionados);
				foreach (var token in Token.TokenList)
				{
					TokensSelecionados.Clear();
					token.SelecionaVizinhos();
					// A group of three or more linked tokens counts as a move.
					if (TokensSelecionados.Count >= 3)
					{
						if (!OnlyCheck)
						{
							foreach (var tokenX in TokensSelecionados)
							{
								tokenX.Anexasdoem.GlowAndTreme();
							}
						}
						TokensSelecionados.Clear();
						TokensSelecionados.AddRange(backup);
						return true;
					}
				}
				TokensSelecionados.Clear();
				TokensSelecionados.AddRange(backup);
				break;
			// Any other mode, including mmToChoose set in Awake, throws.
			default:
				throw new ArgumentOutOfRangeException();
		}
		return false;
	}

	/// <summary>
	/// Unity's object bool conversion makes a null or destroyed token count as not free. The token
	/// must also be able to fall and have an empty PresoPattern.
	/// </summary>
	private bool TemAlgoLivraParaMover(Token boardTokenInColunaLinha)
	{
		return boardTokenInColunaLinha && boardTokenInColunaLinha.Info.PodeCair &&
			   boardTokenInColunaLinha.PresoPattern == string.Empty;
	}

	/// <summary>
	/// Only tabs that show something fade. The value passed grows with distance from (1,7); for
	/// example, a tab at (4,3) is 5 away and gets 0.5.
	/// </summary>
	public void FadeIn()
	{
		foreach (BoardTab Tab in Tabs)
		{
			if (Tab.Visible || Tab.Border1 != string.Empty || Tab.Border2 != string.Empty || Tab.Quina1 || Tab.Quina2 || Tab.Quina3 || Tab.Quina4)
			{
				Tab.FadeIn(Vector2.Distance(new Vector2(Tab.Coluna, Tab.Linha), new Vector2(1, 7)) / ((10)));
			}
		}
	}

	public void FadeOut()
	{
		foreach (BoardTab Tab in Tabs)
		{
			if (Tab.Visible || Tab.Border1 != string.Empty || Tab.Border2 != string.Empty || Tab.Quina1 || Tab.Quina2 || Tab.Quina3 || Tab.Quina4)
			{
				// The reference point is column TotalColunas, row 7; on a 9-column board, a tab at
				// (9,7) gets 0.
				Tab.FadeOut(Vector2.Distance(new Vector2(Tab.Coluna, Tab.Linha), new Vector2(Info.TotalColunas, 7)) / ((10)));
			}
		}
	}

	/// <summary>
	/// Until this is called, Update skips hints, falls, matches and completion, and FixedUpdate
	/// skips rotation.
	/// </summary>
	public void StartGame()
	{
		Status = BoardStatus.bsPlaying;
	}
}

}
