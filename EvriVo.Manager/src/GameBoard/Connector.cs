/*
 * Draws a short-lived line along a path of board cells. Initialize reads a path of column-row
 * points and the board geometry from the engine. ConvertPath then turns each consecutive pair of
 * points into one thin axis-aligned rectangle, and the Cap methods pull off-board end points to
 * just outside the board edge. Draw stretches the texture over every rectangle each frame, while
 * Update stamps the first frame's game time and destroys the object once _duration milliseconds
 * have passed.
 */
using Daedalus.Main;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EvriVo.Manager.GameBoard
{
    public class Connector : GameObject
    {
        private Texture2D _texture;
        /// <summary>
        /// Grid points as column and row; ConvertPath multiplies them by the tile size to get
        /// pixels.
        /// </summary>
        private List<Vector2> _path;
        /// <summary>
        /// Built once in Initialize; Draw only reads it.
        /// </summary>
        private List<Rectangle> _drawablePath;
        public bool IsConnectionComplete { get; protected set; }
        /// <summary>
        /// Stays null until the first Update, which uses that null to know it must start the timer.
        /// </summary>
        protected TimeSpan? _timeCreated;
        protected TimeSpan? _timeComplete;

        /// <summary>
        /// Lifetime in milliseconds, counted from the first Update rather than from Initialize.
        /// </summary>
        protected int _duration = 150;

        private int _tileSize;
        /// <summary>
        /// Pixel origin of the board: engine offset plus board offset, set in Initialize.
        /// </summary>
        private int _horOffset;
        private int _vertOffset;

        /// <summary>
        /// Half the line thickness, so every segment is 2 × 2 = 4 pixels thick.
        /// </summary>
        public const int _connectorWidth = 2;
        /// <summary>
        /// Board size in cells, held as floats so the Cap methods can return fractional cells.
        /// </summary>
        private float _MaxColumns;
        private float _MaxRows;

        /// <summary>
        /// Keys that Initialize looks up in its args dictionary.
        /// </summary>
        public const string ARG_TimeCreated = "TimeCreated";
        public const string ARG_Texture = "Texture";
        public const string ARG_Path = "Path";

        public Connector(IDaedalusLayer engine)
            : base(engine)
        {

        }

        public override void Initialize(Dictionary<string, object> args)
        {
            base.Initialize(args);

            _texture = InitTexture(args, ARG_Texture, _engine);
            EvriVo_Manager engine = (EvriVo_Manager)_engine;

            _MaxColumns = engine.BoardColumns;
            _MaxRows = engine.BoardRows;

            // Tile size and offsets must be set before ConvertPath runs below, because every
            // rectangle is computed from them.
            _tileSize = engine.TileSize;
            _vertOffset = _engine.VerticalOffset + engine.BoardVertOffset;
            _horOffset = _engine.HorizontalOffset + engine.BoardHorOffset;

            _path = InitObject<List<Vector2>>(args, ARG_Path);
            // A null path or a one-point path makes ConvertPath throw ArgumentException here.
            _drawablePath = ConvertPath(_path);
            // Clearing the timing fields makes the next Update start the lifetime clock.
            IsConnectionComplete = false;
            _timeCreated = null;
            _timeComplete = null;
            if (_path == null) throw new ArgumentException("Vector2 path not sent.");
        }

        protected List<Rectangle> ConvertPath(List<Vector2> path)
        {
            if (path == null || path.Count < 2) throw new ArgumentException("Path must have at least two nodes");

            List<Rectangle> ret = new List<Rectangle>();
            // There is one rectangle per step, so n points give at most n − 1 rectangles.
            for (int i = 1; i < path.Count; i++)
            {
                Vector2 p1 = path[i - 1];
                Vector2 p2 = path[i];
                // The X change is checked first, so a diagonal step counts as left or right and
                // its Y change is ignored.
                char direction = GetDirection(p1, p2);
                Rectangle? rect = null;

                float x, y, width, height; // defintions of where to draw

                // Up and left take p2 as the origin, and down and right take p1, so each rectangle
                // starts at its upper or left end and width and height stay positive.
                switch (direction)
                {
                    case 'u':
                        // Shifting by _connectorWidth, half the line's width, centres it on the
                        // tile centre. With tile 64 and no offsets, going up from (2,5) to (2,3)
                        // gives a rect at (158, 224) of size 4 x 128.
                        x = CapXPos(p2.X) * _tileSize + _horOffset - _connectorWidth + (_tileSize / 2);
                        width = _connectorWidth * 2;
                        y = CapYPos(p2.Y) * _tileSize + _vertOffset + (_tileSize / 2);
                        height = CapHeight((p1.Y - p2.Y) * _tileSize, y);
                        rect = new Rectangle((int)x, (int)y, (int)width, (int)height);
                        break;
                    // With tile 64, no offsets and 8 columns, going right from (1,2) to (3,2)
                    // gives x 96, width 128 (96 + 128 stays inside 512), y 158 and height 4.
                    case 'r':
                        x = CapXPos(p1.X) * _tileSize + _horOffset + (_tileSize / 2);
                        width = CapWidth((p2.X - p1.X) * _tileSize, x);
                        y = CapYPos(p1.Y) * _tileSize + _vertOffset - _connectorWidth + (_tileSize / 2);
                        height = _connectorWidth * 2;
                        rect = new Rectangle((int)x, (int)y, (int)width, (int)height);
                        break;
                    case 'd':
                        x = CapXPos(p1.X) * _tileSize + _horOffset - _connectorWidth + (_tileSize / 2);
                        width = _connectorWidth * 2;
                        y = CapYPos(p1.Y) * _tileSize + _vertOffset + (_tileSize / 2);
                        height = CapHeight((p2.Y - p1.Y) * _tileSize, y);
                        rect = new Rectangle((int)x, (int)y, (int)width, (int)height);
                        break;
                    case 'l':
                        x = CapXPos(p2.X) * _tileSize + _horOffset + (_tileSize / 2);
                        width = CapWidth((p1.X - p2.X) * _tileSize, x);
                        y = CapYPos(p2.Y) * _tileSize + _vertOffset - _connectorWidth + (_tileSize / 2);
                        height = _connectorWidth * 2;
                        rect = new Rectangle((int)x, (int)y, (int)width, (int)height);
                        break;
                }

                // Repeated points give 'o', which no case handles, so that step adds no rectangle.
                if (rect != null)
                    ret.Add((Rectangle)rect);
            }
            return ret;
        }

        /// <summary>
        /// Y grows downward, so 'd' means a larger row. 'o' means both points are equal.
        /// </summary>
        protected char GetDirection(Vector2 p1, Vector2 p2)
        {
            // If the 2nd point is left of first
            if (p2.X < p1.X) return 'l';
            // If the 2nd point is right of first
            if (p2.X > p1.X) return 'r';
            // If the 2nd point is below first
            if (p2.Y > p1.Y) return 'd';
            // If the 2nd point is above first
            if (p2.Y < p1.Y) return 'u';

            return 'o';
        }

        /// <summary>
        /// Moves an off-board column to just outside the board. -1 becomes -0.6, which after the
        /// half-tile centring sits 0.1 tile left of the board. With 8 columns, 9 becomes 7.625,
        /// which lands 0.125 tile past the right edge.
        /// </summary>
        protected float CapXPos(float value)
        {
            if (value < 0)
                return -0.6f;
            if (value >= _MaxColumns)
                return _MaxColumns - 0.375f;
            return value;
        }

        /// <summary>
        /// Same rule as CapXPos, applied to rows against _MaxRows.
        /// </summary>
        protected float CapYPos(float value)
        {
            if (value < 0)
                return -0.6f;
            if (value >= _MaxRows)
                return _MaxRows - 0.375f;
            return value;
        }

        /// <summary>
        /// Segments that start left of the board and are at least one tile long have their first
        /// tile cut to 0.7 tile. Segments running past the right edge have their last tile cut to
        /// 0.65 tile. With tile 64 a one-tile segment is 44 px, reaching past the first tile centre,
        /// or 41 px, ending about 1 px beyond the capped edge point.
        /// </summary>
        protected float CapWidth(float value, float x)
        {
            if (x < _horOffset && value >= _tileSize)
                return value - _tileSize + (int)(_tileSize * 0.7);
            if (x + value > _horOffset + (_MaxColumns * _tileSize))
                return value - _tileSize + (int)(_tileSize * 0.65);
            return value;
        }

        /// <summary>
        /// Vertical counterpart of CapWidth, checked against _vertOffset and the board height.
        /// </summary>
        protected float CapHeight(float value, float y)
        {
            if (y < _vertOffset && value >= _tileSize)
                return value - _tileSize + (int)(_tileSize * 0.7);
            if (y + value > _vertOffset + (_MaxRows * _tileSize))
                return value - _tileSize + (int)(_tileSize * 0.65);
            return value;
        }

        /// <summary>
        /// Stretches the texture over each rectangle with the object's own rotation and depth.
        /// </summary>
        public override void Draw(DrawArgs drawArgs)
        {
            foreach (Rectangle rect in _drawablePath)
                drawArgs.SpriteBatch.Draw(_texture, rect, null, Color.White, Rotation, Vector2.Zero, SpriteEffects.None, Z);
        }

        public override void Update(UpdateArgs updateArgs)
        {
            base.Update(updateArgs);

            // The first Update only starts the clock, so destruction can happen from the second
            // call on.
            if (!_timeCreated.HasValue)
            {
                _timeCreated = updateArgs.GameTime.TotalGameTime;
                TimeSpan t = _timeCreated.Value;
                // The TimeSpan constructor carries milliseconds past 999, so 5.900 s plus 150 ms
                // gives 6.050 s. Sub-millisecond ticks of the start time are dropped.
                _timeComplete = new TimeSpan(t.Days, t.Hours, t.Minutes, t.Seconds, t.Milliseconds + _duration);
            }
            else
                if (updateArgs.GameTime.TotalGameTime > _timeComplete)
                Destroy();
        }
    }
}
