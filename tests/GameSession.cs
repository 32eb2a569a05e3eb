using Daedalus.Main;
using EvriVo.Manager;
using EvriVo.Manager.GameBoard;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EvriVo.Tests
{
    /// <summary>
    /// MonoGame binds its UI thread to the first thread that creates a Game, so every step that
    /// touches a game runs on this one thread for the whole run.
    /// </summary>
    public static class GameThread
    {
        static readonly BlockingCollection<Action> _steps = new BlockingCollection<Action>();

        static GameThread()
        {
            // Game1 reads its data files from the working directory; they are copied beside the tests.
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);
            new Thread(() => { foreach (Action step in _steps.GetConsumingEnumerable()) step(); }) { IsBackground = true }.Start();
        }

        public static void Run(Action steps)
        {
            ExceptionDispatchInfo failure = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            _steps.Add(() =>
            {
                try { steps(); }
                catch (Exception e) { failure = ExceptionDispatchInfo.Capture(e); }
                finally { done.Set(); }
            });
            Assert.True(done.Wait(TimeSpan.FromMinutes(2)), "the game thread did not finish");
            failure?.Throw();
        }
    }

    /// <summary>
    /// A Game1 started as the program starts it, with its manager driven by game time and clicks
    /// the way the manager's own Update hands them on, and every message recorded.
    /// </summary>
    public class GameSession : IDisposable
    {
        public readonly Game1 Game;
        public readonly EvriVo_Manager Manager;
        public readonly List<MessageArgs> Messages = new List<MessageArgs>();
        public TimeSpan Now = TimeSpan.FromSeconds(10);

        public GameSession()
        {
            // MonoGame brings the sound up once a process and disposing a game shuts it down, so
            // it is brought up again for each new game, as the program starts with it up.
            typeof(SoundEffect).Assembly.GetType("Microsoft.Xna.Framework.Audio.OpenALSoundController")
                .GetMethod("EnsureInitialized", BindingFlags.Public | BindingFlags.Static).Invoke(null, null);
            Game = new Game1();
            // Initialize and LoadContent build the manager; then one frame runs.
            Game.RunOneFrame();
            Manager = Field<EvriVo_Manager>(Game, "_manager");
            Manager.OnMessage += x => Messages.Add(x);
        }

        public EvriVoOptions Options => Field<EvriVoOptions>(Game, "_options");
        public GameBoard Board => Field<GameBoard>(Manager, "_gameBoard");
        public Dictionary<Vector2, ITileSlot> Slots => Field<Dictionary<Vector2, ITileSlot>>(Board, "_tileSlots");
        public List<Vector2> FaceCells => Slots.Where(x => x.Value.Tile is Tile).Select(x => x.Key).ToList();

        public static T Field<T>(object owner, string name)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
                if (field != null)
                    return (T)field.GetValue(owner);
            }
            throw new MissingFieldException(owner.GetType().Name, name);
        }

        public List<MessageArgs> Sent(string title) => Messages.Where(x => x.Title == title).ToList();

        public void Tick(double seconds = 1 / 60.0)
        {
            TimeSpan elapsed = TimeSpan.FromSeconds(seconds);
            Now += elapsed;
            Manager.Update(new GameTime(Now, elapsed));
        }

        public void Click(Point location)
        {
            Manager.Click(new ClickArgs(TouchLocationState.Pressed, location, new GameTime(Now, TimeSpan.Zero)));
            Tick();
        }

        /// <summary>
        /// Buttons of the action bar from the top: 0 play/pause, 1 reshuffle, 2 endless. A button
        /// takes one press each quarter second.
        /// </summary>
        public void ClickButton(int row)
        {
            Tick(0.3);
            Click(new Point(Manager.ActualWidth - Manager.TileSize / 2, Manager.TileSize * row + Manager.TileSize / 2));
        }

        public void ClickTile(Vector2 cell)
        {
            Vector2 centre = Slots[cell].Tile.Position + new Vector2(Manager.TileSize / 2);
            Click(centre.ToPoint());
        }

        /// <summary>
        /// Two cells of one face that the board accepts as a match.
        /// </summary>
        public (Vector2, Vector2) FindMatch()
        {
            MethodInfo isValidMatch = typeof(GameBoard).GetMethod("IsValidMatch", BindingFlags.NonPublic | BindingFlags.Instance);
            List<Vector2> cells = FaceCells;
            foreach (Vector2 a in cells)
                foreach (Vector2 b in cells)
                    if (a != b && (bool)isValidMatch.Invoke(Board, new object[] { Slots[a], Slots[a].Tile, Slots[b], Slots[b].Tile }))
                        return (a, b);
            throw new InvalidOperationException("no match on the board");
        }

        /// <summary>
        /// Clicks both tiles, then lets the poofs run out and the board settle.
        /// </summary>
        public void Match((Vector2, Vector2) pair)
        {
            ClickTile(pair.Item1);
            ClickTile(pair.Item2);
            Tick(0.2);
            Tick();
        }

        public void ClearBoard()
        {
            while (FaceCells.Count > 0)
                Match(FindMatch());
        }

        /// <summary>
        /// Draws one frame through Game1.Draw into a texture and returns its pixels.
        /// </summary>
        public Color[] Render()
        {
            GraphicsDevice device = Game.GraphicsDevice;
            using RenderTarget2D target = new RenderTarget2D(device, Manager.ActualWidth, Manager.ActualHeight);
            device.SetRenderTarget(target);
            typeof(Game1).GetMethod("Draw", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Game, new object[] { new GameTime(Now, TimeSpan.Zero) });
            device.SetRenderTarget(null);
            Color[] pixels = new Color[Manager.ActualWidth * Manager.ActualHeight];
            target.GetData(pixels);
            return pixels;
        }

        public Color PixelAt(Color[] frame, Point point) => frame[point.Y * Manager.ActualWidth + point.X];

        public Color TextureColour(int index)
        {
            Color[] colour = new Color[1];
            Options.Textures[index].GetData(0, new Rectangle(0, 0, 1, 1), colour, 0, 1);
            return colour[0];
        }

        public void Dispose()
        {
            Game.Dispose();
        }
    }
}
