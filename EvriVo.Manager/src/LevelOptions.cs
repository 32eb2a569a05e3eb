/*
 * Holds a level's settings and builds its gravity map from two strings: GravityMapType picks the
 * kind of map and GravityMapDescription holds its data.
 */
using EvriVo.Manager.GameBoard;
using Newtonsoft.Json;
using System;

namespace EvriVo.Manager
{
    public class LevelOptions
    {
        public string[] FaceTiles { get; set; }
        public int TimeLimit { get; set; }
        public int TilePoints { get; set; }
        public int TimeBonus { get; set; }
        public string GravityMapType { get; set; }
        public string GravityMapDescription { get; set; }

        public IGravityMap GetGravityMap()
        {
            // Type names match regardless of case, and any other name throws.
            switch (GravityMapType.ToLower())
            {
                case "gravitymapsingledirection":
                    // The description is a direction name in any case, so "left" becomes LEFT. An
                    // unknown name makes Enum.Parse throw.
                    GravityDirection dir = (GravityDirection)Enum.Parse(typeof(GravityDirection), GravityMapDescription.ToUpper());
                    return new GravityMapSingleDirection(dir);
                case "gravitymapcolumndirection":
                    // Column, row and full maps read the description as JSON: a flat array of
                    // directions, or an array of arrays for the full map.
                    GravityDirection[] cols = JsonConvert.DeserializeObject<GravityDirection[]>(GravityMapDescription);
                    return new GravityMapColumnDirection(cols);
                case "gravitymaprowdirection":
                    GravityDirection[] rows = JsonConvert.DeserializeObject<GravityDirection[]>(GravityMapDescription);
                    return new GravityMapRowDirection(rows);
                case "gravitymapfullmap":
                    GravityDirection[][] map = JsonConvert.DeserializeObject<GravityDirection[][]>(GravityMapDescription);
                    return new GravityMapFullMap(map);
                default:
                    throw new Exception(string.Format("Unknown gravity map type in LevelOptions : {0}", GravityMapType));
            }
        }
    }
}
