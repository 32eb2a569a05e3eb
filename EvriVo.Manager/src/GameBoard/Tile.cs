/*
 * A selectable game tile drawn from a configured texture. A "surprise" texture and a sound path
 * are both derived from the texture's asset name. The tile draws only while the last "GameBoard"
 * state message says ACTIVE. A click inside the tile selects it and stamps the time, and Update
 * clears JustSelected on a later frame. Select and DeSelect let the board change selection
 * directly, and Destroy clears selection and position before base cleanup.
 */
using Daedalus.Main;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EvriVo.Manager.GameBoard
{
    public class Tile : GameObject, ITile
    {
        /// <summary>
        /// When _suprise is null, Draw shows a selected tile as the base texture tinted red.
        /// </summary>
        Texture2D _texture, _suprise;
        int _tileSize, _vertOffset, _horOffset;
        GameState _curGameState = GameState.OVER;
        public const string ARG_Texture = "Texture";
        public Vector2 Position { get; set; }

        public bool Selected { get; protected set; }

        public string TileType
        {
            // The texture's asset name doubles as the tile type, so tiles sharing a texture are
            // the same type.
            get { return _texture?.Name; }
        }

        public string SoundFX { get; protected set; }

        public bool JustSelected
        {
            get; protected set;
        }

        public TimeSpan WhenSelected
        {
            get;protected set;
        }

        public Tile(IDaedalusLayer engine) : base(engine)
        {
        }

        public override void Initialize(Dictionary<string, object> args)
        {
            base.Initialize(args);

            _texture = Configurable.InitTexture(args, ARG_Texture, _engine);
            _vertOffset = _engine.VerticalOffset;
            _horOffset = _engine.HorizontalOffset;
            _tileSize = (_engine as EvriVo_Manager).TileSize;

            // Example: a texture named "Textures\\Tiles\\Star2" yields the surprise texture
            // "Textures\\SupriseTiles\\Star2b".
            string[] suprisePath = _texture.Name.Split(new char[] { '\\' });
            string supriseTexture = "";
            if (suprisePath.Length > 1)
                supriseTexture = string.Format("Textures\\SupriseTiles\\{0}b", suprisePath[suprisePath.Length - 1]);
            _suprise = _engine.GetTexture(supriseTexture);


            string[] texturePath = _texture?.Name.Split(new char[] { '\\' });            
            string text = texturePath[texturePath.Length - 1];

            // Takes the last path segment, lowercases it and drops its final character, so "Star2"
            // gives "sfx\\face\\star".
            SoundFX = string.Format("sfx\\face\\{0}", text.ToLower().Substring(0, text.Length-1));
        }

        public override void Draw(DrawArgs drawArgs)
        {
            if (_curGameState == GameState.ACTIVE)
            {
                if (Selected)
                {
                    if (_suprise != null)
                        drawArgs.SpriteBatch.Draw(_suprise, new Rectangle((int)Position.X, (int)Position.Y, _tileSize, _tileSize), null, Microsoft.Xna.Framework.Color.White, Rotation, Vector2.Zero, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, Z);
                    else
                        drawArgs.SpriteBatch.Draw(_texture, new Rectangle((int)Position.X, (int)Position.Y, _tileSize, _tileSize), null, Microsoft.Xna.Framework.Color.Red, Rotation, Vector2.Zero, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, Z);
                }
                else
                    drawArgs.SpriteBatch.Draw(_texture, new Rectangle((int)Position.X, (int)Position.Y, _tileSize, _tileSize), null, Microsoft.Xna.Framework.Color.White, Rotation, Vector2.Zero, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, Z);
            }
        }

        public override void Update(UpdateArgs updateArgs)
        {
            base.Update(updateArgs);

            // WhenSelected holds the click's game time, so JustSelected lasts only until the first
            // update whose game time is later than that click.
            if (updateArgs.GameTime.TotalGameTime > WhenSelected)
            {
                JustSelected = false;
            }
        }

        public override void Click(ClickArgs eventArgs)
        {
            Rectangle r = new Rectangle((int)Position.X, (int)Position.Y, _tileSize, _tileSize);

            // Any touch state counts. An already selected tile ignores clicks, so clicking it
            // cannot deselect it.
            if (!Selected && r.Contains(eventArgs.Location))
            {
                Selected = true;
                JustSelected = true;
                WhenSelected = eventArgs.GameTime.TotalGameTime;
            }
        }

        public override void Message(MessageArgs msgArgs)
        {
            // Messages without arguments are ignored, and base.Message is not called.
            if (msgArgs != null && msgArgs.Args != null && msgArgs.Args.Count > 0)
            {
                if (msgArgs.From == "GameBoard" && msgArgs.Title == "GameStateChanged")
                    _curGameState = (GameState)msgArgs.Args["GameState"];
            }
        }

        /// <summary>
        /// Unlike Click, this sets neither JustSelected nor WhenSelected.
        /// </summary>
        public void Select()
        {
            Selected = true;
        }

        public void DeSelect()
        {
            Selected = false;
            JustSelected = false;
        }

        public override void Destroy()
        {
            Selected = false;
            JustSelected = false;

            // A stale reference to this tile now points at (0, 0) rather than its old slot.
            Position = Vector2.Zero;

            base.Destroy();
        }
    }
}
