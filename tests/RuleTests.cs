/*
 * Tests the board's rules directly on GameBoard and the gravity map types instead of through
 * clicks. ProbeBoard lays out tiles from rows of letters and calls the board's FindPath and
 * PerformGravity. It maps tiles back to letters so results read as strings. The path and gravity
 * tests build these boards on a running GameSession inside GameThread.Run. The generator test
 * needs no game; it walks every cell's gravity path to show none loops.
 */
using EvriVo.Manager;
using EvriVo.Manager.GameBoard;
using EvriVo.Manager.Gameboard;
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace EvriVo.Tests
{
    /// <summary>
    /// The board's rules that the jobs rest on: paths between tiles, gravity and generated levels.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// A board on the running game's manager, laid out from rows of letters ('.' is empty);
        /// every letter is a tile, told apart by its letter.
        /// </summary>
        class ProbeBoard : GameBoard
        {
            /// <summary>
            /// Every tile gets the same face texture, so this map, keyed by tile object, is what
            /// tells them apart.
            /// </summary>
            readonly Dictionary<ITile, char> _letters = new Dictionary<ITile, char>();

            /// <summary>
            /// Width comes from the first row and height from the number of rows; textures 11 to 58
            /// are passed to the base board.
            /// </summary>
            public ProbeBoard(GameSession game, params string[] rows)
                : base(game.Manager, rows[0].Length, rows.Length, game.Options.Textures.GetRange(11, 48))
            {
                // Every cell that is not '.' gets a new tile, recorded with its letter before it
                // is placed.
                foreach (Vector2 cell in _tileSlots.Keys.Where(x => rows[(int)x.Y][(int)x.X] != '.'))
                {
                    Tile tile = game.Manager.Factory.CreateObject<Tile>(new Dictionary<string, object>() { { "Texture", @"Textures\Tiles\Face01a" } });
                    _letters.Add(tile, rows[(int)cell.Y][(int)cell.X]);
                    _tileSlots[cell].SetTile(tile);
                }
            }

            /// <summary>
            /// Single throws unless exactly one tile holds the letter, so 'A' and 'B' must each
            /// appear once.
            /// </summary>
            Vector2 Cell(char letter) => _tileSlots.Single(x => x.Value.HasTile && _letters[x.Value.Tile] == letter).Key;

            /// <summary>
            /// Searches from A to B with an empty stack and the given turn limit; null means no
            /// path.
            /// </summary>
            public List<Vector2> Path(int turns = 2) => FindPath(Cell('A'), Cell('B'), new Stack<Vector2>(), turns);

            /// <summary>
            /// Every slot takes its direction from the map before one gravity pass; the board is
            /// then read back row by row, with '.' for empty.
            /// </summary>
            public string[] Fall(IGravityMap map)
            {
                foreach (ITileSlot slot in _tileSlots.Values)
                    slot.Gravity = map.GetDirection(slot.Position);
                PerformGravity();
                return Enumerable.Range(0, _rows).Select(r => new string(Enumerable.Range(0, _cols)
                    .Select(c => _tileSlots[new Vector2(c, r)].Tile is ITile tile ? _letters[tile] : '.').ToArray())).ToArray();
            }
        }

        [Fact]
        public void FindPathTakesAtMostTwoTurnsAndMayRunOneCellOutsideTheBoard()
        {
            GameThread.Run(() =>
            {
                using GameSession game = new GameSession();
                // A straight run: A, two empty cells and B give 4 cells.
                Assert.Equal(4, new ProbeBoard(game, "A..B").Path().Count);
                // A at (1,1) goes down to (1,3), right to (3,3) and up to B at (3,1): 7 cells with
                // two turns.
                Assert.Equal(7, new ProbeBoard(game, "XXXXXX", "XAXBXX", "X.X.XX", "X...XX", "XXXXXX").Path().Count);

                // A and B are walled in by X tiles, so the only way runs up through row -1 and
                // back down: A, (0,-1), (1,-1), (2,-1), B.
                List<Vector2> roundTheEdge = new ProbeBoard(game, "AXB", "XXX").Path();
                Assert.Equal(5, roundTheEdge.Count);
                Assert.Contains(roundTheEdge, x => x.Y == -1);

                // A is boxed in on all four sides, so even five turns find no path.
                Assert.Null(new ProbeBoard(game, "XXX.", "XAX.", "XXXB").Path(5));

                // The way down, right, up and right again to B at (4,1) turns three times, so it
                // fails at two turns and succeeds at three.
                ProbeBoard threeTurns = new ProbeBoard(game, "XXXXXX", "XAX.BX", "X.X.XX", "X...XX", "XXXXXX");
                Assert.Null(threeTurns.Path());
                Assert.NotNull(threeTurns.Path(3));
            });
        }

        [Fact]
        public void TilesFallTheWayEachGravityMapPoints()
        {
            GameThread.Run(() =>
            {
                using GameSession game = new GameSession();
                Assert.Equal(new[] { "...", "A.B" },
                    new ProbeBoard(game, "A..", "..B").Fall(new GravityMapSingleDirection(GravityDirection.DOWN)));
                // Columns fall up, down and not at all: A rises to row 0, B sinks to row 3 and C
                // stays in row 1.
                Assert.Equal(new[] { "A..", "..C", "...", ".B." },
                    new ProbeBoard(game, "...", "ABC", "...", "...").Fall(new GravityMapColumnDirection(new[] { GravityDirection.UP, GravityDirection.DOWN, GravityDirection.NONE })));
                Assert.Equal(new[] { "A..", "..B" },
                    new ProbeBoard(game, ".A.", ".B.").Fall(new GravityMapRowDirection(new[] { GravityDirection.LEFT, GravityDirection.RIGHT })));
                // Tiles follow the cells' directions one after another; the short last column ends the way.
                GravityDirection[][] map =
                {
                    new[] { GravityDirection.DOWN, GravityDirection.RIGHT },
                    new[] { GravityDirection.RIGHT, GravityDirection.RIGHT },
                    new[] { GravityDirection.UP }
                };
                // A goes down from (0,0), then right along row 1 to (2,1), which has no entry; B
                // at (2,0) points up and stays.
                Assert.Equal(new[] { "..B", "..A" }, new ProbeBoard(game, "A.B", "...").Fall(new GravityMapFullMap(map)));
            });
        }

        [Fact]
        public void GeneratedLevelsHaveNoClosedGravityLoopAndAFewDistinctFaces()
        {
            const int cols = 9, rows = 4;
            List<string> faces = Enumerable.Range(1, 48).Select(x => string.Format("face{0:00}a", x)).ToList();
            GravityMapGenerator generator = new GravityMapGenerator(faces, 4, 12, cols, rows);
            Dictionary<GravityDirection, Vector2> steps = new Dictionary<GravityDirection, Vector2>()
            {
                { GravityDirection.UP, -Vector2.UnitY }, { GravityDirection.DOWN, Vector2.UnitY },
                { GravityDirection.LEFT, -Vector2.UnitX }, { GravityDirection.RIGHT, Vector2.UnitX }
            };
            // Fifty generated levels must each have 4 to 11 faces, none repeated.
            for (int i = 0; i < 50; i++)
            {
                LevelDetails level = generator.CreateLevel();
                Assert.InRange(level.Faces.Length, 4, 11);
                Assert.Equal(level.Faces.Length, level.Faces.Distinct().Count());
                for (int c = 0; c < cols; c++)
                    for (int r = 0; r < rows; r++)
                    {
                        // A way through the map leaves the board or stops before it could repeat a cell.
                        Vector2 cell = new Vector2(c, r);
                        int length = 0;
                        // The walk stops on leaving the board, on NONE, or after cols*rows = 36
                        // steps. A walk still on the board after 37 steps has repeated a cell, so
                        // length 37 fails.
                        for (GravityDirection dir; length <= cols * rows && cell.X >= 0 && cell.X < cols && cell.Y >= 0 && cell.Y < rows
                            && (dir = level.GravityMap.GetDirection(cell)) != GravityDirection.NONE; length++)
                            cell += steps[dir];
                        Assert.True(length <= cols * rows);
                    }
            }
            // Raising the second bound to 49, above the 48 names in faces, makes the constructor
            // throw.
            Assert.Throws<Exception>(() => new GravityMapGenerator(faces, 4, 49, cols, rows));
        }
    }
}
