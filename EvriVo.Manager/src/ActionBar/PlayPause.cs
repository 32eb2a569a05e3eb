/*
 * A single toggle button that shows and sends play or pause, depending on the game state last
 * reported by "GameBoard". While that state is ACTIVE it draws the pause textures, and a press
 * broadcasts "PauseClicked". In PAUSED or OVER it draws the play textures and broadcasts
 * "PlayClicked". A press counts only if it starts inside the tile at least 0.25 s after the
 * previous accepted press, and Update clears the pressed look after that same span.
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
    public class PlayPause : GameObject
    {
        public const string ARG_PlayNormal = "PlayNormal";
        public const string ARG_PlayDown = "PlayDown";
        public const string ARG_PauseNormal = "PauseNormal";
        public const string ARG_PauseDown = "PauseDown";

        Texture2D _playNorm, _playDown, _pauseNorm, _pauseDown;
        int _tileSize;
        Rectangle _clickArea;
        TimeSpan _lastClick;
        /// <summary>
        /// Starts as OVER, so before the first state message the button shows play and a press
        /// sends PlayClicked.
        /// </summary>
        GameState _curGameState = GameState.OVER;
        double _clickDuration = 0.25;
        bool _btnDown = false;


        public PlayPause(IDaedalusLayer layer) : base(layer)
        {
        }

        public override void Initialize(Dictionary<string, object> args)
        {
            base.Initialize(args);
            _playNorm = Configurable.InitTexture(args, ARG_PlayNormal, _engine);
            _playDown = Configurable.InitTexture(args, ARG_PlayDown, _engine);
            _pauseNorm = Configurable.InitTexture(args, ARG_PauseNormal, _engine);
            _pauseDown = Configurable.InitTexture(args, ARG_PauseDown, _engine);
            _tileSize = (_engine as EvriVo_Manager).TileSize;
            _clickArea = new Rectangle(X, Y, _tileSize, _tileSize);
        }

        public override void Draw(DrawArgs drawArgs)
        {
            // Both branches pick the Down texture while _btnDown is set.
            if (_curGameState == GameState.ACTIVE)
            {
                if (_btnDown)
                    drawArgs.SpriteBatch.Draw(_pauseDown, _clickArea, null, Color.White, 0.0f, Vector2.Zero, SpriteEffects.None, Z);
                else
                    drawArgs.SpriteBatch.Draw(_pauseNorm, _clickArea, null, Color.White, 0.0f, Vector2.Zero, SpriteEffects.None, Z);
            }
            else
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
                if ((_lastClick.TotalSeconds + _clickDuration) < updateArgs.GameTime.TotalGameTime.TotalSeconds)
                {
                    _btnDown = false;
                }
            }
        }

        public override void Click(ClickArgs eventArgs)
        {
            base.Click(eventArgs);
            // Only the Pressed touch state counts, so moves and releases inside the area are
            // ignored.
            if(eventArgs.TouchState == TouchLocationState.Pressed && _clickArea.Contains(eventArgs.Location))
            {
                if((_lastClick.TotalSeconds+_clickDuration) < eventArgs.GameTime.TotalGameTime.TotalSeconds)
                {
                    _btnDown = true;
                    _lastClick = eventArgs.GameTime.TotalGameTime;
                    // The message is chosen from the current state; the icon changes only when the
                    // next GameStateChanged arrives, because Click never changes _curGameState.
                    if(_curGameState != GameState.ACTIVE)
                        _engine.Disbatch("PlayPause", "All", "PlayClicked", null);
                    else
                        _engine.Disbatch("PlayPause", "All", "PauseClicked", null);
                }
            }
        }

        public override void Message(MessageArgs msgArgs)
        {
            base.Message(msgArgs);
            // Messages without arguments are dropped before the sender and title check.
            if (msgArgs?.Args == null || msgArgs.Args.Count < 1)
                return;

            if (msgArgs.From == "GameBoard" && msgArgs.Title == "GameStateChanged")
                _curGameState = (GameState)msgArgs.Args["GameState"];
        }
    }
}
