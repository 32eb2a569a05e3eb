// Stand-in for the Daedalus engine layer, which no registry serves: only what the game calls.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Daedalus.Main
{
    /// <summary>
    /// A camera that stands at the origin unzoomed, so it moves nothing.
    /// </summary>
    public class Camera
    {
        public Matrix GetTransformation(GraphicsDevice graphicsDevice)
        {
            return Matrix.Identity;
        }
    }
}
