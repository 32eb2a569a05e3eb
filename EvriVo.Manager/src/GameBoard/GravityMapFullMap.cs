/*
 * A gravity map with one direction per cell, indexed as directions[column][row] from a position's
 * X and Y. Each column array may have its own length, and any cell outside them gives NONE.
 */
using Microsoft.Xna.Framework;

namespace EvriVo.Manager.GameBoard
{
    public class GravityMapFullMap : IGravityMap
    {
        GravityDirection[][] _directions;

        public GravityMapFullMap(GravityDirection[][] directions)
        {
            _directions = directions;
        }

        public GravityDirection GetDirection(Vector2 position)
        {
            int col = (int)position.X;
            int row = (int)position.Y;

            if (col >= 0 && col < _directions.Length)
                if (row >= 0 && row < _directions[col].Length)
                    return _directions[col][row];

            return GravityDirection.NONE;
        }
    }
}
