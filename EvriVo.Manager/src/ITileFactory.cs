/*
 * Creates board objects: a tile from a texture name, a poof from a start time, and a connector
 * from a path of points.
 */
using Daedalus.Main;
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace EvriVo.Manager
{
    public interface ITileFactory
    {
        GameObject CreateTile(string texture);
        GameObject CreatePoof(TimeSpan span);
        GameObject CreateConnector(List<Vector2> path);

    }
}
