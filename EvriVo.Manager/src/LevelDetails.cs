/*
 * Carries a level's gravity map, chosen face names and time limit together.
 */
using Newtonsoft.Json;

namespace EvriVo.Manager
{
    public class LevelDetails
    {
        public IGravityMap GravityMap { get; set; }
        public string[] Faces { get; set; }
        public int TimeLimit { get; set; }
    }
}
