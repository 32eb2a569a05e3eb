// Stand-in for the Daedalus engine layer, which no registry serves: only what the game calls.
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

namespace Daedalus.Main
{
    /// <summary>
    /// Reads settings from an args dictionary. A missing dictionary or key gives null (or the
    /// default); textures and fonts are given by name and looked up on the layer, and numbers may
    /// arrive as int, long, float or double.
    /// </summary>
    public class Configurable
    {
        public static Texture2D InitTexture(Dictionary<string, object> args, string key, IDaedalusLayer layer)
        {
            return args != null && args.TryGetValue(key, out object name) ? layer.GetTexture(name as string) : null;
        }

        public static SpriteFont InitFont(Dictionary<string, object> args, string key, IDaedalusLayer layer)
        {
            return args != null && args.TryGetValue(key, out object name) ? layer.GetFont(name as string) : null;
        }

        public static float? InitFloat(Dictionary<string, object> args, string key)
        {
            if (args == null || !args.TryGetValue(key, out object value) || value == null)
                return null;
            return Convert.ToSingle(value);
        }

        public static T InitObject<T>(Dictionary<string, object> args, string key)
        {
            return args != null && args.TryGetValue(key, out object value) && value is T t ? t : default(T);
        }
    }
}
