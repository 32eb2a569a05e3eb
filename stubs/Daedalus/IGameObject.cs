// Stand-in for the Daedalus engine layer, which no registry serves: only what the game calls.
using System.Collections.Generic;

namespace Daedalus.Main.Interfaces
{
    public interface IGameObject
    {
        /// <summary>
        /// Registers the object with its layer, which from then on updates, draws, clicks and
        /// messages it.
        /// </summary>
        void SystemSetup();
        void Initialize(Dictionary<string, object> args);
    }
}
