/*
 * One cell of the match-three grid, holding its token, its gold, wood and metal overlays, its
 * border sprites and its fall and spawn state. Init stores the layout values, clears the borders,
 * applies visibility, places the cell through Configure and spawns any starting box, rock or
 * pattern token from the BoardItems pool. Each FixedUpdate counts down the fall block, refills an
 * empty spawn cell while the board allows spawning, and copies the base sprite's colour to the
 * overlays. The query methods scan this column of Board.Tabs, where a lower Linha lies higher on
 * screen, to decide whether tokens may fall or slide in. The Kill and Quebra methods apply hits,
 * effects, score and objective counts.
 */
using Match3Board;
using PathologicalGames;
using UnityEngine;

namespace Match3Board
{
    public class BoardTab:MonoBehaviour
    {
        public Board Board;
        public int KeyIndex;
        public int MetalTile;
        public bool NoSpawn;
        public tk2dSprite SpriteGoldTile;
        /// <summary>
        /// Seconds during which PodeCairAqui refuses tokens. FixedUpdate lowers it by the fixed
        /// time step until it is zero or below.
        /// </summary>
        public float FallBlockedTickCount;
        public tk2dSprite SpriteGoldTileGlow;
        public tk2dSprite SpriteMetal;
        public tk2dSprite SpriteWood;
        public tk2dSprite TabSprite;
        public bool Wood;
        private string _border1;
        private string _border2;
        private bool _quina1;
        private bool _quina2;
        private bool _quina3;
        private bool _quina4;
        [SerializeField] private Token _token;
        private bool _visible;
        /// <summary>
        /// Awake overwrites this with the object's own sprite, so Border1 and the Quina setters
        /// draw on the cell's own renderer.
        /// </summary>
        public tk2dSprite border1Sprite;
        public tk2dSprite border2Sprite;
        public Transform cachedTrasnform;

        /// <summary>
        /// Neighbours come from the board lookup by column and row. Top uses the lower row index,
        /// which Configure places higher on screen.
        /// </summary>
        public BoardTab Left
        {
            get { return Board.board.BoardTabinColunaLinha(Coluna - 1, Linha); }
        }

        public BoardTab Right
        {
            get { return Board.board.BoardTabinColunaLinha(Coluna + 1, Linha); }
        }

        public BoardTab Top
        {
            get { return Board.board.BoardTabinColunaLinha(Coluna, Linha - 1); }
        }

        public BoardTab Down
        {
            get { return Board.board.BoardTabinColunaLinha(Coluna, Linha + 1); }
        }

        public Token Token
        {
            get { return _token; }
            set { _token = value; }
        }

        public bool Spawn { get; set; }

        /// <summary>
        /// The flag and the cell's renderer change together. A hidden cell stops the column scans
        /// below.
        /// </summary>
        public bool Visible
        {
            get { return _visible; }
            set
            {
                _visible = value;
                GetComponent<Renderer>().enabled = _visible;
            }
        }

        /// <summary>
        /// Each Quina setter puts its sprite on the cell's own renderer while that renderer is
        /// still off, and otherwise on the second border sprite. Clearing any Quina flag hides only
        /// the second border sprite. Example: setting Quina1 and then Quina2 gives "b5" on the cell
        /// and "b6" on border2Sprite.
        /// </summary>
        public bool Quina1
        {
            get { return _quina1; }
            set
            {
                _quina1 = value;
                if (_quina1)
                {
                    if (!border1Sprite.GetComponent<Renderer>().enabled)
                    {
                        border1Sprite.SetSprite("b5");
                        border1Sprite.GetComponent<Renderer>().enabled = true;
                    }
                    else
                    {
                        border2Sprite.gameObject.SetActive(true);
                        border2Sprite.SetSprite("b5");
                    }
                }
                else
                {
                    border2Sprite.gameObject.SetActive(false);
                }
            }
        }

        public bool Quina2
        {
            get { return _quina2; }
            set
            {
                _quina2 = value;
                if (_quina2)
                {
                    if (!border1Sprite.GetComponent<Renderer>().enabled)
                    {
                        border1Sprite.SetSprite("b6");
                        border1Sprite.GetComponent<Renderer>().enabled = true;
                    }
                    else
                    {
                        border2Sprite.gameObject.SetActive(true);
                        border2Sprite.SetSprite("b6");
                    }
                }
                else
                {
                    border2Sprite.gameObject.SetActive(false);
                }
            }
        }

