/*
 * Board contract: reset with a gravity map, tile names and a time limit, reshuffle the tiles, and
 * advance each frame.
 */
using Daedalus.Main;
using Microsoft.Xna.Framework;

namespace EvriVo.Manager
{
    public interface IGameBoard
    {
        void ResetGameBoard(IGravityMap gravityMap, string[] tileNames, int timeLimit);
        void ReShuffle();
        void Update(UpdateArgs updateArgs);
    }
}
