/*
 * A reshuffle button that broadcasts "ReshuffleClicked" on a debounced press and is limited by
 * messages from "GameBoard". A new level re-enables it and zeroes the count. A tile match disables
 * it. Each reshuffle the board reports is counted, and the fifth disables it. It always draws the
 * normal texture, tinted gray while pressed or disabled and white otherwise.
 */
using Daedalus.Main;
using EvriVo.Manager.GameBoard;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EvriVo.Manager.ActionBar
{
    public class Reshuffle : GameObject
    {
        Microsoft.Xna.Framework.Graphics.Texture2D _btnTexture, _btnTexturePress;
        int _tileSize;
        Rectangle _clickArea;
        TimeSpan _lastClick;
        public const string ARG_ShuffleNormal = "ShuffleNormal";
        public const string ARG_ShuffleDown = "ShuffleDown";
        GameState _curGameState = GameState.OVER;
        double _clickDuration = 0.25;
        bool _btnDown = false, _enabled = true;
        /// <summary>
        /// Reshuffles reported by the board since the last LevelStarted.
        /// </summary>
        int _shuffleCount = 0;

        public Reshuffle(IDaedalusLayer layer) : base(layer)
        {
        }

        public override void Initialize(Dictionary<string, object> args)
        {
            base.Initialize(args);
            _btnTexture = Configurable.InitTexture(args, ARG_ShuffleNormal, _engine);
            _btnTexturePress = Configurable.InitTexture(args, ARG_ShuffleDown, _engine);
            _tileSize = (_engine as EvriVo_Manager).TileSize;
            _clickArea = new Rectangle(X, Y, _tileSize, _tileSize);
        }

        public override void Draw(DrawArgs drawArgs)
        {
            // The tint is gray unless the button is both up and enabled.
            Microsoft.Xna.Framework.Color c = !((!_btnDown) && _enabled) ? Microsoft.Xna.Framework.Color.Gray:Microsoft.Xna.Framework.Color.White;

            drawArgs.SpriteBatch.Draw(_btnTexture, _clickArea, null, c, 0.0f, Vector2.Zero, SpriteEffects.None, Z);
        }

        public override void Update(UpdateArgs updateArgs)
        {
            base.Update(updateArgs);
            if (_btnDown)
            {
                if ((_lastClick.TotalSeconds + _clickDuration) < updateArgs.GameTime.TotalGameTime.TotalSeconds)
                {
                    _btnDown = false;
                }
            }
        }

        public override void Click(ClickArgs eventArgs)
        {
            base.Click(eventArgs);

            // A disabled button ignores presses entirely, so it sends no message and starts no
            // pressed state.
            if (_enabled)
            {
                if (eventArgs.TouchState == TouchLocationState.Pressed && _clickArea.Contains(eventArgs.Location))
                {
                    if ((_lastClick.TotalSeconds + _clickDuration) < eventArgs.GameTime.TotalGameTime.TotalSeconds)
                    {
                        _btnDown = true;
                        _lastClick = eventArgs.GameTime.TotalGameTime;
                        _engine.Disbatch("Reshuffle", "All", "ReshuffleClicked", null);
                    }
                }
            }
        }

        public override void Message(MessageArgs msgArgs)
        {
            base.Message(msgArgs);

            if (msgArgs == null)
                return;

            // These are three independent checks; a message runs every block whose sender and
            // title match.
            if(msgArgs.From == "GameBoard" && msgArgs.Title == "LevelStarted")
            {
                _enabled = true;
                _shuffleCount = 0;
            }

            if(msgArgs.From == "GameBoard" && msgArgs.Title == "TilesMatched")
                    _enabled = false;

            if (msgArgs.From == "GameBoard" && msgArgs.Title == "Reshuffle")
            {
                // Example: after LevelStarted the count is 0; the fifth Reshuffle message makes it
                // 5 and disables the button until the next LevelStarted. Later messages keep it
                // disabled.
                _shuffleCount += 1;

                if (_shuffleCount >= 5)
                    _enabled = false;
            }
        }
    }
}
