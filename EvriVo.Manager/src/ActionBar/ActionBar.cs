/*
 * Builds the button bar along the right edge of the screen. It sizes itself to one tile column at
 * full screen height and draws a background texture there. It then spawns the play/pause,
 * reshuffle and infinite-play buttons, stacked one tile apart from the top. Layout values go into
 * the caller's args dictionary, which is reused and extended for each child created through the
 * engine factory.
 */
using Daedalus.Main;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

namespace EvriVo.Manager.ActionBar
{
    public class ActionBar : GameObject, IActionBar
    {
        Microsoft.Xna.Framework.Graphics.Texture2D _background;
        public const string ARG_Background = "Background";

        public ActionBar(IDaedalusLayer layer) : base(layer)
        {
        }

        /// <summary>
        /// The engine must be an EvriVo_Manager; otherwise manager is null and the first Add fails.
        /// The dictionary is changed in place, and Add throws on a key that already exists, so the
        /// caller must not supply X, Y, ZLayer, Width, Height or any button texture key. Example:
        /// on an 800 px wide screen with tile size 80, X is 720.
        /// </summary>
        public override void Initialize(Dictionary<string, object> args)
        {
            EvriVo_Manager manager = _engine as EvriVo_Manager;

            args.Add("X", _engine.ActualWidth - manager.TileSize);
            args.Add("Y", 0);
            args.Add("ZLayer", 0.8f);
            args.Add("Width", manager.TileSize);
            args.Add("Height", _engine.ActualHeight);

            base.Initialize(args);


            _background = Configurable.InitTexture(args, ARG_Background, _engine);

            if (_background == null)
                throw new ArgumentNullException($"{nameof(ActionBar)} {ARG_Background}");

            // Indexers are used here because the keys now exist; the buttons get ZLayer 0.91 above
            // the bar's 0.8 and a height of one tile.
            args["X"] = _engine.ActualWidth - manager.TileSize;
            args["Y"] = 0;
            args["ZLayer"] = 0.91f;
            args["Width"] = manager.TileSize;
            args["Height"] = manager.TileSize;

            args.Add("PlayNormal", "Textures\\Buttons\\play_btn");
            args.Add("PlayDown", "Textures\\Buttons\\play_btn_press");
            args.Add("PauseNormal", "Textures\\Buttons\\pause_btn");
            args.Add("PauseDown", "Textures\\Buttons\\pause_btn_press");
            _engine.Factory.CreateObject<PlayPause>(args);

            // Each later button keeps the earlier keys and only moves down one tile: play sits at
            // row 0, shuffle at row 1, infinity at row 2.
            args["Y"] = manager.TileSize;
            args.Add("ShuffleNormal", "Textures\\Buttons\\shuffle_btn");
            args.Add("ShuffleDown", "Textures\\Buttons\\shuffle_btn_press");
            _engine.Factory.CreateObject<Reshuffle>(args);            

            args["Y"] = manager.TileSize * 2;
            args.Add("BtnNormal", "Textures\\Buttons\\infinity");
            args.Add("BtnDown", "Textures\\Buttons\\infinity2");
            _engine.Factory.CreateObject<InfinitePlayBtn>(args);
        }

        public override void Draw(DrawArgs drawArgs)
        {
            drawArgs.SpriteBatch.Draw(_background, new Rectangle(X, Y, Width, Height),null, Microsoft.Xna.Framework.Color.White, Rotation, Vector2.Zero, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, Z);
        }
    }
}
