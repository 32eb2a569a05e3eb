/*
 * A gravity map that gives each grid row one direction, looked up by the position's Y; rows
 * outside the array get NONE.
 */
using Microsoft.Xna.Framework;

namespace EvriVo.Manager.GameBoard
{
    public class GravityMapRowDirection : IGravityMap
    {
        GravityDirection[] _directions;

        public GravityMapRowDirection(GravityDirection[] directions)
        {
            _directions = directions;
        }
        public GravityDirection GetDirection(Vector2 position)
        {
            int row = (int)position.Y;
            if (row >= 0 && row < _directions.Length)
                return _directions[row];
            else
                return GravityDirection.NONE;
        }
    }
}
