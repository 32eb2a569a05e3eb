/*
 * Maps a grid position to the gravity direction for that cell.
 */
using Microsoft.Xna.Framework;

namespace EvriVo.Manager
{
    public interface IGravityMap
    {
        GravityDirection GetDirection(Vector2 position);
    }
}
