/*
 * A button drawn only while no game is running; a debounced press inside its tile broadcasts
 * "InfiniteClicked" to all objects. It learns whether a game is running from "GameStarted" and
 * "GameStopped" messages. After a press it shows the pressed texture for a quarter second, and
 * Update restores the normal texture once that time has passed.
 */
using Daedalus.Main;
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
    public class InfinitePlayBtn : GameObject
    {
        public const string ARG_PlayNormal = "BtnNormal";
        public const string ARG_PlayDown = "BtnDown";

        Texture2D _playNorm, _playDown;
        int _tileSize;
        Rectangle _clickArea;
        TimeSpan _lastClick;
        GameState _curGameState = GameState.OVER;
        /// <summary>
        /// Seconds a press stays visually down, and also the minimum gap between accepted presses.
        /// </summary>
        double _clickDuration = 0.25;
        bool _btnDown = false, _gameStarted = false;

        public InfinitePlayBtn(IDaedalusLayer layer) : base(layer)
        {
        }

        public override void Initialize(Dictionary<string, object> args)
        {
            base.Initialize(args);
            _playNorm = Configurable.InitTexture(args, ARG_PlayNormal, _engine);
            _playDown = Configurable.InitTexture(args, ARG_PlayDown, _engine);
            _tileSize = (_engine as EvriVo_Manager).TileSize;
            // The click area is one tile square at the object's X and Y, computed once here.
            _clickArea = new Rectangle(X, Y, _tileSize, _tileSize);
        }

        public override void Draw(DrawArgs drawArgs)
        {
            if (!_gameStarted)
            {
                if (!_btnDown)
                    drawArgs.SpriteBatch.Draw(_playNorm, _clickArea, null, Color.White, 0.0f, Vector2.Zero, SpriteEffects.None, Z);
                else
                    drawArgs.SpriteBatch.Draw(_playDown, _clickArea, null, Color.White, 0.0f, Vector2.Zero, SpriteEffects.None, Z);
            }
        }

        public override void Update(UpdateArgs updateArgs)
        {
            base.Update(updateArgs);

            if (_btnDown)
            {
                // Example: pressed at 10.0 s, the button reverts on the first update after 10.25
                // s.
                if ((_lastClick.TotalSeconds + _clickDuration) < updateArgs.GameTime.TotalGameTime.TotalSeconds)
                {
                    _btnDown = false;
                }
            }
        }

        public override void Click(ClickArgs eventArgs)
        {
            base.Click(eventArgs);

            if (eventArgs.TouchState == TouchLocationState.Pressed && _clickArea.Contains(eventArgs.Location))
            {
                // Presses within 0.25 s of the last accepted one are ignored. _lastClick starts at
                // zero, so the first press counts once game time passes 0.25 s.
                if ((_lastClick.TotalSeconds + _clickDuration) < eventArgs.GameTime.TotalGameTime.TotalSeconds)
                {
                    _btnDown = true;
                    _lastClick = eventArgs.GameTime.TotalGameTime;
                    _engine.Disbatch("InfinitePlay", "All", "InfiniteClicked", null);
                }
            }
        }

        public override void Message(MessageArgs msgArgs)
        {
            base.Message(msgArgs);

            // These titles are checked before the argument guard and from any sender, so they take
            // effect even with null Args.
            if (msgArgs?.Title == "GameStarted")
            {
                _gameStarted = true;
            }
            else if (msgArgs?.Title == "GameStopped")
            {
                _gameStarted = false;
            }

            if (msgArgs?.Args == null || msgArgs.Args.Count < 1)
                return;

            // The boxed value must be a GameState for this cast to succeed.
            if (msgArgs.From == "GameBoard" && msgArgs.Title == "GameStateChanged")
                _curGameState = (GameState)msgArgs.Args["GameState"];
        }
    }
}
