/*
 * Runs one pooled board piece from spawn to despawn, sharing state with the static Board.board and
 * with other pieces through the static TokenList. Mouse and touch handlers turn taps and drags
 * into a selection on the board, then start a swap, or commit a chain or pop group through
 * FazCombinacao. Update moves the piece toward the world position of the tab it is attached to,
 * fades it in while Aparecendo and out while Morrendo, and counts down EmMovimento, TempoParado
 * and TweenTickCount. Those counters decide whether the piece may be focused, matched or dropped.
 * BeforeDespawn and OnDespawned then update the tiles under the piece, the level objectives and
 * power-up charges.
 */
using System;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

namespace Match3Board
{
    /// <summary>
    /// Each piece is reused by the "BoardItems" pool, so per-life state is reset in OnSpawned and
    /// its lists are cleared in OnDespawned rather than reallocated.
    /// </summary>
    public class Token : MonoBehaviour
    {
        /// <summary>
        /// Pieces this one matches with. CheckCombinandoCom fills it in swap mode, and the chain
        /// and pop handlers copy the board selection into it. FazCombinacao reads the list of every
        /// piece named here.
        /// </summary>
        [SerializeField] private List<Token> CombinandoCom;
        /// <summary>
        /// Frame countdown. Update takes one off per playing frame, and any value above zero makes
        /// PodeFocar and PodeCair false. It is set to 1 on every frame the piece still slides, 2 on
        /// spawn and 5 whenever it is attached to a tab.
        /// </summary>
        public int EmMovimento;
        public TokenInfo Info;
        /// <summary>
        /// Set by Mata. While true, Update lowers Alpha and despawns the piece at zero.
        /// MorrendoDevagar quarters that fade rate.
        /// </summary>
        public bool Morrendo;
        public bool MorrendoDevagar;
        public tk2dSprite PresoSprite;
        /// <summary>
        /// While true, Update skips the vertical slide and the piece can be neither matched nor
        /// dropped. StopBounce clears it.
        /// </summary>
        public bool Quicando;
        public ScaleUpDown ScaleUpDown;
        public tk2dClippedSprite Shine;
        /// <summary>
        /// Seconds since the piece last moved. It is reset to 0 on each sliding frame and set to -1
        /// by a swap. Update raises the board's check flags when it crosses 0.2, and
        /// TokenAcabouMover picks the piece with the lowest value.
        /// </summary>
        public float TempoParado;
        /// <summary>
        /// Every spawned piece, added in OnSpawned and removed in OnDespawned. RandomToken also
        /// prunes destroyed entries.
        /// </summary>
        public static List<Token> TokenList = new List<Token>();
        /// <summary>
        /// Copied from the sprite by TrocaTipo. It is the value compared in every colour match,
        /// flood fill and chain check.
        /// </summary>
        public int spriteId;
        public tk2dSprite tokenSprite;
        public tk2dSprite arrowSprite;
        private bool _blocked;
        /// <summary>
        /// Set by Derruba. When the vertical slide lands while this is set, NeedCheckPrecisaQuicar
        /// becomes 2 and the flag is cleared.
        /// </summary>
        private bool Caindo;
        private List<Token> CombinandoComColuna;
        private List<Token> CombinandoComLinha;

        /// <summary>
        /// Partner of a running shuffle, linked both ways. While it is set, Update leaves the
        /// transform to the shuffle tween.
        /// </summary>
        private Token FazendoShuffleCom;
        /// <summary>
        /// Partner of a running swap, linked both ways by TrocaPosicoes and read back in
        /// AcabouSwap.
        /// </summary>
        private Token FazendoSwapCom;

        /// <summary>
        /// Keeps BeforeDespawn from breaking the wood, metal or gold under the tab more than once
        /// per life. CheckPreso sets it too, so a piece that lost an overlay breaks nothing under
        /// it later in that life.
        /// </summary>
        private bool JaQuebrouCoisasEmbaixo;
        private float MovimentoTime;
        private int NeedCheckPrecisaQuicar;

        /// <summary>
        /// Extra Z angle added in FixedUpdate. The bomb-creation tween drives it from 0 to 360
        /// through TweenRotation.
        /// </summary>
        private float Rotation;
        /// <summary>
        /// "bomb" makes OnDespawned spawn a bomb on the tab this piece last sat on.
        /// </summary>
        private string SpawnAoMorrer;
        private TokenSelecionadoEffect _TokenSelecionadoEffect;

        /// <summary>
        /// Own fade factor from 0 to 1, multiplied by the tab sprite's alpha in Update.
        /// </summary>
        public float Alpha = 1;
        public bool Aparecendo = true;
        /// <summary>
        /// Piece that FixedUpdate shakes gently whenever no tween holds it.
        /// </summary>
        public static Token TokenFocoPoder = null;
        [SerializeField] private BoardTab _anexasdoem;
        /// <summary>
        /// Tab held before the last assignment to Anexasdoem. OnDespawned reads it after Despawn
        /// has already detached the piece.
        /// </summary>
        [SerializeField] private BoardTab _lastanexasdoem;
        private string _presoPattern = String.Empty;
        private Transform _transform;
        public float ShinePos = -1f;
        /// <summary>
        /// Seconds a tween still owns the transform. Update subtracts deltaTime without a floor,
        /// and PodeCair stays false while it is above zero.
        /// </summary>
        public float TweenTickCount;

        /// <summary>
        /// Keeps the two-way link between piece and tab. The old tab is released only when a
        /// different tab is assigned, so assigning the same tab again keeps its link.
        /// </summary>
        public BoardTab Anexasdoem
        {
            get { return _anexasdoem; }
            set
            {
                // Saved even when the new value is null. A second null assignment therefore
                // overwrites the saved tab with null.
                _lastanexasdoem = _anexasdoem;
                if (_anexasdoem != null && _anexasdoem != value)
                {
                    _anexasdoem.Token = null;
                }
                _anexasdoem = value;
                if (_anexasdoem != null)
                {
                    _anexasdoem.Token = this;
                        //O token que estiver anexado em algum TabBoard não pode cair
                    EmMovimento = 5;
                }
            }
        }

        public int CombinandoComTotal
        {
            get { return CombinandoCom.Count; }
        }

        /// <summary>
        /// An empty string means no ice or chain overlay. Any other value shows PresoSprite with
        /// that sprite name.
        /// </summary>
        public string PresoPattern
        {
            get { return _presoPattern; }
            set
            {
                _presoPattern = value;
                PresoSprite.gameObject.SetActive(_presoPattern != String.Empty);
                if (_presoPattern != String.Empty)
                {
                    PresoSprite.SetSprite(_presoPattern);
                }
            }
        }

        /// <summary>
        /// Setting it true lifts a negative TweenTickCount to 0. The forced kill in Update, which
        /// fires below -5, then counts about five seconds from now rather than firing at once
        /// because of time already elapsed.
        /// </summary>
        public bool Blocked
        {
            get { return _blocked; }
            set
            {
                _blocked = value;
                if (_blocked && TweenTickCount < 0)
                {
                    TweenTickCount = 0;
                }
            }
        }


