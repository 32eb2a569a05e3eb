/*
 * A short-lived effect that draws the poof texture as one tile at its Position and marks itself
 * complete about 150 ms after a given creation time. It implements ITile with inert members (never
 * selected, empty sound, type "Poof") so it can stand where a tile would. It implements IPoof so
 * owners can poll IsPoofComplete. The creation time must come in args under "TimeCreated" as a
 * TimeSpan.
 */
using Daedalus.Main;
using Microsoft.Xna.Framework;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;

namespace EvriVo.Manager.GameBoard
{
    public class Poof : GameObject, ITile, IPoof
    {
        TimeSpan _timeCreated, _timeComplete;
        Microsoft.Xna.Framework.Graphics.Texture2D _poofTexture;
        public const int PoofDuration = 150;
        public const string TextureName = "Textures\\Poof";
        int _tileSize;
        public const string ARG_TimeCreated = "TimeCreated";

        #region IPoof
        public bool IsPoofComplete
        {
            get;
            protected set;
        }
        #endregion IPoof

        #region ITile
        public string SoundFX
        {
            get { return ""; }
        }
        #endregion

        public Poof(IDaedalusLayer engine) : base(engine)
        {
        }

        public override void Initialize(Dictionary<string, object> args)
        {
            base.Initialize(args);
            IsPoofComplete = false;
            // Unboxing throws if the key is missing or the value is not a TimeSpan.
            _timeCreated = (TimeSpan)args[ARG_TimeCreated];            
            _poofTexture = _engine.GetTexture(TextureName);
            // The TimeSpan constructor sums its parts, so milliseconds past 999 carry over. For
            // example, a creation time of 1.900 s gives completion at 2.050 s. Ticks below one
            // millisecond are dropped.
            _timeComplete = new TimeSpan(_timeCreated.Days, _timeCreated.Hours, _timeCreated.Minutes, _timeCreated.Seconds,_timeCreated.Milliseconds + PoofDuration);
            IsPoofComplete = false;
            _tileSize = (_engine as EvriVo_Manager).TileSize;
        }

        public bool JustSelected
        {
            get { return false; }
        }

        public Microsoft.Xna.Framework.Vector2 Position
        {
            get;
            set;
        }

        public bool Selected
        {
            get { return false; }

        }

        public string TileType
        {
            get { return "Poof"; }
        }

        public TimeSpan WhenSelected
        {
            get { return new TimeSpan(); }
        }

        public override void Draw(DrawArgs drawArgs)
        {
            drawArgs.SpriteBatch.Draw(_poofTexture, 
                new Microsoft.Xna.Framework.Rectangle((int)Position.X, (int)Position.Y, _tileSize, _tileSize),
                null, Microsoft.Xna.Framework.Color.White, Rotation,
                Microsoft.Xna.Framework.Vector2.Zero, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, Z);
        }

        public override void Update(UpdateArgs updateArgs)
        {
            // Completion is one-way until Destroy. base.Update is not called here.
            if (!IsPoofComplete)
            {
                if (updateArgs.GameTime.TotalGameTime > _timeComplete)
                    IsPoofComplete = true;
            }
        }

        #region ITile
        public void DeSelect()
        {
        }

        public void Select()
        {
        }
        #endregion

        public override void Destroy()
        {
            // After Destroy, IsPoofComplete reads false even if the duration had already passed.
            IsPoofComplete = false;
            base.Destroy();
        }
    }
}
