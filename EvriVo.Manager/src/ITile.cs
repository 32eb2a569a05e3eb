/*
 * Contract shared by selectable tiles and poof effects: pixel position, selection state and
 * timing, sound path, type name, and the select, deselect and destroy calls.
 */
using Microsoft.Xna.Framework;
using System;

namespace EvriVo.Manager
{
    public interface ITile
    {
        Vector2 Position { get; set; }
        bool Selected { get; }
        bool JustSelected { get; }
        TimeSpan WhenSelected { get; }
        string SoundFX { get; }        
        string TileType { get; }
        void Select();
        void DeSelect();
        void Destroy();
    }
}
