// Stand-in for the Daedalus engine layer, which no registry serves: only what the game calls.
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace Daedalus.Main
{
    /// <summary>
    /// What a game object sees of its layer: the drawing area, the factory, messages and named
    /// content.
    /// </summary>
    public interface IDaedalusLayer
    {
        int ActualWidth { get; }
        int ActualHeight { get; }
        int HorizontalOffset { get; }
        int VerticalOffset { get; }
        float Scale { get; }
        GameObjectFactory Factory { get; }
        void Disbatch(string from, string to, string title, Dictionary<string, object> args);
        Texture2D GetTexture(string name);
        SpriteFont GetFont(string name);
    }
}
