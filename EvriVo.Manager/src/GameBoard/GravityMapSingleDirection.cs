/*
 * A gravity map that returns one fixed direction for every position, whether inside the grid or
 * not.
 */
using Microsoft.Xna.Framework;

namespace EvriVo.Manager.GameBoard
{
    public class GravityMapSingleDirection : IGravityMap
    {
        GravityDirection _direction;

        public GravityMapSingleDirection(GravityDirection dir)
        {
            _direction = dir;
        }
        public GravityDirection GetDirection(Vector2 position)
        {
            return _direction;
        }
    }
}