        /// <summary>
        /// Caches components and allocates the three lists once per instance. The pool reuses them
        /// across lives.
        /// </summary>
        private void Awake()
        {
            ScaleUpDown = gameObject.GetComponent<ScaleUpDown>();
            _TokenSelecionadoEffect = gameObject.GetComponent<TokenSelecionadoEffect>();
            tokenSprite = gameObject.GetComponent<tk2dSprite>();
            CombinandoCom = new List<Token>();
            CombinandoComLinha = new List<Token>();
            CombinandoComColuna = new List<Token>();
            _transform = transform;
        }


        private void Start()
        {
            Shine.gameObject.SetActive(false);
        }

        /// <summary>
        /// Blasts a plus shape of radius two plus the bomb's own tab, nine tabs in all, once per
        /// life because of the Morrendo guard. Example: a bomb at column 4, row 3 reaches columns
        /// 2, 3, 5 and 6 on row 3, rows 1, 2, 4 and 5 on column 4, and itself.
        /// </summary>
        private void ExplodeBomb()
        {
            if (!Morrendo)
            {
                var targets = new List<BoardTab>();

                targets.Add(Board.board.BoardTabinColunaLinha(Anexasdoem.Coluna - 1, Anexasdoem.Linha));
                targets.Add(Board.board.BoardTabinColunaLinha(Anexasdoem.Coluna - 2, Anexasdoem.Linha));
                targets.Add(Board.board.BoardTabinColunaLinha(Anexasdoem.Coluna + 1, Anexasdoem.Linha));
                targets.Add(Board.board.BoardTabinColunaLinha(Anexasdoem.Coluna + 2, Anexasdoem.Linha));
                targets.Add(Board.board.BoardTabinColunaLinha(Anexasdoem.Coluna, Anexasdoem.Linha - 1));
                targets.Add(Board.board.BoardTabinColunaLinha(Anexasdoem.Coluna, Anexasdoem.Linha - 2));
                targets.Add(Board.board.BoardTabinColunaLinha(Anexasdoem.Coluna, Anexasdoem.Linha + 1));
                targets.Add(Board.board.BoardTabinColunaLinha(Anexasdoem.Coluna, Anexasdoem.Linha + 2));
                targets.Add(Board.board.BoardTabinColunaLinha(Anexasdoem.Coluna, Anexasdoem.Linha));
                Anexasdoem.FallBlockedTickCount = 1;
                // Entries that are null or not Visible are skipped. The others have their
                // unprisoned pieces Blocked at once, so those pieces cannot be matched or fall
                // during the 0.2 s before ExplodeWithBomb runs on each tab.
                for (int index = 0; index < targets.Count; index++)
                {
                    BoardTab boardTab = targets[index];
                    if (boardTab && boardTab.Visible)
                    {
                        if (boardTab.Token != null && boardTab.Token.PresoPattern == String.Empty)
                        {
                            boardTab.Token.Blocked = true;
                        }
                        boardTab.Invoke("ExplodeWithBomb", 0.2f);
                    }
                }

                PoolManager.Pools["BoardItems"].Spawn("bomb_explode", transform.position, Quaternion.identity);
                // After this the piece is a plain Token, so a later Mata on it no longer calls
                // ExplodeBomb, and BeforeDespawn treats it as a plain piece.
                Info.TipoToken = TipoToken.Token;
                Anexasdoem.ExplodeWithBomb();
                SoundManager.PlaySFX("sfx-bomb-explode");
            }
        }

        /// <summary>
        /// Clears per-life state left by the previous use of a pooled instance. EmMovimento 2 keeps
        /// the piece unmatchable for its first two playing frames.
        /// </summary>
        public void OnSpawned()
        {
            transform.eulerAngles = Vector3.zero;
            transform.localScale = Vector3.one;
            EmMovimento = 2;
            TempoParado = 0;
            Board.board.NeedCheckQuedas = true;
            tokenSprite.SortingOrder = 5;
            Aparecendo = true;
            Morrendo = false;
            MorrendoDevagar = false;
            Blocked = false;
            TokenList.Add(this);
            tokenSprite.transform.localScale = Vector3.one;
            JaQuebrouCoisasEmbaixo = false;
            SpawnAoMorrer = string.Empty;

            Rotation = 0;
        }

        /// <summary>
        /// Credits objectives by comparing the current sprite name with the three goal sprite names
        /// and "box1", and by checking for the Rock type. One piece adds to every counter whose
        /// name matches.
        /// </summary>
        public void OnDespawned()
        {
            Board.board.NeedCheckQuedas = true;
            if (Board.board.Objectives.Token1SpriteName == tokenSprite.CurrentSprite.name)
            {
                Board.board.Objectives.Token1.Value++;
            }
            if (Board.board.Objectives.Token2SpriteName == tokenSprite.CurrentSprite.name)
            {
                Board.board.Objectives.Token2.Value++;
            }
            if (Board.board.Objectives.Token3SpriteName == tokenSprite.CurrentSprite.name)
            {
                Board.board.Objectives.Token3.Value++;
            }
            if (tokenSprite.CurrentSprite.name == "box1")
            {
                Board.board.Objectives.Box.Value++;
            }
            if (Info.TipoToken == TipoToken.Rock)
            {
                Board.board.Objectives.Rock.Value++;
            }
            // Must run before Anexasdoem is cleared below. That assignment would overwrite
            // _lastanexasdoem with null, and the bomb would then have no tab to spawn on.
            if (SpawnAoMorrer == "bomb")
            {
                Board.board.Tabs[_lastanexasdoem.Coluna, _lastanexasdoem.Linha].SpawnToken(true, TipoToken.Bomb);
            }
            Anexasdoem = null;
            CombinandoCom.Clear();
            CombinandoComColuna.Clear();
            CombinandoComLinha.Clear();
            TokenList.Remove(this);
        }

        /// <summary>
        /// Picks a random piece for which PodeCair is true, preferring pieces that sit on wood,
        /// metal or gold tiles. Callers need at least one such piece: with none, the fallback
        /// indexes an empty list.
        /// </summary>
        public static Token RandomToken()
        {
            var available = new List<Token>();
            // Runs backwards so that RemoveAt does not shift entries not yet visited.
            for (int count = TokenList.Count - 1; count >= 0; count--)
            {
                Token token = TokenList[count];
                if (!token)
                {
                    TokenList.RemoveAt(count);
                }
                else if (token.PodeCair())
                {
                    available.Add(token);
                }
            }
            var tokenFinal = new List<Token>();
            foreach (Token token in available)
            {
                if (token.Anexasdoem.Wood || token.Anexasdoem.MetalTile>0 || token.Anexasdoem.GoldTile>0)
                {
                    tokenFinal.Add(token);
                }
            }
            if (tokenFinal.Count > 0)
            {
                return tokenFinal[UnityEngine.Random.Range(0, tokenFinal.Count)];
            }
            return available[UnityEngine.Random.Range(0, available.Count)];
        }


