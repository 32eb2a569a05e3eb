/*
 * A gravity map that gives each grid column its own direction, looked up by the position's X;
 * columns outside the array get NONE.
 */
using Microsoft.Xna.Framework;

namespace EvriVo.Manager.GameBoard
{
    public class GravityMapColumnDirection : IGravityMap
    {
        GravityDirection[] _directions;

        public GravityMapColumnDirection(GravityDirection[] directions)
        {
            _directions = directions;
        }

        public GravityDirection GetDirection(Vector2 position)
        {
            // The cast truncates toward zero, so an X of -0.5 still maps to column 0.
            int col = (int)position.X;
            if (col >= 0 && col < _directions.Length)
                return _directions[col];
            else
                return GravityDirection.NONE;
        }
    }
}
