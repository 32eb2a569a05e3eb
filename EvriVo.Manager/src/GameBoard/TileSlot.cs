/*
 * One grid cell of the board, holding at most one tile and a gravity direction. Its Position is in
 * grid units. SetTile places a tile in screen pixels, using the tile size and the combined engine
 * and board offsets read at construction.
 */
using Daedalus.Main;
using Microsoft.Xna.Framework;
using System;

namespace EvriVo.Manager.GameBoard
{
    public class TileSlot : ITileSlot
    {

        float _tileSize, _vertOffset, _horOffset;

        public bool HasTile
        {
            get { return Tile != null; }
        }

        /// <summary>
        /// Setting Tile directly skips the pixel placement that SetTile does.
        /// </summary>
        public ITile Tile { get; set; } = null;

        public Vector2 Position { get; }


        public GravityDirection Gravity { get; set; }


        public TileSlot(EvriVo_Manager engine, Vector2 pos)
        {
            Position = pos;
            _tileSize = engine.TileSize;
            _vertOffset = engine.VerticalOffset + engine.BoardVertOffset;
            _horOffset = engine.HorizontalOffset + engine.BoardHorOffset;
        }

        public void SetTile(ITile tile)
        {
            if (tile == null)
                throw new ArgumentNullException("tile argument cannot be null");
            Tile = tile;

            // Example: slot (2, 3) with tile size 64, horizontal offset 30 and vertical offset 5
            // gives pixel position (158, 197).
            Tile.Position = new Vector2(
                Position.X * _tileSize + _horOffset,
                Position.Y * _tileSize + _vertOffset
                );
        }

        public void Clear()
        {
            // This only drops the reference; the tile keeps its position and is not destroyed.
            Tile = null;
        }
    }
}
