/*
 * Drives a whole game session through xUnit, one test per player-facing job: starting, playing,
 * matching, pausing, reshuffling, the clock, clearing levels, endless play, quitting, gravity
 * maps, saves and the file system. Each test runs inside GameThread.Run and builds its own
 * GameSession. It acts through that session's ClickButton, ClickTile, Tick, Match and ClearBoard
 * helpers. It then checks the messages the manager sent, private fields read by reflection through
 * GameSession.Field, or single pixels of a rendered frame against a texture's colour. Files a test
 * writes are deleted in finally blocks, so each run starts without them.
 */
using Daedalus.Main;
using EvriVo.Manager;
using EvriVo.Manager.GameBoard;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

namespace EvriVo.Tests
{
    /// <summary>
    /// One test a job of shared/JOBS.md, through Game1 and its manager as the program joins them.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// A screen point the tests sample to see what covers the board: one texture on the home
        /// screen, another after a level is won.
        /// </summary>
        static readonly Point BoardCentre = new Point(368, 208);

        /// <summary>
        /// Reads a private int of the status bar by reflection; Single throws unless the factory
        /// holds exactly one StatusBar, so every read also checks that.
        /// </summary>
        static int StatusBarValue(GameSession game, string field)
        {
            return GameSession.Field<int>(game.Manager.Factory.FindGameObjectsByType<EvriVo.Manager.StatusBar.StatusBar>().Single(), field);
        }

        /// <summary>
        /// Collects the TimeLeft argument of every TimeChanged message in the order sent, so Last
        /// is the newest clock reading.
        /// </summary>
        static List<int> TimesLeft(GameSession game)
        {
            return game.Sent("TimeChanged").Select(x => (int)x.Args["TimeLeft"]).ToList();
        }

        [Fact]
        public void StartLoadsAllContentAndShowsTheHomeScreenWithBothBars()
        {
            GameThread.Run(() =>
            {
                using GameSession game = new GameSession();
                // The counts are fixed by the loaded content; checking the name at index 11 tests
                // the list's order as well as its length.
                Assert.Equal(113, game.Options.Textures.Count);
                Assert.Equal(67, game.Options.SoundEffects.Count);
                Assert.Equal(@"sfx\face\face07", game.Options.SoundEffects[11].Name);
                // Sorting the type names lets creation order vary, while any extra or missing
                // object still fails the comparison.
                Assert.Equal(new[] { "ActionBar", "InfinitePlayBtn", "PlayPause", "Reshuffle", "ScoreManager", "StatusBar" },
                    game.Manager.Factory.GameObjects.Select(x => x.GetType().Name).OrderBy(x => x));

                // Each pixel is compared with the colour the session takes from the texture of
                // that index, so the checks follow the content rather than fixed colours.
                Color[] frame = game.Render();
                Assert.Equal(game.TextureColour(2), game.PixelAt(frame, new Point(20, 20)));
                Assert.Equal(game.TextureColour(0), game.PixelAt(frame, BoardCentre));
                Assert.Equal(game.TextureColour(107), game.PixelAt(frame, new Point(700, 470)));
                Assert.Equal(game.TextureColour(108), game.PixelAt(frame, new Point(790, 400)));
                Assert.Equal(game.TextureColour(5), game.PixelAt(frame, new Point(768, 32)));
                // This point may show either of two textures, so both are accepted.
                Assert.Contains(game.PixelAt(frame, new Point(768, 160)), new[] { game.TextureColour(9), game.TextureColour(10) });
            });
        }

        [Fact]
        public void PlayStartsLevelOneWithItsFacesTimeAndNoScore()
        {
            GameThread.Run(() =>
            {
                using GameSession game = new GameSession();
                // Button 0 starts a game here; later tests click it again to pause, resume and
                // start the next level.
                game.ClickButton(0);

                // Only the first two messages from the manager are compared, so later messages in
                // the start sequence do not affect the check.
                Assert.Equal(new[] { "StartNewGame", "GameStarted" }, game.Messages.Where(x => x.From == "Manager").Take(2).Select(x => x.Title));
                string[] faces = game.Options.Levels[0].FaceTiles;
                Assert.Equal(game.Manager.BoardColumns * game.Manager.BoardRows, game.FaceCells.Count);
                // Only the tile's type is lower-cased before the suffix check, so each tile must
                // end in one of level 1's face names as they are written.
                Assert.All(game.Slots.Values, x => Assert.Contains(faces, face => ((Tile)x.Tile).TileType.ToLower().EndsWith(face)));
                Assert.Equal(1, StatusBarValue(game, "_gameLvl"));
                // The clock test below counts down from this same 150.
                Assert.Equal(150, StatusBarValue(game, "_timeRemaining"));
                Assert.Equal(0, StatusBarValue(game, "_score"));
            });
        }

