// Stand-in for the Daedalus engine layer, which no registry serves: only what the game calls.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Daedalus.Main
{
    /// <summary>
    /// The base layer a game's manager derives from: it holds the game objects, updates, draws
    /// and clicks them, and carries messages between them.
    /// </summary>
    public class DaedalusLayer : IDaedalusLayer
    {
        private readonly DaedalusOptions _options;
        private readonly Dictionary<string, Texture2D> _colourTextures = new Dictionary<string, Texture2D>();
        private ButtonState _lastLeftButton = ButtonState.Released;

        public int ActualWidth { get; }
        public int ActualHeight { get; }
        public int HorizontalOffset { get; }
        public int VerticalOffset { get; }
        public float Scale { get; }
        public GameObjectFactory Factory { get; }
        public SoundBank SoundBank { get; }
        public Camera Camera { get; protected set; }

        public event UpdateEvent OnUpdate;
        public event MessageEvent OnMessage;

        /// <summary>
        /// The layer works in WindowWidth x WindowHeight, scaled to the back buffer's height and
        /// centred in it: at an 800x480 back buffer the offsets are 0 and the scale 1.
        /// </summary>
        public DaedalusLayer(DaedalusOptions options)
        {
            _options = options;
            options.SaveManager?.Initialize(this);
            Factory = new GameObjectFactory(this, options.FileSystem, options.SaveManager);
            SoundBank = new SoundBank(options.SoundEffects);

            ActualWidth = options.WindowWidth;
            ActualHeight = options.WindowHeight;
            PresentationParameters backBuffer = options.GraphicsDevice.PresentationParameters;
            Scale = (float)backBuffer.BackBufferHeight / ActualHeight;
            HorizontalOffset = (backBuffer.BackBufferWidth - (int)(ActualWidth * Scale)) / 2;
            VerticalOffset = (backBuffer.BackBufferHeight - (int)(ActualHeight * Scale)) / 2;
        }

        /// <summary>
        /// Creates each object GameObjects names (name to type) with the args GameObjectConfigs
        /// holds under the same name.
        /// </summary>
        protected void CreateGameObjects()
        {
            var types = JsonConvert.DeserializeObject<Dictionary<string, string>>(_options.GameObjects);
            var configs = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, object>>>(_options.GameObjectConfigs);
            foreach (var entry in types)
            {
                if (!configs.TryGetValue(entry.Key, out Dictionary<string, object> args))
                    args = new Dictionary<string, object>();
                Factory.CreateObject(Type.GetType(entry.Value, true), args);
            }
        }

        public Texture2D GetTexture(string name)
        {
            Texture2D texture = _options.Textures.FirstOrDefault(x => x.Name == name);
            if (texture != null || name == null || _colourTextures.TryGetValue(name, out texture))
                return texture;

            // A name that is no loaded texture but a named colour gives a plain texture of it.
            PropertyInfo colour = typeof(Color).GetProperty(name, BindingFlags.Public | BindingFlags.Static);
            if (colour == null)
                return null;
            texture = new Texture2D(_options.GraphicsDevice, 1, 1);
            texture.SetData(new[] { (Color)colour.GetValue(null) });
            _colourTextures.Add(name, texture);
            return texture;
        }

        public SpriteFont GetFont(string name)
        {
            return name != null && _options.SpriteFonts.TryGetValue(name, out SpriteFont font) ? font : null;
        }

        /// <summary>
        /// Runs the board's OnUpdate handlers, then the objects' Update, then a new left mouse
        /// press as a click: a tile clicked in one frame is seen as just selected in the next.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            UpdateArgs updateArgs = new UpdateArgs(gameTime);
            OnUpdate?.Invoke(updateArgs);
            ForEachLive(x => x.Update(updateArgs));

            MouseState mouse = Mouse.GetState();
            if (mouse.LeftButton == ButtonState.Pressed && _lastLeftButton == ButtonState.Released)
                Click(new ClickArgs(TouchLocationState.Pressed, mouse.Position, gameTime));
            _lastLeftButton = mouse.LeftButton;
        }

        public void Click(ClickArgs clickArgs)
        {
            ForEachLive(x => x.Click(clickArgs));
        }

        /// <summary>
        /// Draws into the batch the game has already begun.
        /// </summary>
        public virtual void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            DrawArgs drawArgs = new DrawArgs(spriteBatch);
            ForEachLive(x => x.Draw(drawArgs));
        }

        public void Disbatch(string from, string to, string title, Dictionary<string, object> args)
        {
            MessageArgs msgArgs = new MessageArgs(from, to, title, args);
            ForEachLive(x => x.Message(msgArgs));
            OnMessage?.Invoke(msgArgs);
        }

        private void ForEachLive(Action<GameObject> action)
        {
            foreach (GameObject gameObject in Factory.GameObjects)
                if (!gameObject.IsDestroyed)
                    action(gameObject);
        }
    }
}
