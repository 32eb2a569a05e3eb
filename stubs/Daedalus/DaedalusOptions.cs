// Stand-in for the Daedalus engine layer, which no registry serves: only what the game calls.
using Daedalus.Main.SaveGame;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace Daedalus.Main
{
    /// <summary>
    /// What the game hands its layer: content, device, window size, the GameObjects and
    /// GameObjectConfigs JSON text, and services.
    /// </summary>
    public class DaedalusOptions
    {
        public List<Texture2D> Textures { get; set; }
        public List<SoundEffect> SoundEffects { get; set; }
        public Dictionary<string, SpriteFont> SpriteFonts { get; set; }
        public GraphicsDevice GraphicsDevice { get; set; }
        public GraphicsDeviceManager GraphicsDeviceManager { get; set; }
        public int WindowWidth { get; set; }
        public int WindowHeight { get; set; }
        public bool Fullscreen { get; set; }
        public string GameObjects { get; set; }
        public string GameObjectConfigs { get; set; }
        public IFileSystem FileSystem { get; set; }
        public ISaveManager SaveManager { get; set; }
    }
}