        [Fact]
        public void MatchingTwoTilesPoofsThemScoresOnceAndTheRestFall()
        {
            GameThread.Run(() =>
            {
                using GameSession game = new GameSession();
                game.ClickButton(0);
                (Vector2 a, Vector2 b) = game.FindMatch();
                // FindMatch supplies two cells that can be joined, and clicking both matches them.
                game.ClickTile(a);
                game.ClickTile(b);

                // Right after the second click both cells hold Poof objects instead of tiles, and
                // a single Connector draws the path between them.
                Assert.IsType<Poof>(game.Slots[a].Tile);
                Assert.IsType<Poof>(game.Slots[b].Tile);
                Assert.Single(game.Manager.Factory.FindGameObjectsByType<Connector>());
                Assert.Single(game.Sent("TilesMatched"));
                // One match scores exactly the level's TilePoints, so a repeated TilesMatched
                // message or double scoring fails here.
                Assert.Equal(game.Options.Levels[0].TilePoints, StatusBarValue(game, "_score"));

                // A straight line from a cell outside the board reaches the centre of the cell it ends in.
                Rectangle Line(int fromX, int fromY, int toX, int toY) => GameSession.Field<List<Rectangle>>(game.Manager.Factory.CreateObject<Connector>(new Dictionary<string, object>()
                    { { "Texture", "DarkGray" }, { "Path", new List<Vector2> { new Vector2(fromX, fromY), new Vector2(toX, toY) } } }), "_drawablePath").Single();
                // The board's screen origin is the sum of the two offset pairs. Each line below
                // starts one cell outside the board, on the left, right, top or bottom. It must
                // reach past the centre of its end cell or past the board's far edge. If TileSize
                // were 64, the first line's Right would have to exceed left + 160.
                int cols = game.Manager.BoardColumns, rows = game.Manager.BoardRows, tile = game.Manager.TileSize;
                int left = game.Manager.HorizontalOffset + game.Manager.BoardHorOffset, top = game.Manager.VerticalOffset + game.Manager.BoardVertOffset;
                Assert.True(Line(-1, 0, 2, 0).Right > left + 2 * tile + tile / 2);
                Assert.True(Line(cols, 0, cols - 3, 0).Right > left + cols * tile);
                Assert.True(Line(0, -1, 0, 2).Bottom > top + 2 * tile + tile / 2);
                Assert.True(Line(0, rows - 3, 0, rows).Bottom > top + rows * tile);

                // After a 0.2-second tick and one more tick, exactly the two matched cells are
                // expected to be empty.
                game.Tick(0.2);
                game.Tick();
                Assert.Equal(game.Manager.BoardColumns * game.Manager.BoardRows - 2, game.FaceCells.Count);
                // Level 1 falls down: no tile stands above an empty cell.
                Assert.All(game.FaceCells, x => Assert.True(x.Y == game.Manager.BoardRows - 1 || game.Slots[x + Vector2.UnitY].HasTile));

                // Two tiles that are no match: only the newer stays selected.
                Vector2 first = game.FaceCells[0];
                // other is the first face cell whose type differs from first's, so the pair cannot
                // match.
                Vector2 other = game.FaceCells.First(x => game.Slots[x].Tile.TileType != game.Slots[first].Tile.TileType);
                game.ClickTile(first);
                game.ClickTile(other);
                // A tick passes before the check, so the selection reads as it stands after the
                // frame.
                game.Tick();
                Assert.False(game.Slots[first].Tile.Selected);
                Assert.True(game.Slots[other].Tile.Selected);
            });
        }

