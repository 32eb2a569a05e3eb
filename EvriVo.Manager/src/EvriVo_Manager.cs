using Daedalus.Main;
using EvriVo.Manager.Gameboard;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EvriVo.Manager
{
    /// <summary>
    /// The game's layer: lays out the board, status bar and action bar, and runs a game of the
    /// levels in levels.json, or of generated levels in endless mode, from the messages the parts
    /// send.
    /// </summary>
    public class EvriVo_Manager : DaedalusLayer
    {
        public int TileSize { get; protected set; }
        public int BoardColumns { get; protected set; }
        public int BoardRows { get; protected set; }
        public int BoardHorOffset { get; protected set; }
        public int BoardVertOffset { get; protected set; }

        protected EvriVoOptions _options;
        protected GameBoard.GameBoard _gameBoard;
        protected List<Texture2D> _faceTiles;
        protected SpriteFont _font;
        protected Random _rnd = new Random();

        /// <summary>
        /// The board's state, followed from GameStateChanged.
        /// </summary>
        protected GameState _boardState = GameState.OVER;
        protected bool _gameRunning = false;
        protected int _level = 0;
        /// <summary>
        /// Makes the levels of an endless game; null while the levels come from levels.json.
        /// </summary>
        protected GravityMapGenerator _generator = null;
        /// <summary>
        /// The last ScoreSummary, shown until the next level or game starts.
        /// </summary>
        protected Dictionary<string, object> _summary = null;

        public EvriVo_Manager(EvriVoOptions options) : base(options)
        {
            _options = options;

            // The action bar takes one tile on the right and the status bar one tile at the
            // bottom. The board keeps a free cell round it, since paths may run one cell outside.
            TileSize = 64;
            int areaWidth = ActualWidth - TileSize, areaHeight = ActualHeight - TileSize;
            BoardColumns = areaWidth / TileSize - 2;
            BoardRows = areaHeight / TileSize - 2;
            BoardHorOffset = (areaWidth - BoardColumns * TileSize) / 2;
            BoardVertOffset = (areaHeight - BoardRows * TileSize) / 2;

            CreateGameObjects();
            // Textures 11 to 58 are the face tiles. A surprise tile among them would also match
            // a face name.
            _faceTiles = options.Textures.GetRange(11, 48);
            _gameBoard = new GameBoard.GameBoard(this, BoardColumns, BoardRows, _faceTiles);
            _font = options.SpriteFonts["Font1"];
            OnMessage += new MessageEvent(Message);

            options.SoundEffects[54].Play();
        }

        protected void Message(MessageArgs msgArgs)
        {
            switch (msgArgs.Title)
            {
                case "GameStateChanged":
                    _boardState = (GameState)msgArgs.Args["GameState"];
                    break;
                case "PlayClicked":
                    // A paused board resumes itself, so a game or level starts only on a board
                    // that is over.
                    if (_boardState == GameState.OVER)
                    {
                        if (_gameRunning)
                            LoadLevel(_level + 1);
                        else
                            StartGame(null);
                    }
                    break;
                case "InfiniteClicked":
                    // The endless button is hidden while a game runs, but still takes clicks.
                    if (!_gameRunning)
                    {
                        // Faces go by the lower-case names that GameBoard matches them with.
                        List<string> faces = _faceTiles.Select(x => x.Name.Split('\\').Last().ToLower()).ToList();
                        StartGame(new GravityMapGenerator(faces, 4, 12, BoardColumns, BoardRows));
                    }
                    break;
                case "TilesMatched":
                    PlayOneOf(60, 7);
                    break;
                case "TimeChanged":
                    if ((int)msgArgs.Args["TimeLeft"] == 10)
                        _options.SoundEffects[55].Play();
                    break;
                case "GameOver":
                    if ((GameOverState)msgArgs.Args["GameOverState"] == GameOverState.WIN)
                    {
                        PlayOneOf(0, 5);
                        // An endless game goes on; a game of levels.json ends after its last level.
                        if (_generator == null && _level >= _options.Levels.Length)
                            StopGame();
                    }
                    else
                    {
                        PlayOneOf(56, 4);
                        StopGame();
                    }
                    break;
                case "ScoreSummary":
                    _summary = msgArgs.Args;
                    break;
            }
        }

        protected void StartGame(GravityMapGenerator generator)
        {
            _generator = generator;
            _gameRunning = true;
            Disbatch("Manager", "All", "StartNewGame", null);
            Disbatch("Manager", "All", "GameStarted", null);
            _options.SoundEffects[53].Play();
            LoadLevel(1);
        }

        protected void StopGame()
        {
            _gameRunning = false;
            Disbatch("Manager", "All", "GameStopped", null);
        }

        protected void LoadLevel(int level)
        {
            _level = level;
            _summary = null;
            Disbatch("Manager", "All", "LevelChanged", new Dictionary<string, object>() { { "Level", level } });
            if (_generator != null)
            {
                LevelDetails details = _generator.CreateLevel();
                _gameBoard.ResetGameBoard(details.GravityMap, details.Faces, details.TimeLimit);
            }
            else
            {
                LevelOptions options = _options.Levels[level - 1];
                Disbatch("Manager", "All", "TilePointsChanged", new Dictionary<string, object>() { { "TilePoints", options.TilePoints } });
                Disbatch("Manager", "All", "TimeBonusChanged", new Dictionary<string, object>() { { "TimeBonus", options.TimeBonus } });
                _gameBoard.ResetGameBoard(options.GetGravityMap(), options.FaceTiles, options.TimeLimit);
            }
        }

        protected void PlayOneOf(int first, int count)
        {
            _options.SoundEffects[first + _rnd.Next(count)].Play();
        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // The logo and the summary are centred over the board.
            int centreX = HorizontalOffset + BoardHorOffset + BoardColumns * TileSize / 2;
            int centreY = VerticalOffset + BoardVertOffset + BoardRows * TileSize / 2;
            Rectangle screen = new Rectangle(HorizontalOffset, VerticalOffset, ActualWidth, ActualHeight);
            if (_gameRunning)
                DrawTexture(spriteBatch, _options.Textures[1], screen, 0f);
            else
            {
                DrawTexture(spriteBatch, _options.Textures[2], screen, 0f);
                DrawTexture(spriteBatch, _options.Textures[0], new Rectangle(centreX - TileSize * 2, centreY - TileSize, TileSize * 4, TileSize * 2), 0.1f);
            }

            if (_summary != null)
            {
                string[] lines =
                {
                    string.Format("Level Score {0}", _summary["CurScore"]),
                    string.Format("Time Bonus {0}", _summary["TimeBonus"]),
                    string.Format("Level Total {0}", _summary["LevelScore"]),
                    string.Format("Game Score {0}", _summary["Score"])
                };
                // Menu top (111), middle (110) and bottom (109).
                int width = TileSize * 5, edge = TileSize / 2, middle = _font.LineSpacing * lines.Length;
                int x = centreX - width / 2, y = centreY - middle / 2;
                DrawTexture(spriteBatch, _options.Textures[111], new Rectangle(x, y - edge, width, edge), 0.95f);
                DrawTexture(spriteBatch, _options.Textures[110], new Rectangle(x, y, width, middle), 0.95f);
                DrawTexture(spriteBatch, _options.Textures[109], new Rectangle(x, y + middle, width, edge), 0.95f);
                for (int i = 0; i < lines.Length; i++)
                    spriteBatch.DrawString(_font, lines[i], new Vector2(x + edge, y + i * _font.LineSpacing), Color.Black, 0f, Vector2.Zero, Scale, SpriteEffects.None, 0.96f);
            }

            base.Draw(gameTime, spriteBatch);
        }

        protected void DrawTexture(SpriteBatch spriteBatch, Texture2D texture, Rectangle rect, float z)
        {
            spriteBatch.Draw(texture, rect, null, Color.White, 0f, Vector2.Zero, SpriteEffects.None, z);
        }
    }
}
