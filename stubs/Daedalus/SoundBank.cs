// Stand-in for the Daedalus engine layer, which no registry serves: only what the game calls.
using Microsoft.Xna.Framework.Audio;
using System.Collections.Generic;
using System.Linq;

namespace Daedalus.Main
{
    /// <summary>
    /// Plays loaded sound effects by their asset name, e.g. "sfx\\face\\face07".
    /// </summary>
    public class SoundBank
    {
        private readonly List<SoundEffect> _soundEffects;

        public SoundBank(List<SoundEffect> soundEffects)
        {
            _soundEffects = soundEffects;
        }

        public void PlaySound(string name, float volume, float pitch, float pan)
        {
            _soundEffects.FirstOrDefault(x => x.Name == name)?.Play(volume, pitch, pan);
        }
    }
}