        [Fact]
        public void PauseHidesTheTilesAndStopsTheClockUntilResumed()
        {
            GameThread.Run(() =>
            {
                using GameSession game = new GameSession();
                game.ClickButton(0);
                // One second of play passes before the pause, so the clock has already moved once.
                game.Tick(1);
                game.ClickButton(0);
                Assert.Equal(GameState.PAUSED, (GameState)game.Sent("GameStateChanged").Last().Args["GameState"]);
                // A point 32 pixels into the top-left cell's tile; while paused it must show
                // texture 1 instead of the tile.
                Point tile = (game.Slots[Vector2.Zero].Tile.Position + new Vector2(32)).ToPoint();
                Assert.Equal(game.TextureColour(1), game.PixelAt(game.Render(), tile));

                // The count is kept so the five paused seconds below can be shown to send no
                // TimeChanged message.
                int timeChanges = game.Sent("TimeChanged").Count;
                game.Tick(5);
                Assert.Equal(timeChanges, game.Sent("TimeChanged").Count);

                game.ClickButton(0);
                Assert.Equal(GameState.ACTIVE, (GameState)game.Sent("GameStateChanged").Last().Args["GameState"]);
                Assert.NotEqual(game.TextureColour(1), game.PixelAt(game.Render(), tile));
                game.Tick(1);
                // Two played seconds, one before and one after the pause, take the clock from 150
                // to 148.
                Assert.Equal(148, TimesLeft(game).Last());
            });
        }

        [Fact]
        public void ReshuffleWorksUntilTheFirstMatchOrFifthReshuffleAndAgainNextLevel()
        {
            GameThread.Run(() =>
            {
                using GameSession game = new GameSession();
                game.ClickButton(0);
                // Counting from the messages already sent keeps any Reshuffle sent while the game
                // starts out of the checks.
                int reshuffles = game.Sent("Reshuffle").Count;
                // Reads the board row by row, left to right, so a reshuffle shows as a changed
                // sequence.
                List<string> Faces() => game.Slots.OrderBy(x => x.Key.Y).ThenBy(x => x.Key.X).Select(x => x.Value.Tile.TileType).ToList();
                List<string> before = Faces();
                game.ClickButton(1);
                List<string> after = Faces();
                Assert.NotEqual(before, after);
                // Once sorted, both lists are equal: a reshuffle only moves the same faces around.
                Assert.Equal(before.OrderBy(x => x), after.OrderBy(x => x));

                // Together with the click above this makes six clicks, yet only five Reshuffle
                // messages follow, so the sixth is refused.
                for (int i = 0; i < 5; i++)
                    game.ClickButton(1);
                Assert.Equal(reshuffles + 5, game.Sent("Reshuffle").Count);

                // The clock runs out; the next game's level enables the button until its first match.
                game.Tick(200);
                // A fresh count is taken for the new game, so the earlier level's five reshuffles
                // do not carry over.
                game.ClickButton(0);
                reshuffles = game.Sent("Reshuffle").Count;
                game.ClickButton(1);
                Assert.Equal(reshuffles + 1, game.Sent("Reshuffle").Count);
                // After the first match the button sends nothing, though only one reshuffle was
                // used this level.
                game.Match(game.FindMatch());
                reshuffles = game.Sent("Reshuffle").Count;
                game.ClickButton(1);
                Assert.Equal(reshuffles, game.Sent("Reshuffle").Count);
            });
        }

        [Fact]
        public void TheClockCountsDownEachSecondAndRunningOutLosesTheGame()
        {
            GameThread.Run(() =>
            {
                using GameSession game = new GameSession();
                game.ClickButton(0);
                // 152 one-second ticks are more than the clock needs, so the surplus shows the
                // game ends only once.
                for (int i = 0; i < 152; i++)
                    game.Tick(1);

                // Range(0, 151) reversed is 150, 149, ..., 0: the first 151 TimeChanged messages
                // step down by one from the starting 150.
                Assert.Equal(Enumerable.Range(0, 151).Reverse(), TimesLeft(game).Take(151));
                Assert.Equal(GameOverState.LOSE, (GameOverState)game.Sent("GameOver").Single().Args["GameOverState"]);
                Assert.Single(game.Sent("GameStopped"));

                // Starting again after the loss begins at level 1.
                game.ClickButton(0);
                Assert.Equal(2, game.Sent("StartNewGame").Count);
                Assert.Equal(1, (int)game.Sent("LevelChanged").Last().Args["Level"]);
            });
        }