        /// <summary>
        /// Unity calls this when the collider is pressed. A bomb tap is handled first; a bomb that
        /// explodes skips the mode switch below.
        /// </summary>
        private void OnMouseDown()
        {
            // Ignores presses while more than one finger touches the screen, for example during a
            // pinch zoom.
            if (Input.touchCount > 1) return; //para evitar o dedo gordo do zoom enganar o mouse

            if (Info.TipoToken == TipoToken.Bomb)
            {
                // A second tap on the already selected bomb, or any tap in pop mode, detonates it.
                // Otherwise the bomb becomes the selection and any chain is dropped.
                if (Board.board.TokenSelecionado == this || Main.main.player.MatchMode == MatchMode.mmPop)
                {
                    ExplodeBomb();
                    return;
                }
                else
                {
                    Board.board.TokenSelecionado = this;
                    Board.board.TokensSelecionados.Clear();
                }
            }
            switch (Board.board.MatchMode)
            {
                case MatchMode.mmSwap:
                    // Swap mode: the first valid tap selects a piece. A tap on one of its four
                    // orthogonal neighbours swaps the two and clears the selection, and a tap
                    // anywhere else moves the selection.
                    if (PodeFocar())
                    {
                        if (Board.board.TokenSelecionado == null)
                        {
                            Board.board.TokenSelecionado = this;
                        }
                        else if (EstaDoLadinho(Board.board.TokenSelecionado))
                        {
                            TrocaPosicoes(Board.board.TokenSelecionado);
                            Board.board.TokenSelecionado = null;
                        }
                        else
                        {
                            Board.board.TokenSelecionado = this;
                        }
                    }
                    break;

                case MatchMode.mmChain:
                    // Chain mode: tapping the last piece of a chain of three or more commits it.
                    // Any other tap starts a new chain from this piece.
                    if (Board.board.TokensSelecionados.Count >= 3 &&
                        Board.board.TokensSelecionados[Board.board.TokensSelecionados.Count - 1] == this)
                    {
                        CombinandoCom.AddRange(Board.board.TokensSelecionados);
                        Board.board.TokensSelecionados[Board.board.TokensSelecionados.Count - 1].TempoParado = 0;
                        Board.board.NeedCheckQuedas = true;
                        FazCombinacao();
                        Board.board.Statistics.Movements++;
                    }
                    else
                    {
                        Board.board.TokensSelecionados.Clear();
                        Board.board.TokensSelecionados.Add(this);
                    }
                    break;

                // Pop mode: the tap rebuilds the flood-fill group through OnMouseEnter and commits
                // it when it holds three or more pieces. Taps are ignored while a power-up is
                // armed.
                case MatchMode.mmPop:
                    if (UsePowerUp.PoderSelecionado == null)
                    {
                        OnMouseEnter();
                        if (Board.board.TokensSelecionados.Count >= 3)
                        {
                            CombinandoCom.AddRange(Board.board.TokensSelecionados);
                            TempoParado = 0;
                            Board.board.NeedCheckQuedas = true;
                            Board.board.Statistics.Movements++;
                            FazCombinacao();
                        }
                        else
                        {
                            SoundManager.PlaySFX(SoundManager.Load("sfx-wrong-move"));
                        }
                    }
                    break;

                default:
                    // Thrown for any MatchMode value without a case above.
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// In swap mode, hovering moves the focus marker. With the button held, entering an
        /// orthogonal neighbour of the selected piece swaps them, and entering a non-neighbour
        /// returns before the marker moves.
        /// </summary>
        private void OnMouseEnter()
        {
            switch (Board.board.MatchMode)
            {
                case MatchMode.mmSwap:
                    if (PodeFocar())
                    {
                        ShinePos = 0;
                        if (Input.GetMouseButton(0) && Board.board.TokenSelecionado != null &&
                            Board.board.TokenSelecionado != this)
                        {
                            if (EstaDoLadinho(Board.board.TokenSelecionado))
                            {
                                TrocaPosicoes(Board.board.TokenSelecionado);
                                Board.board.TokenSelecionado = null;
                            }
                            else
                            {
                                return;
                            }
                        }
                        Board.board.TokenEmFoco = this;
                        Board.board.Foco.transform.position = transform.position;
                        Board.board.Foco.GetComponent<Renderer>().enabled = true;
                    }
                    break;
                case MatchMode.mmChain:
                    if (Board.board.TokensSelecionados.Count > 0)
                    {
                        if (!Board.board.TokensSelecionados.Contains(this))
                        {
                            Token lastToken = Board.board.TokensSelecionados[Board.board.TokensSelecionados.Count - 1];
                            // A piece joins the chain only if its spriteId equals the first
                            // chained piece's, or if it is a bomb, and only if it is orthogonally
                            // next to the current last piece.
                            if (Board.board.TokensSelecionados[0].spriteId == spriteId ||
                                Info.TipoToken == TipoToken.Bomb)
                            {
                                if (EstaDoLadinho(lastToken))
                                {
                                    lastToken.arrowSprite.gameObject.SetActive(true);
                                    // The arrow on the previous last piece points toward this one:
                                    // 0° and +25 on x when this piece is one column right, 180°
                                    // when one column left, 270° when one row up and 90° when one
                                    // row down. These are the same neighbour offsets that
                                    // EstaDoLadinho accepts.
                                    if (lastToken.Anexasdoem.Coluna == Anexasdoem.Coluna - 1)
                                    {
                                        lastToken.arrowSprite.transform.localEulerAngles = new Vector3(0, 0, 0);
                                        lastToken.arrowSprite.transform.localPosition = new Vector3(25, 0, 0);
                                    }
                                    if (lastToken.Anexasdoem.Coluna == Anexasdoem.Coluna + 1)
                                    {
                                        lastToken.arrowSprite.transform.localEulerAngles = new Vector3(0, 0, 180);
                                        lastToken.arrowSprite.transform.localPosition = new Vector3(-25, 0, 0);
                                    }
                                    if (lastToken.Anexasdoem.Linha == Anexasdoem.Linha - 1)
                                    {
                                        lastToken.arrowSprite.transform.localEulerAngles = new Vector3(0, 0, 270);
                                        lastToken.arrowSprite.transform.localPosition = new Vector3(0, -25, 0);
                                    }
                                    if (lastToken.Anexasdoem.Linha == Anexasdoem.Linha + 1)
                                    {
                                        lastToken.arrowSprite.transform.localEulerAngles = new Vector3(0, 0, 90);
                                        lastToken.arrowSprite.transform.localPosition = new Vector3(0, 25, 0);
                                    }
                                    Board.board.TokensSelecionados.Add(this);
                                }
                            }
                        }
                        else
                        {
                            // Entering a piece already in the chain cuts off everything after it.
                            // Example: with [A,B,C,D], entering B gives RemoveRange(2,2) and
                            // leaves [A,B].
                            int index = Board.board.TokensSelecionados.IndexOf(this);
                            Board.board.TokensSelecionados.RemoveRange(index + 1,
                                Board.board.TokensSelecionados.Count - index - 1);
                        }
                    }
                    break;

                case MatchMode.mmPop:
                    // Rebuilds the group from scratch on every hover. Bombs skip the flood fill,
                    // so for them the list stays empty, and any group under three pieces is
                    // dropped so nothing shows as selected.
                    Board.board.TokensSelecionados.Clear();
                    if (Info.TipoToken != TipoToken.Bomb)
                    {
                        SelecionaVizinhos();
                    }
                    if (Board.board.TokensSelecionados.Count < 3)
                    {
                        Board.board.TokensSelecionados.Clear();
                    }
                    break;
            }
        }

        /// <summary>
        /// When a Katana, Kunai or Dragon power-up is armed, this piece becomes its target before
        /// the power-up is used.
        /// </summary>
        private void OnMouseUp()
        {
            if (UsePowerUp.PoderSelecionado != null)
            {
                switch (UsePowerUp.PoderSelecionado.PowerUp.PowerType)
                {
                    case PowerType.Katana:
                        Board.board.TokenEmFoco = this;
                        UsePowerUp.PoderSelecionado.UseSelectedPower();
                        break;

                    case PowerType.Kunai:
                        Board.board.TokenEmFoco = this;
                        UsePowerUp.PoderSelecionado.UseSelectedPower();
                        break;

                    case PowerType.Dragon:
                        Board.board.TokenEmFoco = this;
                        UsePowerUp.PoderSelecionado.UseSelectedPower();
                        break;
                }
            }
            // In chain mode, releasing over any piece commits a chain of three or more. This
            // happens alongside the commit done by tapping the last piece in OnMouseDown.
            if (Board.board.MatchMode == MatchMode.mmChain)
            {
                if (Board.board.TokensSelecionados.Count >= 3)
                {
                    CombinandoCom.AddRange(Board.board.TokensSelecionados);
                    Board.board.TokensSelecionados[Board.board.TokensSelecionados.Count - 1].TempoParado = 0;
                    Board.board.NeedCheckQuedas = true;
                    FazCombinacao();
                    Board.board.Statistics.Movements++;
                }
            }
        }

        private void OnMouseExit()
        {
            switch (Board.board.MatchMode)
            {
                case MatchMode.mmSwap:
                    Board.board.TokenEmFoco = null;
                    Board.board.Foco.GetComponent<Renderer>().enabled = false;
                    break;
                case MatchMode.mmChain:
                    break;
                case MatchMode.mmPop:
                    Board.board.TokensSelecionados.Clear();
                    break;
            }
        }

        /// <summary>
        /// Recursive flood fill over the four orthogonal neighbours with the same spriteId. The
        /// Contains check stops revisits, so each connected piece is added once, whether it is
        /// moving, blocked or prisoned.
        /// </summary>
        public void SelecionaVizinhos()
        {
            if (!Board.board.TokensSelecionados.Contains(this))
            {
                Board.board.TokensSelecionados.Add(this);
                Token token = Board.board.BoardTokenInColunaLinha(Anexasdoem.Coluna - 1, Anexasdoem.Linha);
                if (token && token.spriteId == spriteId)
                {
                    token.SelecionaVizinhos();
                }
                token = Board.board.BoardTokenInColunaLinha(Anexasdoem.Coluna + 1, Anexasdoem.Linha);
                if (token && token.spriteId == spriteId)
                {
                    token.SelecionaVizinhos();
                }
                token = Board.board.BoardTokenInColunaLinha(Anexasdoem.Coluna, Anexasdoem.Linha - 1);
                if (token && token.spriteId == spriteId)
                {
                    token.SelecionaVizinhos();
                }
                token = Board.board.BoardTokenInColunaLinha(Anexasdoem.Coluna, Anexasdoem.Linha + 1);
                if (token && token.spriteId == spriteId)
                {
                    token.SelecionaVizinhos();
                }
            }
        }

        /// <summary>
        /// Swaps tab ownership first, so Update and later match checks already see the new
        /// positions, then tweens both pieces over 0.2 s.
        /// </summary>
        private void TrocaPosicoes(Token trocaCom, bool Voltando = false)
        {
            FazendoSwapCom = trocaCom;
            trocaCom.FazendoSwapCom = this;
            trocaCom.TempoParado = -1;
            TempoParado = -1;
            BoardTab board1 = trocaCom.Anexasdoem;
            BoardTab board2 = Anexasdoem;
            // Both links are cleared before the new ones are set. Otherwise the second assignment
            // would see its old tab differ from the new one and null the link the first assignment
            // had just made.
            trocaCom.Anexasdoem = null;
            Anexasdoem = null;
            Anexasdoem = board1;
            trocaCom.Anexasdoem = board2;
            // A forward swap counts as a move and a reverted one takes it back, so a rejected swap
            // leaves Movements unchanged.
            if (!Voltando)
            {
                Board.board.Statistics.Movements++;
            }
            else
            {
                Board.board.Statistics.Movements--;
            }
            if (!Voltando)
            {
                // Only the forward tween calls AcabouSwap on completion. The swap-back has no
                // callback, so a rejected swap cannot bounce forever.
                LeanTween.move(gameObject, trocaCom.gameObject.transform.position, .2f).setEase(
                    LeanTweenType.easeOutSine).
                    setOnComplete(AcabouSwap);
            }
            else
            {
                LeanTween.move(gameObject, trocaCom.gameObject.transform.position, .2f).setEase(LeanTweenType.easeOutSine);
            }
            LeanTween.move(trocaCom.gameObject, gameObject.transform.position, .2f).setEase(LeanTweenType.easeOutSine);
            TweenTickCount = 0.2f;
        }

        /// <summary>
        /// Runs when the forward swap tween ends. With no match on either side, a bomb in the pair
        /// detonates in place; otherwise the pair swaps back with the wrong-move sound.
        /// </summary>
        private void AcabouSwap()
        {
            CheckCombinandoCom();
            FazendoSwapCom.CheckCombinandoCom();
            if (CombinandoComTotal == 0 && FazendoSwapCom.CombinandoComTotal == 0)
            {
                if (Info.TipoToken == TipoToken.Bomb)
                {
                    ExplodeBomb();
                }
                else if (FazendoSwapCom.Info.TipoToken == TipoToken.Bomb)
                {
                    FazendoSwapCom.ExplodeBomb();
                }
                else
                {
                    TrocaPosicoes(FazendoSwapCom, true);
                    FazendoSwapCom.FazendoSwapCom = null;
                    FazendoSwapCom = null;
                    SoundManager.PlaySFX(SoundManager.Load("sfx-wrong-move"));
                }
            }
            else
            {
                // On a match, both lists are cleared here and NeedCheckCombinations is raised
                // instead of calling FazCombinacao directly.
                FazendoSwapCom.CombinandoCom.Clear();
                CombinandoCom.Clear();
                FazendoSwapCom.FazendoSwapCom = null;
                FazendoSwapCom = null;
                Board.board.NeedCheckCombinations = true;
            }
        }

        /// <summary>
        /// True only for the four orthogonal neighbours. It is false for diagonals, for the same
        /// tab, and for a null or unattached piece.
        /// </summary>
        private bool EstaDoLadinho(Token tokenSelecionado)
        {
            if (tokenSelecionado == null || !tokenSelecionado.Anexasdoem)
            {
                return false;
            }
            return tokenSelecionado.Anexasdoem.Coluna == Anexasdoem.Coluna &&
                   tokenSelecionado.Anexasdoem.Linha == Anexasdoem.Linha - 1 ||
                   tokenSelecionado.Anexasdoem.Coluna == Anexasdoem.Coluna - 1 &&
                   tokenSelecionado.Anexasdoem.Linha == Anexasdoem.Linha ||
                   tokenSelecionado.Anexasdoem.Coluna == Anexasdoem.Coluna &&
                   tokenSelecionado.Anexasdoem.Linha == Anexasdoem.Linha + 1 ||
                   tokenSelecionado.Anexasdoem.Coluna == Anexasdoem.Coluna + 1 &&
                   tokenSelecionado.Anexasdoem.Linha == Anexasdoem.Linha;
        }

        /// <summary>
        /// Only in swap mode. Each of the four scans walks outward from this piece and stops at the
        /// first tab that does not hold a matchable piece of the same spriteId. Column scans cover
        /// indexes 1 to TotalColunas-2 and row scans 1 to TotalLinhas-2.
        /// </summary>
        public void CheckCombinandoCom()
        {
            if (Board.board.MatchMode == MatchMode.mmSwap)
            {
                CombinandoCom.Clear();
                CombinandoComColuna.Clear();
                CombinandoComLinha.Clear();
                BoardTab tab;
                for (int coluna = Anexasdoem.Coluna - 1; coluna > 0; coluna--)
                {
                    tab = Board.board.Tabs[coluna, Anexasdoem.Linha];
                    if (tab.TemAlgo(false) && tab.Token.PodeCombinar() && tab.Token.spriteId == spriteId)
                    {
                        CombinandoComColuna.Add(tab.Token);
                        if (tab.Token.Aparecendo)
                        {
                            tab.Token.Aparecendo = false;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                for (int coluna = Anexasdoem.Coluna + 1; coluna < Board.board.Info.TotalColunas - 1; coluna++)
                {
                    tab = Board.board.Tabs[coluna, Anexasdoem.Linha];
                    if (tab.TemAlgo(false) && tab.Token.PodeCombinar() && tab.Token.spriteId == spriteId)
                    {
                        CombinandoComColuna.Add(tab.Token);
                        if (tab.Token.Aparecendo)
                        {
                            tab.Token.Aparecendo = false;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                // A direction counts only when at least two other pieces line up with this one,
                // making three in total. Example: X X [this] X Y along a row gives three, which
                // are kept, while a single matching piece above is cleared.
                if (CombinandoComColuna.Count < 2)
                {
                    CombinandoComColuna.Clear();
                }
                for (int linha = Anexasdoem.Linha - 1; linha > 0; linha--)
                {
                    tab = Board.board.Tabs[Anexasdoem.Coluna, linha];
                    if (tab.TemAlgo(false) && tab.Token.PodeCombinar() && tab.Token.spriteId == spriteId)
                    {
                        CombinandoComLinha.Add(tab.Token);
                        if (tab.Token.Aparecendo)
                        {
                            tab.Token.Aparecendo = false;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                for (int linha = Anexasdoem.Linha + 1; linha < Board.board.Info.TotalLinhas - 1; linha++)
                {
                    tab = Board.board.Tabs[Anexasdoem.Coluna, linha];
                    if (tab.TemAlgo(false) && tab.Token.PodeCombinar() && tab.Token.spriteId == spriteId)
                    {
                        CombinandoComLinha.Add(tab.Token);
                        if (tab.Token.Aparecendo)
                        {
                            tab.Token.Aparecendo = false;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                if (CombinandoComLinha.Count < 2)
                {
                    CombinandoComLinha.Clear();
                }
                CombinandoCom.AddRange(CombinandoComColuna);
                CombinandoCom.AddRange(CombinandoComLinha);
            }
        }

        /// <summary>
        /// Same as PodeFocar without the overlay check, so ice or chain pieces can still be part of
        /// a line although they cannot be selected.
        /// </summary>
        public bool PodeCombinar()
        {
            var _resul = PodeFocar(false);
            return _resul;
        }

        public bool PodeFocar(bool _ChecagemCompleta = true)
        {
            // True only when the piece is still, alive, unblocked, fully faded in, not bouncing,
            // and of a type whose PodeCair is set.
            var resul = EmMovimento == 0 && !Morrendo && !Blocked && !Aparecendo && !Quicando && Info.PodeCair;
            if (_ChecagemCompleta)
            {
                resul = resul && PresoPattern == String.Empty;
            }
            return resul;
        }

        /// <summary>
        /// Turns on the selection effect for the selected piece or any chain or pop member. In
        /// chain mode it shows an arrow on every chain member except the last.
        /// </summary>
        public void FixedUpdate()
        {
            _TokenSelecionadoEffect.enabled = Anexasdoem != null &&
                                              (Board.board.TokenSelecionado == this ||
                                               Board.board.TokensSelecionados.Contains(this));
            if (Board.board.MatchMode == MatchMode.mmChain)
            {
                arrowSprite.gameObject.SetActive(Board.board.TokensSelecionados.Contains(this) &&
                                                 Board.board.TokensSelecionados[
                                                     Board.board.TokensSelecionados.Count - 1] != this);
            }
            // Holds the piece at the negated board angles, plus Rotation on Z, and writes only
            // when the value changed.
            Vector3 _newAngle= -new Vector3(Board.board.cachedTrasnform.localEulerAngles.x, Board.board.cachedTrasnform.localEulerAngles.y, Board.board.cachedTrasnform.localEulerAngles.z + Rotation);
            if (_transform.localEulerAngles != _newAngle)
            {
                _transform.localEulerAngles = _newAngle;
            }

            if (TokenFocoPoder == this && TweenTickCount <= 0)
            {
                Treme(true);
            }
         }

        /// <summary>
        /// Counters and alpha are updated every frame. When the board is not playing, the rest is
        /// frozen: the EmMovimento countdown, the fades and the slides.
        /// </summary>
        private void Update()
        {
            TweenTickCount -= Time.deltaTime;
            // A piece still blocked more than five seconds after its last tween is killed through
            // Mata. Mata returns false while the piece is fading in or moving, and the check then
            // repeats on the next frame.
            if (_blocked && TweenTickCount < -5)
            {
                //Nao despawnou quando devia. Morre à força
                Mata();
            }
            if (Anexasdoem != null)
            {
                // The tab's alpha times this piece's Alpha, also copied to the overlay sprite. It
                // is written only when it changed.
                if (tokenSprite.color.a != Anexasdoem.TabSprite.color.a * Alpha)
                {
                    tokenSprite.color = new Color(tokenSprite.color.r, tokenSprite.color.g, tokenSprite.color.b,
                        Anexasdoem.TabSprite.color.a * Alpha);
                    PresoSprite.color = tokenSprite.color;
                }
            }
            if (TempoParado < 0.2f)
            {
                TempoParado += Time.deltaTime;
                // Raises the board's combination and fall checks once, on the frame TempoParado
                // crosses 0.2 s. Example: 0.19 + 0.02 = 0.21 triggers, and later frames take the
                // plain increment below.
                if (TempoParado > 0.2f)
                {
                    Board.board.NeedCheckCombinations = true;
                    Board.board.NeedCheckQuedas = true;
                }
            }
            else
            {
                TempoParado += Time.deltaTime;
            }
            if (EmMovimento > 0)
            {
                MovimentoTime += Time.deltaTime;
            }
            else if (MovimentoTime > 0)
            {
                MovimentoTime -= Time.deltaTime;
            }
            else
            {
                MovimentoTime = 0;
            }
            if (!Board.board.isPlaying())
            {
                return;
            }
            if (EmMovimento > 0)
            {
                EmMovimento--;
            }
            if (Morrendo)
            {
                // Fades at FadeOutSpeed per second, or a quarter of that when MorrendoDevagar is
                // set. Example: with FadeOutSpeed 2, Alpha goes from 1 to 0 in 0.5 s, or in 2 s
                // when slow, and the piece then despawns.
                Alpha = Alpha - Time.deltaTime*Board.board.Configuration.FadeOutSpeed/(MorrendoDevagar ? 4 : 1);
                if (Alpha <= 0)
                {
                    BeforeDespawn();
                    Despawn();
                    Board.board.NeedCheckQuedas = true;
                }
            }
            if (Aparecendo)
            {
                // Fades in at twice AparecendoSpeed. Reaching 1 ends Aparecendo, clamps Alpha and
                // zeroes TweenTickCount so the piece may fall at once.
                Alpha = Alpha + Time.deltaTime*Board.board.AparecendoSpeed*2;
                if (Alpha > 1)
                {
                    Alpha = 1;
                    Aparecendo = false;
                    Board.board.NeedCheckQuedas = true;
                    TweenTickCount = 0;
                }
            }
            // The slide runs only while attached, while the board is not rotating, while the piece
            // is unblocked and while no shuffle owns it. Swap and shuffle tweens and bomb blasts
            // therefore are not fought by this code.
            if (_anexasdoem != null && Board.board.Rotating == RotatingStatus.NoRotate && !Blocked &&
                !FazendoShuffleCom)
            {
                if (_transform.position.x != Anexasdoem.cachedTrasnform.position.x)
                {
                    if (_transform.position.x < Anexasdoem.cachedTrasnform.position.x)
                    {
                        // Moves horizontally at QuedaSpeed toward the tab and snaps to its x if a
                        // frame would overshoot.
                        _transform.Translate(Time.deltaTime*Board.board.Configuration.QuedaSpeed, 0, 0);
                        if (_transform.position.x > Anexasdoem.cachedTrasnform.position.x)
                        {
                            _transform.position = new Vector3(Anexasdoem.cachedTrasnform.position.x, _transform.position.y, _transform.position.z);
                        }
                    }
                    else
                    {
                        _transform.Translate(-Time.deltaTime*Board.board.Configuration.QuedaSpeed, 0, 0);
                        if (_transform.position.x < Anexasdoem.cachedTrasnform.position.x)
                        {
                            _transform.position = new Vector3(Anexasdoem.cachedTrasnform.position.x, _transform.position.y, _transform.position.z);
                        }
                    }
                    // Each moving frame keeps EmMovimento at 1 and TempoParado at 0. The piece
                    // stays unmatchable until one still frame has passed, and the board keeps
                    // rechecking falls.
                    EmMovimento = 1;
                    TempoParado = 0;
                    Board.board.NeedCheckQuedas = true;
                }

                if (!Quicando)
                {
                    if (_transform.position.y != Anexasdoem.cachedTrasnform.position.y)
                    {
                        if (_transform.position.y > Anexasdoem.cachedTrasnform.position.y)
                        {
                            // Falls at QuedaSpeed and snaps to the tab's y on overshoot. The
                            // landing plays a capped move sound and ends the Caindo state.
                            _transform.Translate(0, -Time.deltaTime*Board.board.Configuration.QuedaSpeed, 0);
                            if (_transform.position.y < Anexasdoem.cachedTrasnform.position.y)
                            {
                                _transform.position = new Vector3(_transform.position.x, Anexasdoem.cachedTrasnform.position.y, _transform.position.z);
                                if (Caindo)
                                {
                                    NeedCheckPrecisaQuicar = 2;
                                }
                                SoundManager.PlayCappedSFX("sfx-token-move", "sfx-token-move", float.MaxValue,
                                    float.MaxValue, default(Vector3));
                                Caindo = false;
                            }
                        }
                        else
                        {
                            // A piece below its tab rises at a fixed 300 units per second but
                            // stops 30 above the tab, then falls back down through the branch
                            // above. Example: at y 0 with the tab at 100, it rises to 130 and then
                            // drops to 100.
                            _transform.Translate(0, Time.deltaTime*300, 0);
                            if (_transform.position.y > Anexasdoem.cachedTrasnform.position.y + 30)
                            {
                                _transform.position = new Vector3(_transform.position.x,
                                    Anexasdoem.cachedTrasnform.position.y + 30, _transform.position.z);
                            }
                        }
                        TempoParado = 0;
                        Board.board.NeedCheckQuedas = true;
                        EmMovimento = 1;
                    }
                }
            }
        }

        private void StopBounce()
        {
            Quicando = false;
            EmMovimento = 1;
        }

        /// <summary>
        /// Starts a piece's death without despawning it. It blocks the piece, resets the board hint
        /// timer, and for plain pieces breaks the top tile under the tab once per life: wood first,
        /// else metal, else gold. The piece must be attached when CriaPowerUp or QuebraLaterais is
        /// true, because both read Anexasdoem directly.
        /// </summary>
        public void BeforeDespawn(bool CriaPowerUp = true, bool QuebraLaterais = true)
        {
            Blocked = true;
            ShinePos = -1;
            Board.board.HintTickCount = 0;
            if (Info.TipoToken == TipoToken.Token && !JaQuebrouCoisasEmbaixo && Anexasdoem)
            {
                if (Anexasdoem.Wood)
                {
                    Anexasdoem.KillWood();
                }
                else if (Anexasdoem.MetalTile>0)
                {
                    Anexasdoem.KillMetalTile();
                }
                else if (Anexasdoem.GoldTile>0)
                {
                    Anexasdoem.KillGoldTile();
                }
                JaQuebrouCoisasEmbaixo = true;
            }
            if (CriaPowerUp)
            {
                Transform spawn = PoolManager.Pools["BoardItems"].Spawn("TokenMatchEffect",
                    Anexasdoem.transform.position, Quaternion.identity);
                spawn.GetComponent<Renderer>().sortingOrder = 4;
                // If the sprite name maps to an unlocked power-up that is not yet ready, a fill
                // effect flies to it. Its position is converted from board world space to screen
                // space and then to the interface camera's world space, so it appears over the UI.
                PowerUp destino = PowerUp.getDestino(gameObject.GetComponent<tk2dSprite>().CurrentSprite.name);
                if (destino != null && destino.Unlocked && !destino.ReadForUse)
                {
                    var screenpos = Board.board.BoardCamera.WorldToScreenPoint(Anexasdoem.transform.position);
                    screenpos = LevelInterface.instance.CameraInterface.GetComponent<Camera>().ScreenToWorldPoint(screenpos);
                    Transform spawnPoww = PoolManager.Pools["BoardItems"].Spawn("TokenMatchFillPower", screenpos,
                        Quaternion.identity);
                    spawnPoww.GetComponent<TokenMatchFillPower>().SetDestino(destino);
                    spawnPoww.GetComponent<Renderer>().sortingOrder = 10;
                }
            }
            // Plain pieces also make each existing orthogonal neighbour tab run QuebraSeTiverAlgo.
            if (Info.TipoToken == TipoToken.Token && QuebraLaterais)
            {
                if (Anexasdoem.Left)
                {
                    Anexasdoem.Left.QuebraSeTiverAlgo();
                }
                if (Anexasdoem.Right)
                {
                    Anexasdoem.Right.QuebraSeTiverAlgo();
                }
                if (Anexasdoem.Top)
                {
                    Anexasdoem.Top.QuebraSeTiverAlgo();
                }
                if (Anexasdoem.Down)
                {
                    Anexasdoem.Down.QuebraSeTiverAlgo();
                }
            }
        }

        /// <summary>
        /// The IsSpawned check makes repeat calls do nothing. A piece can be despawned by both a
        /// tween callback and the fade in Update. Detaching first stores the tab in _lastanexasdoem
        /// for OnDespawned.
        /// </summary>
        public void Despawn()
        {
            if (PoolManager.Pools["BoardItems"].IsSpawned(transform))
            {
                Anexasdoem = null;
                SoundManager.PlayCappedSFX("sfx-match-token1", "sfx-match-token1",
                    float.MaxValue, float.MaxValue, default(Vector3));
                PoolManager.Pools["BoardItems"].Despawn(transform);
            }
        }

        /// <summary>
        /// Configures the type, attaches the piece to its starting tab, places it 10 lower on z
        /// than the tab, and either fades it in from Alpha 0 or shows it at full alpha.
        /// </summary>
        public void Init(BoardTab _startat, bool FadeIn, TipoToken _tipo)
        {
            Info.Configure(_tipo);
            Anexasdoem = _startat;
            transform.position = new Vector3(Anexasdoem.transform.position.x, Anexasdoem.transform.position.y,
                Anexasdoem.transform.position.z - 10);
            TrocaTipo(Info.TokenSprite);
            Alpha = 0;
            gameObject.transform.parent = Board.board.transform;
            if (FadeIn)
            {
                Aparecendo = true;
            }
            else
            {
                Aparecendo = false;
                Alpha = 1;
            }
            // A new bomb grows from zero scale with an overshoot over 1 s. TweenTickCount 3 keeps
            // it from falling for three seconds.
            if (_tipo == TipoToken.Bomb)
            {
                gameObject.transform.localScale = Vector3.zero;
                LeanTween.scale(gameObject, Vector3.one, 1).setEase(LeanTweenType.easeOutBack);
                TweenTickCount = 3f;
            }
        }

        /// <summary>
        /// Stricter than PodeFocar: the piece must also have no overlay and no running tween.
        /// </summary>
        public bool PodeCair()
        {
            bool _return = !Aparecendo && !Morrendo && !Blocked && EmMovimento == 0 && !Quicando && Info.PodeCair &&
                   PresoPattern == String.Empty && TweenTickCount <= 0;

            return _return;
        }

        public void Desanexa()
        {
            Anexasdoem.Token = null;
            Anexasdoem = null;
        }

        /// <summary>
        /// Collects this piece plus every piece in the CombinandoCom list of each piece in its own
        /// list, without duplicates. Example: a pop group [A,B,C,D] committed by A puts the group
        /// in A's list, so walking A's list adds B, C and D.
        /// </summary>
        public void FazCombinacao()
        {
            List<Token> tokens = new List<Token>();
            tokens.Add(this);
            foreach (Token token1 in CombinandoCom)
            {
                foreach (Token token in token1.CombinandoCom)
                {
                    if (!tokens.Contains(token))
                    {
                        tokens.Add(token);
                    }
                }
            }

            Board.board.Statistics.Matchs++;
            CombinandoCom.Clear();
            Main.main.SaveData.Statistics.TotalMatchs ++;
            Main.main.SaveData.Statistics.TotalTokens += tokens.Count;
            // Five or more pieces, none a bomb and none prisoned, merge into a bomb. Smaller
            // groups, or groups with a bomb or overlay, score and die normally.
            if (tokens.Count >= 5 && !TemBomba(tokens) && !TemPreso(tokens))
            {
                //CRIA UMA BOMBA
                Token tokenDestino = TokenAcabouMover(tokens);

                foreach (Token token in tokens)
                {
                    token.CombinandoCom.Clear();
                    token.CombinandoComLinha.Clear();
                    token.CombinandoComColuna.Clear();
                    // Skips power-up fill and side breaking. Each piece shrinks and spins toward
                    // the target and despawns when its move tween completes. The target is itself
                    // in the list and carries the "bomb" mark into OnDespawned.
                    token.BeforeDespawn(false, false);
                    LeanTween.move(token.gameObject, tokenDestino.transform.position, 1).setEase(LeanTweenType.easeOutCirc).
                        setOnComplete(token.Despawn);
                    LeanTween.value(token.gameObject, token.TweenRotation, 0, 360, .4f).setEase(LeanTweenType.easeInQuad);
                    LeanTween.scale(token.gameObject, new Vector3(.2f, .2f, .2f), 1);
                    token.TweenTickCount = 1;
                }
                Transform spawn = PoolManager.Pools["BoardItems"].Spawn("prefab_bombcreate", tokenDestino.transform.position,
                    Quaternion.identity);
                spawn.GetComponent<ParticleSystem>().Play();
                tokenDestino.SpawnAoMorrer = "bomb";

                SoundManager.PlaySFX("sfx-bonus-powerup-create");
            }
            else
            {
                Token tokenDestino = TokenAcabouMover(tokens);

                // Scores (1 + count) × ScorePorToken at the most recently moved piece. Example: a
                // match of 3 scores 4 × ScorePorToken. The bomb branch above shows no score
                // effect.
                ScoreEffect.Spawn((1 + tokens.Count) * Main.main.ScorePorToken, tokenDestino.transform.position);
                foreach (Token token in tokens)
                {
                    token.KillMatch();
                    token.CombinandoCom.Clear();
                    token.CombinandoComLinha.Clear();
                    token.CombinandoComColuna.Clear();
                }
            }
        }

        private bool TemPreso(List<Token> tokensAMatar)
        {
            foreach (Token token in tokensAMatar)
            {
                if (token.PresoPattern != string.Empty)
                {
                    return true;
                }
            }
            return false;
        }

        private bool TemBomba(List<Token> tokensAMatar)
        {
            foreach (Token token in tokensAMatar)
            {
                if (token.Info.TipoToken == TipoToken.Bomb)
                {
                    return true;
                }
            }
            return false;
        }

        public void TweenRotation(float Value)
        {
            Rotation = Value;
        }

        /// <summary>
        /// Returns the piece with the lowest TempoParado, meaning the one that moved most recently.
        /// Ties go to the later piece because of &lt;=. Example: [A 0.5, B 0.1, C 0.1] gives C.
        /// </summary>
        private Token TokenAcabouMover(List<Token> tokensAMatar)
        {
            Token resul = tokensAMatar[0];
            foreach (Token token in tokensAMatar)
            {
                if (token.TempoParado <= resul.TempoParado)
                {
                    resul = token;
                }
            }
            return resul;
        }

        /// <summary>
        /// A prisoned piece only loses one overlay layer. A blocked piece is already dying or held
        /// by a bomb blast. Otherwise, on a successful Mata, a 0.3 s alpha fade after 0.2 s and a
        /// 0.5 s shrink play.
        /// </summary>
        private void KillMatch()
        {
            if (CheckPreso())
            {
                return;
            }

            if (Blocked)
            {
                return;
            }

            if (Mata())
            {
                ScaleUpDown.Active = false;
                LeanTween.alpha(gameObject, 0, .3f).setEase(LeanTweenType.easeInOutSine).
                    setSprite(tokenSprite).
                    setDelay(.2f);
                LeanTween.scale(gameObject, new Vector3(0, 0, 0), .5f).setEase(LeanTweenType.easeInBounce);
                TweenTickCount = .5f;
            }
        }

        /// <summary>
        /// Ice ("ice1") clears in one hit. A chain takes two: "chain1" becomes "chain2", which then
        /// clears. The method returns true whenever any overlay was present on entry, so the piece
        /// survives that hit even when the last layer came off, and any other non-empty value is
        /// left unchanged.
        /// </summary>
        private bool CheckPreso()
        {
            if (PresoPattern != string.Empty)
            {
                if (PresoPattern == "ice1")
                {
                    PoolManager.Pools["BoardItems"].Spawn("prefab_icebreak", Anexasdoem.PositionCameraInterface(),
                        Quaternion.identity);
                    SoundManager.PlaySFX("sfx-breaking-ice-tile");
                    ScoreEffect.Spawn(Main.main.ScorePorToken*10, transform.position);
                    Board.board.Objectives.Ice.Value++;
                    PresoPattern = string.Empty;
                }
                if (PresoPattern == "chain1")
                {
                    PoolManager.Pools["BoardItems"].Spawn("prefab_chainbreak", Anexasdoem.PositionCameraInterface(),
                        Quaternion.identity);
                    PresoPattern = "chain2";
                    SoundManager.PlaySFX("sfx-breaking-chain-tile");
                    ScoreEffect.Spawn(Main.main.ScorePorToken * 5, transform.position);
                }
                else if (PresoPattern == "chain2")
                {
                    PoolManager.Pools["BoardItems"].Spawn("prefab_chainbreak", Anexasdoem.PositionCameraInterface(),
                        Quaternion.identity);
                    PresoPattern = String.Empty;
                    SoundManager.PlaySFX("sfx-breaking-chain-tile");
                    ScoreEffect.Spawn(Main.main.ScorePorToken * 5, transform.position);
                    Board.board.Objectives.Chain.Value++;
                }
                JaQuebrouCoisasEmbaixo = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Starts the death only when the piece has no overlay, is fully faded in and is not
        /// moving; otherwise it returns false with nothing changed. A bomb detonates first, while
        /// Morrendo is still false.
        /// </summary>
        public bool Mata(bool _devagar = false)
        {
            if (CheckPreso())
            {
                return false;
            }
            if (!Aparecendo && EmMovimento <= 0)
            {
                if (Info.TipoToken == TipoToken.Bomb)
                {
                    ExplodeBomb();
                }
                Morrendo = true;
                MorrendoDevagar = _devagar;
                Blocked = true;
                SoundManager.PlayCappedSFX("sfx-match-token1", "sfx-match-token1", float.MaxValue,
                    float.MaxValue, default(Vector3));
                return true;
            }
            return false;
        }

        /// <summary>
        /// An empty name picks a random name from AvailableTokens and hides the bomb glow. "bomb"
        /// shows the glow, and any other name leaves the glow as it was. The object needs a child
        /// named "BombGlow".
        /// </summary>
        public void TrocaTipo(string _tokenname = "")
        {
            string tokenname;
            if (_tokenname == String.Empty)
            {
                tokenname = Board.board.AvailableTokens[UnityEngine.Random.Range(0, Board.board.AvailableTokens.Count)];
                gameObject.transform.FindChild("BombGlow").gameObject.SetActive(false);
            }
            else
            {
                tokenname = _tokenname;
                if (tokenname == "bomb")
                {
                    gameObject.transform.FindChild("BombGlow").gameObject.SetActive(true);
                }
            }
            gameObject.GetComponent<tk2dSprite>().SetSprite(tokenname);
            Shine.SetSprite(tokenname + " - Copia");
            // Read back from the sprite, so the match checks compare the actual sprite that was
            // set.
            spriteId = gameObject.GetComponent<tk2dSprite>().spriteId;
        }

        /// <summary>
        /// Attaches the piece and places it on the tab at once, with no slide.
        /// </summary>
        public void MovePara(int coluna, int linha)
        {
            Anexasdoem = Board.board.Tabs[coluna, linha];
            Board.board.Tabs[coluna, linha].Token = this;
            transform.position = new Vector3(Anexasdoem.transform.position.x, Anexasdoem.transform.position.y,
                Anexasdoem.transform.position.z);
        }

        /// <summary>
        /// Attaches the piece only, so Update slides it down to the tab. Caindo makes the landing
        /// set NeedCheckPrecisaQuicar.
        /// </summary>
        public void Derruba(int Col, int Row)
        {
            Anexasdoem = Board.board.Tabs[Col, Row];
            Board.board.Tabs[Col, Row].Token = this;
            NeedCheckPrecisaQuicar = 0;
            Caindo = true;
        }

        /// <summary>
        /// Both pieces trade places visually over 1 s while FazendoShuffleCom holds off Update's
        /// slide. TweenTickCount 1 stops both from falling, and EndShuffle relinks the tabs when
        /// this piece's tween ends.
        /// </summary>
        public void FazShuffleCom(Token token2)
        {
            FazendoShuffleCom = token2;
            token2.FazendoShuffleCom = this;
            LeanTween.move(gameObject, token2.gameObject.transform.position, 1).setOnComplete(EndShuffle);
            LeanTween.move(token2.gameObject, gameObject.transform.position, 1);
            TweenTickCount = 1f;
            token2.TweenTickCount = 1f;
        }

        private void EndShuffle()
        {
            TrocaPosicaoCom(FazendoShuffleCom);
            FazendoShuffleCom.FazendoShuffleCom = null;
            FazendoShuffleCom = null;
        }

        /// <summary>
        /// Reads both tabs before detaching, so neither setter clears the other piece's new link.
        /// It detaches FazendoShuffleCom, so it relies on that being _token, as it is when
        /// EndShuffle calls it.
        /// </summary>
        public void TrocaPosicaoCom(Token _token)
        {
            BoardTab selfTab = Anexasdoem;
            BoardTab otherTab = _token.Anexasdoem;
            Desanexa();
            FazendoShuffleCom.Desanexa();
            Anexasdoem = otherTab;
            _token.Anexasdoem = selfTab;
        }

        /// <summary>
        /// True only if every entry is non-null, has this piece's spriteId and is a plain Token. In
        /// swap mode, entries must also have no overlay. An empty array returns true.
        /// </summary>
        public bool CombinaCom(params Token[] boardTokens)
        {
            foreach (Token _boardToken in boardTokens)
            {
                if (_boardToken && _boardToken.spriteId == spriteId)
                {
                    if (_boardToken.PresoPattern != string.Empty && Board.board.MatchMode == MatchMode.mmSwap)
                    {
                        return false;
                    }
                    if (_boardToken.Info.TipoToken != TipoToken.Token)
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Rocks to 15° on Z and back: one 0.4 s repeat when Pouco is set, or three 1 s repeats
        /// otherwise.
        /// </summary>
        public void Treme(bool Pouco = false)
        {
            LeanTween.rotate(gameObject, new Vector3(0, 0, 15), Pouco ? .4f : 1f).setRepeat(Pouco ? 1 : 3).setLoopPingPong()
                .setEase(LeanTweenType.easeShake);
        }

        /// <summary>
        /// The &amp;&amp; order matters: CheckPreso, which strips an overlay layer, runs only when
        /// the tab broke nothing, and Mata runs only when neither happened.
        /// </summary>
        public void FinishBombExplosion()
        {
            if (Anexasdoem && !Anexasdoem.QuebraSeTiverAlgo() && !CheckPreso())
            {
                Mata();
            }
        }
    }
}
