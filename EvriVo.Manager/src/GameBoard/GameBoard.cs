/*
 * Runs a tile-pairing board game on a grid of slots keyed by column and row, driven by the
 * engine's update and message events that the constructor subscribes to. ResetGameBoard fills
 * every slot with random same-texture pairs, assigns each slot a gravity direction, and reshuffles
 * until some pair can be matched. Each active update then matches two selected tiles, swaps them
 * for poofs, removes finished poofs, lets tiles fall and reshuffles again if needed. Paths between
 * tiles may have at most two turns and may run one cell outside the grid. State changes, timer
 * ticks, matches and game over are broadcast through the engine's Disbatch.
 */
using Daedalus.Main;
using Daedalus.Main.Interfaces;
using EvriVo.Manager;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EvriVo.Manager.GameBoard
{
    public class GameBoard : IGameBoard
    {
        /// <summary>
        /// Engine that supplies the object factory, sound bank, event subscriptions and message
        /// dispatch used throughout.
        /// </summary>
        protected EvriVo_Manager _engine;
        /// <summary>
        /// Keyed by Vector2(column, row), so X is the column and Y the row; the set of keys is
        /// fixed in the constructor and only slot contents change afterwards.
        /// </summary>
        protected Dictionary<Vector2, ITileSlot> _tileSlots;
        protected List<Texture2D> _tileTextures;
        protected int _cols, _rows;
        protected IGameObject _scoreManager;

        /// <summary>
        /// Every assignment records the previous state and broadcasts GameStateChanged, even when
        /// the new value equals the current one.
        /// </summary>
        protected GameState GameState
        {
            get
            {
                return _curGameState;
            }
            set
            {
                _prevGameState = _curGameState;
                _curGameState = value;
                _engine.Disbatch("GameBoard", "All", "GameStateChanged", new Dictionary<string, object>() { { "GameState", _curGameState } });
            }
        }
        protected GameState _curGameState = GameState.OVER;
        protected GameState _prevGameState = GameState.OVER;
        /// <summary>
        /// Zero means untimed: UpdateTime and both time checks in CheckForGameOver skip their work.
        /// </summary>
        protected int _timeLimit = 0;              // in seconds
        protected int _lastBroadcastTime = 0;     //in seconds
        /// <summary>
        /// Null until the first timed update after a reset; that update only sets it to zero, so
        /// counting starts on the following frame.
        /// </summary>
        protected TimeSpan? _timeElapsed = null;

        public GameBoard(EvriVo_Manager engine, int cols, int rows, List<Texture2D> tileTextures)
        {
            // The constructor throws only when both counts are odd; a 3 by 4 board passes with 12
            // slots.
            if(cols % 2 != 0 && rows % 2 != 0)
                throw new ArgumentException("Rows or Columns must be even so there are an even number of tile");
            if ((tileTextures?.Count ?? 0) < 1)
                throw new ArgumentException("At least on tile texture must be provided to create a game board.");
            _engine = engine;
            _tileTextures = tileTextures;
            _rows = rows;
            _cols = cols;
            // Setting the property here already dispatches GameStateChanged during construction.
            GameState = GameState.OVER;

            _scoreManager = new ScoreManager(_engine);
            // SystemSetup is called before Initialize, with no initialization arguments.
            _scoreManager.SystemSetup();
            _scoreManager.Initialize(null);

            _tileSlots = new Dictionary<Vector2, ITileSlot>();
            // From here the board reacts to every engine update and message until nothing
            // unsubscribes it.
            _engine.OnUpdate += new UpdateEvent(Update);
            _engine.OnMessage += new MessageEvent(Message);

            for (int r = 0; r < rows; r++)
            {
                for (int c = 0; c < cols; c++)
                {
                    Vector2 pos = new Vector2(c,r);
                    _tileSlots.Add(pos, new TileSlot(_engine, pos));
                }
            }
        }

        public void ResetGameBoard(IGravityMap gravityMap, string[] tileNames, int timeLimit = 0)
        {
            // Existing tiles are destroyed first so the pairing loop below starts from all slots
            // empty.
            ClearBoard();

            _timeLimit = timeLimit;
            _timeElapsed = null;
            // Announces the full limit before any time has passed, e.g. TimeLeft 60 for a
            // 60-second level.
            _engine.Disbatch("GameBoard", "All", "TimeChanged", new Dictionary<string, object>() { { "TimeLeft", _timeLimit } });


            Random rnd = new Random();

            //Randomly place I pair of tiles for each tile slot
            int rnd1, rnd2;
            List<ITileSlot> remainingSlots = _tileSlots.Select(pair => pair.Value).ToList();
            // With a name group, only textures whose lowercased name contains one of the group
            // entries are offered; with null, every texture is offered.
            String[] tileNameChoices = tileNames != null ? _tileTextures.Where(x => TextureIsInGroup(x, tileNames)).Select(x => x.Name).ToArray()
                : _tileTextures.Select(x => x.Name).ToArray();
            // Each pass fills two different slots with tiles of the same texture and removes both,
            // so tile types always come in pairs.
            while (remainingSlots.Count > 0)
            {
                rnd1 = rnd.Next(0, remainingSlots.Count);
                rnd2 = rnd.Next(0, remainingSlots.Count);
                // On a collision the second index moves one step and wraps: with 4 slots left and
                // both picks 3, rnd2 becomes 0.
                if (rnd1 == rnd2)
                {
                    rnd2++;
                    if (rnd2 >= remainingSlots.Count)
                        rnd2 = 0;
                }
                int rtex = rnd.Next(0, tileNameChoices.Length);
                String tex = tileNameChoices[rtex];
                // Both tiles of the pair are created from this same argument dictionary, so they
                // share texture and layer.
                Dictionary<string, Object> tileArgs = new Dictionary<string, object>()
                {
                    {"Texture", tex },
                    {"ZLayer", .5f }
                };
                remainingSlots[rnd1].SetTile(_engine.Factory.CreateObject<Tile>(tileArgs));
                remainingSlots[rnd2].SetTile(_engine.Factory.CreateObject<Tile>(tileArgs));
                // The higher index is removed first so the lower index still points at the right
                // slot; with rnd1 1 and rnd2 3, index 3 goes, then 1.
                if (rnd2 > rnd1)
                {
                    remainingSlots.RemoveAt(rnd2);
                    remainingSlots.RemoveAt(rnd1);
                }
                else
                {
                    remainingSlots.RemoveAt(rnd1);
                    remainingSlots.RemoveAt(rnd2);
                }
            }

            //All Tiles are place on slots now set the gravity for each slot
            foreach (var tileSlot in _tileSlots.Values)
            {
                // Gravity belongs to the slot, not the tile, so a tile takes the direction of
                // whatever slot it lands in.
                tileSlot.Gravity = gravityMap.GetDirection(tileSlot.Position);
            }

            // Randomly rearranges tiles until at least one same-type pair has a legal path, so a
            // level never starts without a move.
            while(!CheckForValidMoves())
            {
                ReShuffle();
            }

            //signal the game can start
            GameState = GameState.ACTIVE;
            _engine.Disbatch("GameBoard", "All", "LevelStarted", null);
        }

        protected bool TextureIsInGroup(Texture2D texture, string[] group)
        {            
            // Only the texture name is lowercased; group entries are compared as given, as
            // substrings, so "RedGem" matches the entry "gem".
            string lower = texture.Name.ToLower();
            foreach (var x in group)
            {
                if(lower.Contains(x))
                    return true;
            }
            return false;
        }

        public void ClearBoard()
        {
            // The occupied slots are gathered into a list first, then each tile is destroyed and
            // its slot emptied.
            List<ITileSlot> toDelete = _tileSlots.Where(x => x.Value.HasTile).Select(x => x.Value).ToList();
            foreach (var tileSlot in toDelete)
            {
                tileSlot.Tile.Destroy();
                tileSlot.Clear();
            }
        }

        public void ReShuffle()
        {
            // Only occupied slots take part, so empty slots stay empty and the tile count is
            // unchanged; poofs are moved like any other tile.
            List<ITileSlot> occupiedSlots = _tileSlots.Select(x => x.Value).Where(x => x.HasTile).ToList();
            List<ITile> tiles = occupiedSlots.Select(x => x.Tile).ToList();

            Random rnd = new Random();
            //Clear (null) all the slots and then reset the tiles into random slot positions
            foreach (var tileslot in occupiedSlots)
                tileslot.Clear();

            // Each tile takes a random slot from the shrinking list, so every slot receives
            // exactly one tile.
            foreach (var tile in tiles)
            {
                int rnd1 = rnd.Next(0, occupiedSlots.Count);
                occupiedSlots[rnd1].SetTile(tile);
                occupiedSlots.RemoveAt(rnd1);
            }
            _engine.Disbatch("GameBoard", "All", "Reshuffle", null);
        }

        public void Update(UpdateArgs updateArgs)
        {
            // Nothing runs while paused or over, which also stops matching and the clock.
            if(GameState == GameState.ACTIVE) {

                bool tilesMatched = false;
                bool anyPoofsComplete = false;
                //find any selected tiles (more than one cannot be selected at required)
                List<ITile> selectedTiles =_tileSlots.Select(x => x.Value.Tile)
                                                     .Where(x => x?.Selected == true)
                                                     .OrderByDescending(x => x.WhenSelected).ToList();

                //Match check
                tilesMatched = MatchTiles(selectedTiles, updateArgs.GameTime);

                //Deselect Old Tiles
                DeSelectOldTiles(selectedTiles);

                if (tilesMatched)
                {
                    // After a match every remaining tile is deselected so that nothing carries
                    // over to the next pair.
                    DeSelectAllTiles(_tileSlots.Where(x => x.Value.HasTile).Select(x => x.Value.Tile));
                }
                else
                {
                    // A sound plays only for the first slot found with a just-selected tile, and
                    // only when no match happened in this frame.
                    ITile justSelectedTile = _tileSlots.Where(x => x.Value?.Tile?.JustSelected == true)
                                              .Select(x => x.Value).FirstOrDefault()?.Tile;
                    if(justSelectedTile != null)
                    {
                        _engine.SoundBank.PlaySound(justSelectedTile.SoundFX, 1f, 0, 0);
                    }
                }

                //Poof Removal Phase
                List<ITileSlot> poofSlots = _tileSlots.Where(x => x.Value.HasTile && x.Value.Tile is IPoof).Select(x => x.Value).ToList();
                // Finished poofs are removed in this frame; poofs still animating keep occupying
                // their slots.
                List<ITileSlot> completePoofSlots = poofSlots.Where(x => ((IPoof)x.Tile).IsPoofComplete).ToList();
                anyPoofsComplete = DestroyPoofs(completePoofSlots);

                //There should only be this many tiles now minus any poof that is still going
                if (anyPoofsComplete)
                {
                    //Handle gravity
                    PerformGravity();
                    // Gravity may leave no legal pair, so the board is reshuffled until one exists
                    // or the board is empty.
                    while (!CheckForValidMoves())
                    {
                        ReShuffle();
                    }
                }

                // Timer advances only in active frames, so paused time is not counted.
                UpdateTime(updateArgs.GameTime);

                //Check for game over, if poof is still going, tiles wont be 0 yet, so weait until its done and check again
                CheckForGameOver();
            }
            
        }

        /// <summary>
        /// Returns true only when exactly two tiles are selected, share a type and are joined by a
        /// path with at most two turns.
        /// </summary>
        protected bool MatchTiles(List<ITile> selectedTiles, GameTime gameTime)
        {
            bool anyMatches = false;
            if (selectedTiles.Count == 2)
            {
                // The slots are queried again from the dictionary, so their order follows the
                // dictionary, not selection time.
                List<ITileSlot> selectedSlots =_tileSlots.Select(x => x.Value).Where(x => x?.Tile?.Selected == true).ToList();
                if (IsValidMatch(selectedSlots[0], selectedSlots[0].Tile, selectedSlots[1], selectedSlots[1].Tile))
                {
                    //Destroy the two tiles
                    selectedSlots[0].Tile.Destroy();
                    selectedSlots[1].Tile.Destroy();
                    selectedSlots[0].Clear();
                    selectedSlots[1].Clear();
                    //create two poofs
                    Dictionary<string, Object> poofArgs = new Dictionary<string, object>() { { "TimeCreated", gameTime.TotalGameTime },
                                                                                            { "ZLayer", .51f}};
                    // Each matched slot now holds a poof layered just above tiles; both poofs
                    // share one creation time.
                    selectedSlots[0].SetTile(_engine.Factory.CreateObject<Poof>(poofArgs));
                    selectedSlots[1].SetTile(_engine.Factory.CreateObject<Poof>(poofArgs));

                    poofArgs.Clear();
                    poofArgs.Add("Texture", "DarkGray");
                    poofArgs.Add("ZLayer", .51f);
                    // The connector receives the same path used to validate the match, ordered
                    // from the second slot back to the first.
                    poofArgs.Add("Path", FindPath(selectedSlots[0].Position, selectedSlots[1].Position, new Stack<Vector2>(), 2));
                    poofArgs.Add("TimeCreated", gameTime.TotalGameTime);
                    _engine.Factory.CreateObject<Connector>(poofArgs);
                                        

                    anyMatches = true;
                    _engine.Disbatch("GameBoard", "All", "TilesMatched", null);
                }
            }
            return anyMatches;
        }

        protected void DeSelectOldTiles(List<ITile> selectedTiles)
        {
            // Index 0 is the newest selection and is kept; all older selections are cleared.
            if (selectedTiles.Count > 1)
            {
                for(int x = 1; x < selectedTiles.Count; x++)
                    selectedTiles[x].DeSelect();
            }
        }

        /// <summary>
        /// Reports true when at least one slot was emptied, which is what triggers gravity in
        /// Update.
        /// </summary>
        protected bool DestroyPoofs(List<ITileSlot> poofSlots)
        {
            bool anyPoofsComplete = false;
            if (poofSlots.Count > 0)
            {
                anyPoofsComplete = true;
                foreach (var tileSlot in poofSlots)
                {
                    tileSlot.Tile.Destroy();
                    tileSlot.Clear();
                }
            }
            return anyPoofsComplete;
        }

        protected void PerformGravity()
        {
            // Sweeps repeatedly until a full pass moves nothing; a tile moves at most one cell per
            // pass, into an existing empty slot.
            bool anyFalls = true;
            while (anyFalls)
            {
                anyFalls = false;
                foreach (var slot in _tileSlots.Values)
                {
                    if(slot.Gravity != GravityDirection.NONE && slot.HasTile)
                    {
                        var fallPos = GetFallPosition(slot);
                        if (_tileSlots.ContainsKey(fallPos) && !_tileSlots[fallPos].HasTile)
                        {
                            _tileSlots[fallPos].SetTile(slot.Tile);
                            slot.Clear();
                            anyFalls = true;
                        }
                    }
                }
            }
        }

        protected void DeSelectAllTiles(IEnumerable<ITile> tiles)
        {
            foreach (var tile in tiles)
            {
                tile.DeSelect();
            }
        }

        protected void UpdateTime(GameTime gameTime)
        {
            // In this branch, whole-second changes are broadcast as time left.
            if (_timeLimit != 0)
            {
                if (_timeElapsed == null)
                {
                    _timeElapsed = new TimeSpan();
                }
                else
                {
                    _timeElapsed = _timeElapsed + gameTime.ElapsedGameTime;
                    int elapsedSeconds = (int)_timeElapsed.Value.TotalSeconds;
                    // This broadcasts once per whole-second change. With a 60-second limit and
                    // 12.7 seconds elapsed, elapsedSeconds is 12 and TimeLeft is 48.
                    if (elapsedSeconds != _lastBroadcastTime)
                    {
                        _lastBroadcastTime = elapsedSeconds;
                        _engine.Disbatch("GameBoard", "All", "TimeChanged", new Dictionary<string, object>() { { "TimeLeft", _timeLimit - elapsedSeconds } });
                    }
                }
            }
        }

        protected void CheckForGameOver()
        {
            // Poofs are counted as tiles, so a win waits until the last poof has been removed.
            int count = _tileSlots.Where(x => x.Value.HasTile).Select(x => x.Value.Tile).Count();

            if (count <= 0)
            {
                //This is a win game over
                GameState = GameState.OVER;
                int timeRemaining = 0;
                if (_timeLimit != 0 && _timeElapsed.HasValue)
                    timeRemaining = (int)(_timeLimit - _timeElapsed.Value.TotalSeconds);
                _engine.Disbatch("GameBoard", "All", "GameOver", new Dictionary<string, object>() { { "GameOverState", GameOverState.WIN }, { "TimeRemaining", timeRemaining } });
            }
            // The loss check uses strictly greater, so with a 60-second limit it fires once
            // elapsed time exceeds 60 seconds.
            if (_timeLimit != 0 && _timeElapsed.HasValue && _timeElapsed.Value.TotalSeconds > _timeLimit)
            {
                //somehow time went over, this is a lose game over, dont allow this to exceeded zero
                GameState = GameState.OVER; 
                _engine.Disbatch("GameBoard", "All", "GameOver", new Dictionary<string, object>() { { "GameOverState", GameOverState.LOSE }, { "TimeRemaining", 0 } });
            }
        }

        protected bool CheckForValidMoves()
        {
            // An empty board counts as having moves, which lets the reshuffle loops end once every
            // tile is gone.
            if (_tileSlots.Count(x => x.Value.HasTile) <= 0)
                return true;
            // Checks every ordered pair of distinct positions within each tile type and stops at
            // the first one with a legal path.
            string[] types = _tileSlots.Where(x => x.Value.HasTile).Select(x => x.Value.Tile.TileType).Distinct().ToArray();
            foreach(var type in types)
            {
                List<Vector2> group = _tileSlots.Where(x => x.Value.Tile?.TileType == type).Select(x =>x.Key).ToList();
                foreach(var g1 in group)
                {
                    foreach(var g2 in group)
                    {
                        if(g1 != g2)
                        {
                            if(IsValidMatch(_tileSlots[g1], _tileSlots[g1].Tile, _tileSlots[g2], _tileSlots[g2].Tile))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        protected bool IsValidMatch(ITileSlot s1, ITile t1, ITileSlot s2, ITile t2)
        {
            //Check first to make sure they match type, then make sure they have a valid path
            if(t1.TileType == t2.TileType)
            {
                // Allows at most two turns, so a connecting path has at most three straight
                // segments.
                if(FindPath(s1.Position, s2.Position, new Stack<Vector2>(), 2) != null)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Recursive depth-first search returning the shortest path found, ordered from end back to
        /// start, or null when no path exists.
        /// </summary>
        protected List<Vector2> FindPath(Vector2 start, Vector2 end, Stack<Vector2> visited, int turnsLeft)
        {
            // Positions one cell outside the grid are allowed, so paths can wrap around the board
            // edge; off-grid cells have no slot and never block.
            if (start.X < -1 || start.Y < -1 || start.X > _cols || start.Y > _rows)
                return null;

            // The target is tested before blocking, so an occupied end slot can still be reached.
            if (start == end)
            {
                return new List<Vector2> { start };
            }

            // The starting slot is exempt because the visited stack is empty there; any other
            // occupied slot ends this branch.
            if ((_tileSlots.ContainsKey(start) && _tileSlots[start]?.HasTile == true) && visited.Count != 0)
            {
                //something blocks the way from the current position
                return null;
            }

            //Try all four moves
            Vector2 moveU = new Vector2(start.X, start.Y - 1);
            Vector2 moveL = new Vector2(start.X - 1, start.Y);
            Vector2 moveD = new Vector2(start.X, start.Y + 1);
            Vector2 moveR = new Vector2(start.X + 1, start.Y);

            bool moveU_Valid = canMoveTo(visited, start, moveU, turnsLeft);
            bool moveL_Valid = canMoveTo(visited, start, moveL, turnsLeft);
            bool moveD_Valid = canMoveTo(visited, start, moveD, turnsLeft);
            bool moveR_Valid = canMoveTo(visited, start, moveR, turnsLeft);
            int turnsLeft_moveU = calcTurnsLeft(visited, start, moveU, turnsLeft);
            int turnsLeft_moveL = calcTurnsLeft(visited, start, moveL, turnsLeft);
            int turnsLeft_moveD = calcTurnsLeft(visited, start, moveD, turnsLeft);
            int turnsLeft_moveR = calcTurnsLeft(visited, start, moveR, turnsLeft);

            // The stack only supplies the previous position through Peek so the next step's
            // direction can be compared; it is pushed before the four branches and popped after
            // them.
            visited.Push(start);
            List<Vector2> shortestPath = null;
            if (moveU_Valid) shortestPath = Shorter(shortestPath, FindPath(moveU, end, visited, turnsLeft_moveU));
            if (moveL_Valid) shortestPath = Shorter(shortestPath, FindPath(moveL, end, visited, turnsLeft_moveL));
            if (moveD_Valid) shortestPath = Shorter(shortestPath, FindPath(moveD, end, visited, turnsLeft_moveD));
            if (moveR_Valid) shortestPath = Shorter(shortestPath, FindPath(moveR, end, visited, turnsLeft_moveR));
            visited.Pop();            

            // The current cell is appended after the recursion returns, which is why the list runs
            // from end to start.
            if(shortestPath != null)
                shortestPath.Add(start);
            return shortestPath;
        }

        /// <summary>
        /// Turning costs one turn and going straight costs nothing; the first step from the start
        /// is free in any direction because no previous direction exists.
        /// </summary>
        protected int calcTurnsLeft(Stack<Vector2> visited, Vector2 cur, Vector2 next, int turnsLeft)
        {
            if (turnsLeft <= 0)
                return 0;
            if (visited.Count <= 0)
                return turnsLeft;
            char prevDirection = GetDirection(visited.Peek(), cur);
            char curDirection = GetDirection(cur, next);
            if (prevDirection == curDirection)
                return turnsLeft;
            return turnsLeft - 1;
        }

        /// <summary>
        /// A step is refused when it reverses the previous direction or turns with no turns left;
        /// going straight is always allowed.
        /// </summary>
        protected bool canMoveTo(Stack<Vector2> visited, Vector2 cur, Vector2 next, int turnsLeft)
        {
            if (visited.Count == 0)
                return true;
            char prevDirection = GetDirection(visited.Peek(), cur);
            char curDirection = GetDirection(cur, next);
            //Cant turn around
            if ((prevDirection == 'l' && curDirection == 'r') || (prevDirection == 'r' && curDirection == 'l'))
                return false;
            if ((prevDirection == 'u' && curDirection == 'd') || (prevDirection == 'd' && curDirection == 'u'))
                return false;

            //if its the same direction or we have turns left then its a good move
            if (prevDirection == curDirection || turnsLeft > 0)
                return true;
            //otherwise were real s outta luck
            return false;
        }

        /// <summary>
        /// X is compared first; for the single-axis steps used here, only one axis differs anyway.
        /// </summary>
        protected char GetDirection(Vector2 p1, Vector2 p2)
        {
            if (p2.X < p1.X) return 'l';
            if (p2.X > p1.X) return 'r';
            if (p2.Y > p1.Y) return 'd'; 
            if (p2.Y < p1.Y) return 'u'; 
            return 'o'; //no direction
        }
        
        /// <summary>
        /// Ties keep the current path, so among equal lengths the earlier direction in the order
        /// up, left, down, right wins.
        /// </summary>
        protected List<Vector2> Shorter(List<Vector2> curPath, List<Vector2> newPath)
        {
            if (newPath == null)
                return curPath;
            if (curPath == null)
                return newPath;
            if (newPath.Count < curPath.Count)
                return newPath;
            return curPath;
        }

        /// <summary>
        /// The result is the neighbour in the slot's gravity direction; any other direction returns
        /// the slot's own position.
        /// </summary>
        protected Vector2 GetFallPosition(ITileSlot slot)
        {
            Vector2 pos = slot.Position;
            switch (slot.Gravity)
            {
                case GravityDirection.UP:
                    return new Vector2(pos.X, pos.Y - 1);
                case GravityDirection.RIGHT:
                    return new Vector2(pos.X + 1, pos.Y);
                case GravityDirection.DOWN:
                    return new Vector2(pos.X, pos.Y + 1);
                case GravityDirection.LEFT:
                    return new Vector2(pos.X - 1, pos.Y);
            }
            // The returned position holds this slot's own tile, so PerformGravity never moves a
            // tile there.
            return new Vector2(pos.X, pos.Y);

        }

        public void Message(MessageArgs msgArgs)
        {
            // Play resumes only from a paused state, and pause applies only to an active state, so
            // neither message can revive a finished game.
            if (msgArgs == null) return;

            if (msgArgs.From == "PlayPause" && msgArgs.Title == "PlayClicked")
            {
                if (GameState == GameState.PAUSED)
                {
                    //Re-start the game unpausing tiles and the clock
                    GameState = GameState.ACTIVE;
                    
                }
            }
            if (msgArgs.From == "PlayPause" && msgArgs.Title == "PauseClicked")
            {
                if (GameState == GameState.ACTIVE)
                {
                    //pause the game, pausing tiles and the clock
                    GameState = GameState.PAUSED;
                }
            }
            // A reshuffle request is honoured from any sender and in any game state.
            if(msgArgs.Title == "ReshuffleClicked")
            {
                ReShuffle();
            }

        }
    }
}