        [Fact]
        public void ClearingLevelsAddsTheTimeBonusKeepsTheScoreAndEndsAfterTheLast()
        {
            GameThread.Run(() =>
            {
                using GameSession game = new GameSession();
                game.ClickButton(0);
                // ClearBoard empties the board, which wins level 1.
                game.ClearBoard();

                MessageArgs gameOver = game.Sent("GameOver").Single();
                Assert.Equal(GameOverState.WIN, (GameOverState)gameOver.Args["GameOverState"]);
                int tiles = game.Manager.BoardColumns * game.Manager.BoardRows;
                // Each matched pair scores TilePoints, so cols*rows tiles give tiles/2 pairs; with
                // 36 tiles at 10 points that would be 180.
                int levelScore = tiles / 2 * game.Options.Levels[0].TilePoints;
                // The bonus is TimeBonus for each second left, using the time the GameOver message
                // reports.
                int timeBonus = game.Options.Levels[0].TimeBonus * (int)gameOver.Args["TimeRemaining"];
                Assert.True(timeBonus > 0);
                Dictionary<string, object> summary = game.Sent("ScoreSummary").Single().Args;
                // After the first level, the level score and the running score both equal the
                // cleared points plus the bonus.
                Assert.Equal(new object[] { levelScore, timeBonus, levelScore + timeBonus, levelScore + timeBonus },
                    new[] { summary["CurScore"], summary["TimeBonus"], summary["LevelScore"], summary["Score"] });
                Assert.Equal(game.TextureColour(110), game.PixelAt(game.Render(), BoardCentre));

                // Button 0 now moves to level 2 and the score carries over.
                game.ClickButton(0);
                Assert.Equal(2, (int)game.Sent("LevelChanged").Last().Args["Level"]);
                Assert.Equal(levelScore + timeBonus, StatusBarValue(game, "_score"));
                Assert.NotEqual(game.TextureColour(110), game.PixelAt(game.Render(), BoardCentre));
                game.ClearBoard();
                // Each remaining level is started and cleared; GameStopped must stay absent until
                // the last one, level Levels.Length, is cleared.
                for (int level = 3; level <= game.Options.Levels.Length; level++)
                {
                    Assert.Empty(game.Sent("GameStopped"));
                    game.ClickButton(0);
                    game.ClearBoard();
                }
                Assert.Single(game.Sent("GameStopped"));
            });
        }

        [Fact]
        public void EndlessPlaysGeneratedLevelsOneAfterAnother()
        {
            GameThread.Run(() =>
            {
                using GameSession game = new GameSession();
                // Button 2 starts endless play with a full board and no TilePointsChanged message.
                game.ClickButton(2);
                Assert.Single(game.Sent("GameStarted"));
                Assert.Empty(game.Sent("TilePointsChanged"));
                Assert.Equal(game.Manager.BoardColumns * game.Manager.BoardRows, game.FaceCells.Count);
                // These pixels differ from the home screen's at the same points, so endless play
                // shows its own screen.
                Assert.Equal(game.TextureColour(1), game.PixelAt(game.Render(), new Point(20, 20)));
                Assert.Equal(game.TextureColour(108), game.PixelAt(game.Render(), new Point(768, 160)));

                // A second click on button 2 while playing starts no second game.
                game.ClickButton(2);
                Assert.Single(game.Sent("GameStarted"));

                // Clearing the board and clicking button 0 fills the board for level 2, and
                // endless play never sends GameStopped.
                game.ClearBoard();
                game.ClickButton(0);
                Assert.Equal(2, (int)game.Sent("LevelChanged").Last().Args["Level"]);
                Assert.Equal(game.Manager.BoardColumns * game.Manager.BoardRows, game.FaceCells.Count);
                Assert.Empty(game.Sent("GameStopped"));
            });
        }

        [Fact]
        public void EscapeQuits()
        {
            GameThread.Run(() =>
            {
                using GameSession game = new GameSession();
                // The keyboard state MonoGame reads holds Escape, as if the player pressed it.
                List<Keys> keys = (List<Keys>)typeof(Keyboard).GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                // Escape is removed after the frame so that the static key list does not keep it
                // down.
                keys.Add(Keys.Escape);
                // Runs a single update and draw, during which the game reads the key state.
                game.Game.RunOneFrame();
                keys.Remove(Keys.Escape);
                // The frame ends by telling the platform to end the run loop.
                Assert.Equal(1, GameSession.Field<int>(GameSession.Field<object>(game.Game, "Platform"), "_isExiting"));
            });
        }

