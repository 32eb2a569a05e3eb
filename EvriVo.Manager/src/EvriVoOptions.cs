using Daedalus.Main;

namespace EvriVo.Manager
{
    /// <summary>
    /// The layer's options plus the levels read from levels.json.
    /// </summary>
    public class EvriVoOptions : DaedalusOptions
    {
        public LevelOptions[] Levels { get; set; }
    }
}