        public bool Quina3
        {
            get { return _quina3; }
            set
            {
                _quina3 = value;
                if (_quina3)
                {
                    if (!border1Sprite.GetComponent<Renderer>().enabled)
                    {
                        border1Sprite.SetSprite("b7");
                        border1Sprite.GetComponent<Renderer>().enabled = true;
                    }
                    else
                    {
                        border2Sprite.gameObject.SetActive(true);
                        border2Sprite.SetSprite("b7");
                    }
                }
                else
                {
                    border2Sprite.gameObject.SetActive(false);
                }
            }
        }

        public bool Quina4
        {
            get { return _quina4; }
            set
            {
                _quina4 = value;
                if (_quina4)
                {
                    if (!border1Sprite.GetComponent<Renderer>().enabled)
                    {
                        border1Sprite.SetSprite("b8");
                        border1Sprite.GetComponent<Renderer>().enabled = true;
                    }
                    else
                    {
                        border2Sprite.gameObject.SetActive(true);
                        border2Sprite.SetSprite("b8");
                    }
                }
                else
                {
                    border2Sprite.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// A non-empty name draws on the cell's own sprite, resets its rotation and turns its
        /// renderer on, even for a hidden cell. An empty name is stored but leaves the sprite as it
        /// was. PodeCairAqui treats any non-empty Border1 as closed.
        /// </summary>
        public string Border1
        {
            get { return _border1; }
            set
            {
                _border1 = value;
                if (value != string.Empty)
                {
                    GetComponent<tk2dSprite>().SetSprite(_border1);
                    GetComponent<tk2dSprite>().transform.eulerAngles = new Vector3(0, 0, 0);
                    GetComponent<Renderer>().enabled = true;
                }
            }
        }

        /// <summary>
        /// Unlike Border1, an empty name here hides the second border sprite, which is how Init
        /// clears it.
        /// </summary>
        public string Border2
        {
            get { return _border2; }
            set
            {
                _border2 = value;
                if (_border2 != string.Empty)
                {
                    border2Sprite.gameObject.SetActive(true);
                    border2Sprite.SetSprite(_border2);
                }
                else
                {
                    border2Sprite.gameObject.SetActive(false);
                }
            }
        }

        public bool Emptyatstart { get; set; }

        public int GoldTile { get; set; }

        public int Coluna { get; set; }

        public int Linha { get; set; }

        private void Awake()
        {
            border1Sprite = gameObject.GetComponent<tk2dSprite>();
            cachedTrasnform = transform;
        }

        private void Start()
        {
        }

        private void FixedUpdate()
        {
            if (Application.isPlaying)
            {
                if (Visible == false)
                {
                    if (!border1Sprite.GetComponent<Renderer>().enabled && !border2Sprite.gameObject.activeSelf)
                    {
                        gameObject.SetActive(false);
                    }
                }
            }
            if (FallBlockedTickCount > 0)
            {
                FallBlockedTickCount -= Time.fixedDeltaTime;
            }
            // A spawn cell refills in every fixed step in which it is empty and the board's spawn
            // switch is on, fading the new token in.
            if (Board.SpawnActive && Spawn)
            {
                if (Token == null)
                {
                    SpawnToken(true, TipoToken.Token);
                }
            }
            // While the base sprite or the gold overlay is below full alpha, every overlay copies
            // the base colour, so the FadeIn and FadeOut tweens carry over to the overlays. Once
            // both reach alpha 1, the copying stops.
            if (TabSprite.color.a != 1 || SpriteGoldTile.color.a != 1)
            {
                SpriteGoldTile.color = TabSprite.color;
                SpriteMetal.color = TabSprite.color;
                SpriteWood.color = TabSprite.color;
                border1Sprite.color = TabSprite.color;
                border2Sprite.color = TabSprite.color;
            }
        }

        /// <summary>
        /// Token.Init receives this cell. Init below reads Token right after a spawn, so the spawn
        /// must leave Token assigned.
        /// </summary>
        public void SpawnToken(bool FadeIn = true, TipoToken _tipo = TipoToken.Token)
        {
            GameObject gameObject = PoolManager.Pools["BoardItems"].Spawn("Token").gameObject;
            gameObject.GetComponent<Token>().Init(this, FadeIn, _tipo);
        }

        public void Init(Board _board, bool _visible, int _coluna, int _linha, bool _emptyatstart, int _goldtile, bool _wood,
                         int _metaltile, bool _noSpawn, string _token, string _pressopattern)
        {
            Board = _board;
            Coluna = _coluna;
            Linha = _linha;
            Emptyatstart = _emptyatstart;
            GoldTile = _goldtile;
            Wood = _wood;
            MetalTile = _metaltile;
            // Empty Border2 hides border2Sprite, while empty Border1 changes nothing on screen.
            Border1 = string.Empty;
            Border2 = string.Empty;
            Visible = _visible;
            NoSpawn = _noSpawn;
            Configure();
            // Only these two exact names create blockers. A non-empty pattern adds an ordinary
            // token and stores the pattern on it.
            if (_token == "TBoardBox")
            {
                SpawnToken(false, TipoToken.Box);
            }
            if (_token == "TBoardRock")
            {
                SpawnToken(false, TipoToken.Rock);
            }
            if (_pressopattern != string.Empty)
            {
                SpawnToken(false, TipoToken.Token);
                Token.PresoPattern = _pressopattern;
            }
            // The cell starts transparent, and FixedUpdate keeps the overlays at that alpha until
            // FadeIn raises it.
            TabSprite.color = new Color(1, 1, 1, 0);
        }

        public void Configure()
        {
            // Columns step right by TabWidth and rows step down by TabHeight. Example: with both
            // sizes at 70, column 2 row 0 lands at x 140 - 300 = -160 and y 910 - 350 = 560.
            transform.localPosition = new Vector3(Board.Info.TabWidth*Coluna - 300, Board.Info.TabHeight*(13 - Linha) - 350, 1);
            name = "Tab" + Coluna + "_" + Linha;
            SpriteGoldTile.gameObject.SetActive(GoldTile > 0);
            SpriteWood.gameObject.SetActive(Wood);
            SpriteMetal.gameObject.SetActive(MetalTile > 0);
        }

        public void HideGlow()
        {
            SpriteGoldTileGlow.gameObject.SetActive(false);
        }

        public void GlowGoldTile()
        {
            if (GoldTile > 0)
            {
                SpriteGoldTileGlow.gameObject.SetActive(true);
                SpriteGoldTileGlow.color = new Color(1, 1, 1, 0);
                // The glow rises from transparent to 0.7 alpha over 2 seconds with a bounce, and
                // it plays back and forth twice.
                LeanTween.alpha(SpriteGoldTileGlow.gameObject, 0.7f, 2).setSprite(SpriteGoldTileGlow).setEase(LeanTweenType.easeOutBounce)
                    .setLoopPingPong().setLoopCount(2);
            }
        }

        public void GlowAndTreme()
        {
            if (Token)
            {
                Token.Treme(false);
            }
        }

        public bool TemTokenNaoPodeCair()
        {
            // True only when a token is present and its PodeCair returns false. An empty cell
            // gives false.
            bool XIS = false;
            if (Token)
            {
                if (!Token.PodeCair())
                {
                    XIS = true;
                }
            }
            return XIS;
        }

        public bool PodeReceberEscorrendoLaterais()
        {
            if (!Visible)
            {
                return false;
            }
            if (Linha > Board.Info.TotalLinhas - 1)
            {
                return false;
            }
            // The scan runs from this row up to row 0, this cell included, and the first match
            // decides. A hidden cell, a token that cannot fall, or a patterned token gives true. A
            // falling token or a spawn cell gives false, and reaching row 0 gives false. Example:
            // a spawn at row 0 with open rows 1 to 3 gives false for row 3, but a hidden row 2
            // gives true.
            for (int i = Linha; i >= 0; i--)
            {
                if (!Board.Tabs[Coluna, i].Visible)
                {
                    return true;
                }
                if (Board.Tabs[Coluna, i].TemAlgo() && !Board.Tabs[Coluna, i].Token.Info.PodeCair)
                {
                    return true;
                }
                // This test precedes the falling-token test, so a patterned token counts as a
                // block even if it could fall.
                if (Board.Tabs[Coluna, i].TemAlgo() && Board.Tabs[Coluna, i].Token.PresoPattern != string.Empty)
                {
                    return true;
                }
                if (Board.Tabs[Coluna, i].TemAlgo() && Board.Tabs[Coluna, i].Token.Info.PodeCair)
                {
                    return false;
                }
                if (Board.Tabs[Coluna, i].Spawn)
                {
                    return false;
                }
            }
            return false;
        }

        public bool PodeCairAqui()
        {
            // All conditions must hold: visible, empty, no first border, and the fall block timer
            // expired.
            bool AQUI = Visible;
            AQUI = AQUI && Token == null;
            AQUI = AQUI && Border1 == string.Empty;
            AQUI = AQUI && !TemTokenNaoPodeCair();
            AQUI = AQUI && FallBlockedTickCount <= 0;
            return AQUI;
        }

        /// <summary>
        /// With OnlyPodeCair set, a token counts only if its info allows falling.
        /// </summary>
        public bool TemAlgo(bool OnlyPodeCair = false)
        {
            return Token && (!OnlyPodeCair || Token.Info.PodeCair);
        }

        public bool TemToken()
        {
            return Token && Token.Info.TipoToken == TipoToken.Token;
        }

        public void CheckCombinadosCom()
        {
            if (Token && Token.PodeCombinar())
            {
                Token.CheckCombinandoCom();
            }
        }

        public bool IsBlocked()
        {
            return !Visible;
        }

        public Vector3 PositionCameraInterface()
        {
            // The board camera's screen point is reused with the interface camera, which gives the
            // interface-space point over this cell where pop-ups appear.
            Vector3 Position = Board.board.BoardCamera.WorldToScreenPoint(transform.position);
            Position = LevelInterface.instance.CameraInterface.GetComponent<Camera>().ScreenToWorldPoint(Position);
            return Position;
        }

        /// <summary>
        /// Called by name through Invoke in KillGoldTile, so renaming this method breaks that call
        /// without a compile error. It adds GoldSpecialToken to the board's gold statistics, and
        /// the coin shows the same amount.
        /// </summary>
        private void SpawnCoinAnim()
        {
            Transform AnimCoin = PoolManager.Pools["BoardItems"].Spawn("prefab_coin", Utils.Translate(PositionCameraInterface(), 0, 10, 0),
                                                                       Quaternion.identity);
            AnimCoin.GetComponent<Gold>().Animate(Main.main.GoldSpecialToken);
            Board.board.Statistics.Gold += Main.main.GoldSpecialToken;
            AnimCoin.GetComponent<Renderer>().sortingOrder = 10;
            SoundManager.PlayCappedSFX("sfx-collect-gold-tile", "sfx-collect-gold-tile");
        }

        public bool PodeCairObjetoVerticalmente()
        {
            // Only the rows above are scanned. A spawn or hidden cell gives false, and reaching
            // the top, or starting at row 0, gives true.
            for (int i = Linha - 1; i >= 0; i--)
            {
                if (Board.Tabs[Coluna, i].Spawn)
                {
                    return false;
                }
                if (!Board.Tabs[Coluna, i].Visible)
                {
                    return false;
                }
            }
            return true;
        }

        public bool TemObjectoPodePular()
        {
            return TemAlgo() && !Token.Info.PodeCair;
        }

        public void RotacionaDireita()
        {
            // Lowering the z angle by 90 turns the base sprite clockwise.
            TabSprite.transform.eulerAngles = new Vector3(0, 0, (TabSprite.transform.eulerAngles.z - 90));
        }

        public bool QuebraSeTiverAlgo()
        {
            // Returns true when a box or rock took the hit, and false for an empty cell or any
            // other token type. A box breaks at once. A "rock1" rock becomes "rock2" and stays,
            // while any other rock is removed, so a "rock1" rock takes two hits. Each hit scores
            // five times ScorePorToken.
            if (Token && Token.Info.TipoToken == TipoToken.Box)
            {
                ScoreEffect.Spawn(Main.main.ScorePorToken*5, _token.transform.position);
                PoolManager.Pools["BoardItems"].Spawn("prefab_boxbreak", gameObject.transform.position, Quaternion.identity);
                SoundManager.PlaySFX("sfx-breaking-box-tile");
                Token.Despawn();
                return true;
            }
            if (Token && Token.Info.TipoToken == TipoToken.Rock)
            {
                PoolManager.Pools["BoardItems"].Spawn("prefab_rockbreak", gameObject.transform.position, Quaternion.identity);
                SoundManager.PlaySFX("sfx-breaking-rock-tile");
                ScoreEffect.Spawn(Main.main.ScorePorToken*5, _token.transform.position);
                if (Token.Info.TokenSprite == "rock1")
                {
                    Token.Info.TokenSprite = "rock2";
                    Token.TrocaTipo(Token.Info.TokenSprite);
                }
                else
                {
                    Token.Despawn();
                }
                return true;
            }
            return false;
        }

        public void KillWood()
        {
            SpriteWood.gameObject.SetActive(false);
            Wood = false;
            PoolManager.Pools["BoardItems"].Spawn("prefab_boxbreak", gameObject.transform.position, Quaternion.identity);
            Board.board.Objectives.Wood.Value++;
        }

        public void KillGoldTile()
        {
            // The gold sprite is hidden on every call, even if GoldTile stays above zero. The coin
            // and the gold credit follow 0.3 seconds later.
            SpriteGoldTile.gameObject.SetActive(false);
            GoldTile--;
            Board.board.Objectives.GoldTile.Value++;
            PoolManager.Pools["BoardItems"].Spawn("SpecialTokenFound", transform.position, Quaternion.identity)
                .GetComponent<SpecialTokenFound>()
                .SetDestino("gold_tile");
            PoolManager.Pools["BoardItems"].Spawn("particle_explodetoken", PositionCameraInterface(), Quaternion.identity);
            Invoke("SpawnCoinAnim", 0.3f);
        }

        public void KillMetalTile()
        {
            // A value of 1 becomes 2 with the second sprite and stays. Any other value clears the
            // tile, drops a falling copy and counts the objective, so a tile starting at 1 takes
            // two hits. Every hit scores 10.
            if (MetalTile == 1)
            {
                SpriteMetal.SetSprite("metal2");
                MetalTile = 2;
                PoolManager.Pools["BoardItems"].Spawn("prefab_metalbreak", gameObject.transform.position, Quaternion.identity);
            }
            else
            {
                MetalTile = 0;
                PoolManager.Pools["BoardItems"].Spawn("prefab_metalbreak", gameObject.transform.position, Quaternion.identity);
                SpriteMetal.gameObject.SetActive(false);
                var Fade = PoolManager.Pools["BoardItems"].Spawn("FallSprite").GetComponent<FallSprite>();
                Fade.sprite.SetSprite("metal2");
                Fade.transform.position = transform.position;
                Board.board.Objectives.Metal.Value++;
            }
            SoundManager.PlaySFX("sfx-breaking-metal-tile");
            ScoreEffect.Spawn(10, transform.position);
        }

        public void FadeIn(float _delay)
        {
            // Alpha is forced to 0 first, so the 0.3-second tween always starts from transparent.
            // FadeOut instead starts from the current alpha.
            TabSprite.color = new Color(TabSprite.color.r, TabSprite.color.g, TabSprite.color.b, 0);
            LeanTween.alpha(TabSprite.gameObject, 1, 0.3f).setSprite(TabSprite).setDelay(_delay);
        }

        public void FadeOut(float _delay)
        {
            LeanTween.alpha(TabSprite.gameObject, 0, 0.3f).setSprite(TabSprite).setDelay(_delay);
        }

        public void ExplodeWithBomb()
        {
            if (Token)
            {
                PoolManager.Pools["BoardItems"].Spawn("token_explode", _token.transform.position, Quaternion.identity);
                // The token's FinishBombExplosion runs by name 1.4 seconds later, while the
                // explosion effect plays. An empty cell does nothing.
                Token.Invoke("FinishBombExplosion", 1.35f + 0.05f);
            }
        }
    }
}