        [Fact]
        public void LevelsGiveTheirGravityMapsAndAnUnknownTypeIsRefused()
        {
            GameThread.Run(() =>
            {
                using GameSession game = new GameSession();
                // Comparing the whole sequence of types also requires exactly four levels.
                IGravityMap[] maps = game.Options.Levels.Select(x => x.GetGravityMap()).ToArray();
                Assert.Equal(new[] { typeof(GravityMapSingleDirection), typeof(GravityMapColumnDirection), typeof(GravityMapRowDirection), typeof(GravityMapFullMap) },
                    maps.Select(x => x.GetType()));
                Assert.Equal(GravityDirection.DOWN, maps[0].GetDirection(new Vector2(5, 2)));
                Assert.Equal(GravityDirection.UP, maps[1].GetDirection(new Vector2(1, 3)));
                // Level 2's map gives NONE at this cell, so tiles there do not move.
                Assert.Equal(GravityDirection.NONE, maps[1].GetDirection(new Vector2(9, 0)));
                Assert.Equal(GravityDirection.RIGHT, maps[2].GetDirection(new Vector2(0, 1)));
                Assert.Equal(GravityDirection.UP, maps[3].GetDirection(new Vector2(4, 1)));
                Assert.Equal(GravityDirection.DOWN, maps[3].GetDirection(new Vector2(4, 2)));
                Assert.Equal(GravityDirection.LEFT, maps[3].GetDirection(new Vector2(0, 3)));

                // Assert.Throws<Exception> matches the exact type, so GetGravityMap must throw a
                // plain Exception, not a subclass.
                LevelOptions unknown = new LevelOptions { GravityMapType = "Spiral", GravityMapDescription = "down" };
                Assert.Equal("Unknown gravity map type in LevelOptions : Spiral", Assert.Throws<Exception>(() => unknown.GetGravityMap()).Message);
            });
        }

        [Fact]
        public void SavedGamesAreWrittenListedAndLoadedByName()
        {
            GameThread.Run(() =>
            {
                using GameSession game = new GameSession();
                // The cast exposes SaveGame, ListSavedGames and LoadGame on the options' save
                // manager.
                SaveManager saves = (SaveManager)game.Options.SaveManager;
                try
                {
                    game.ClickButton(0);
                    game.Match(game.FindMatch());
                    int score = game.Options.Levels[0].TilePoints;
                    Assert.Equal(score, StatusBarValue(game, "_score"));
                    // The saved game holds one match's score.
                    saves.SaveGame("jobtest");
                    Assert.Contains("jobtest", saves.ListSavedGames());

                    // The clock runs out and a new game starts from nothing.
                    game.Tick(200);
                    game.ClickButton(0);
                    // A new game starts at score 0, and loading the save brings back the saved
                    // score.
                    Assert.Equal(0, StatusBarValue(game, "_score"));
                    saves.LoadGame("jobtest");
                    Assert.Equal(score, StatusBarValue(game, "_score"));
                    // Loading a name that was never saved throws ArgumentException.
                    Assert.Throws<ArgumentException>(() => saves.LoadGame("nosuchgame"));
                }
                finally
                {
                    // The save file is deleted even when an assertion fails.
                    File.Delete("jobtest.sav");
                }
            });
        }

        [Fact]
        public void TheFileSystemOpensAFileAndCreatesAMissingOne()
        {
            GameThread.Run(() =>
            {
                using GameSession game = new GameSession();
                // Single requires exactly one IFileSystem component in the factory.
                IFileSystem files = game.Manager.Factory.FindComponentsOfType<IFileSystem>().Single();
                // A new GUID name in the temp folder does not exist yet, so the first
                // GetFileStream has to create the file.
                string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
                try
                {
                    // The first stream is closed before the second opens, and the second reads
                    // back the byte written.
                    using (Stream stream = files.GetFileStream(path))
                        stream.WriteByte(7);
                    using (Stream stream = files.GetFileStream(path))
                        Assert.Equal(7, stream.ReadByte());
                }
                finally
                {
                    File.Delete(path);
                }
            });
        }
    }
}
