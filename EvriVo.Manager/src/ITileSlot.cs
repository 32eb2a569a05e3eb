/*
 * Contract for one board cell that holds an optional tile and a gravity direction; SetTile places
 * a tile and Clear removes it.
 */
using Microsoft.Xna.Framework;

namespace EvriVo.Manager
{
    public interface ITileSlot
    {
        ITile Tile { get; set; }
        Vector2 Position { get; }
        GravityDirection Gravity { get; set; }
        bool HasTile { get; }
        void SetTile(ITile tile);
        void Clear();
    }
}
