/*
 * Draws a one-tile-high bar along the bottom of the screen that shows level, time left and score.
 * Initialize fixes its bounds and text positions from the engine's tile size and offsets. Message
 * stores the latest values carried by LevelChanged, TimeChanged and ScoreUpdated messages, and
 * Draw paints the background and the three labels from them each frame. Until a message arrives,
 * each value shows as 0.
 */
using Daedalus.Main;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

namespace EvriVo.Manager.StatusBar
{
    public class StatusBar : GameObject
    {
        private SpriteFont _font;
        private float _fontScale;
        private Texture2D _background;

        private int _xLvl;
        private int _yLvl;
        private int _heightLvl;
        private int _widthLvl;

        private int _xTime;
        private int _yTime;
        private int _heightTime;
        private int _widthTime;

        private int _xScore;
        private int _yScore;

        private int _gameLvl;
        private int _timeRemaining;
        private int _score;

        private const int TileSpaceBetweenText = 3;

        public const string ARG_Font = "Font";
        public const string ARG_FontScale = "FontScale";
        public const string ARG_Background = "Background";

        public const float DEFAULT_FontScale = 1f;

        public StatusBar(IDaedalusLayer layer)
            : base(layer)
        {

        }

        public override void Initialize(Dictionary<string, object> args)
        {
            EvriVo_Manager engine = _engine as EvriVo_Manager;
            
            // Bounds go into args before base.Initialize so the base reads them. This changes the
            // caller's dictionary, and Dictionary.Add throws if any of these keys is already
            // present.
            args.Add("X", 0);
            args.Add("Y", _engine.ActualHeight - engine.TileSize);
            args.Add("ZLayer", 0.8f);
            args.Add("Width", _engine.ActualWidth - engine.TileSize);
            args.Add("Height", engine.TileSize);

            base.Initialize(args);

            // Labels sit at the offset plus 3 pixels, 3 tiles and 6 tiles. With tile 64 and no
            // offset that is x 3, 192 and 384, each a quarter tile below the bar's top. Y is the
            // value base.Initialize took from args.
            _xLvl = _engine.HorizontalOffset + TileSpaceBetweenText;
            _yLvl = Y + (int)(engine.TileSize * 0.25);
            _xTime = _engine.HorizontalOffset + engine.TileSize * TileSpaceBetweenText;
            _yTime = Y + (int)(engine.TileSize * 0.25);
            _xScore = _engine.HorizontalOffset + engine.TileSize * TileSpaceBetweenText * 2;
            _yScore = Y + (int)(engine.TileSize * 0.25);

            _font = InitFont(args, ARG_Font, _engine);
            // The optional font scale defaults to 1 and is multiplied by the engine scale, so 0.5
            // at scale 2 draws at 1.
            _fontScale = (InitFloat(args, ARG_FontScale) ?? DEFAULT_FontScale) * _engine.Scale;
            _background = InitTexture(args, ARG_Background, _engine);
            if (_background == null) throw new ArgumentNullException(string.Format("{0} {1}", "StatusBar", ARG_Background));
        }

        public override void Draw(DrawArgs drawArgs)
        {
            drawArgs.SpriteBatch.Draw(_background,
                        new Rectangle(X, Y, Width, Height),
                        null,
                        Color.White,
                        Rotation,
                        Vector2.Zero,
                        SpriteEffects.None,
                        Z
                        );

            // Text uses depth Z + 0.01, so its layer depth differs from the background's. Which
            // one lands on top follows the sprite batch's sort mode.
            drawArgs.SpriteBatch.DrawString(
                _font,
                string.Format("Level {0}", _gameLvl),
                new Vector2(_xLvl, _yLvl),
                Color.Black,
                0f,
                Vector2.Zero,
                _fontScale,
                SpriteEffects.None,
                Z + 0.01f);

            drawArgs.SpriteBatch.DrawString(
                _font,
                string.Format("Time {0}", _timeRemaining),
                new Vector2(_xTime, _yTime),
                Color.Black,
                0f,
                Vector2.Zero,
                _fontScale,
                SpriteEffects.None,
                Z + 0.01f);

            drawArgs.SpriteBatch.DrawString(
                _font,
                string.Format("Score {0}", _score),
                new Vector2(_xScore, _yScore),
                Color.Black,
                0f,
                Vector2.Zero,
                _fontScale,
                SpriteEffects.None,
                Z + 0.01f);
        }

        public override void Message(MessageArgs msgArgs)
        {
            base.Message(msgArgs);

            // Messages with no arguments are ignored, as are titles other than the three below.
            if (msgArgs != null && msgArgs.Args != null && msgArgs.Args.Count > 0)
            {
                if (msgArgs.Title == "LevelChanged")
                {
                    // The value is unboxed as int, so a missing key or a value of another type
                    // throws.
                    _gameLvl = (int)msgArgs.Args["Level"];
                }
                else if (msgArgs.Title == "TimeChanged")
                {
                    _timeRemaining = (int)msgArgs.Args["TimeLeft"];
                }
                else if (msgArgs.Title == "ScoreUpdated")
                {
                    _score = (int)msgArgs.Args["Score"];
                }
            }
        }
    }
}
