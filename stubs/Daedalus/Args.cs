// Stand-in for the Daedalus engine layer, which no registry serves: only what the game calls.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using System.Collections.Generic;

namespace Daedalus.Main
{
    public delegate void UpdateEvent(UpdateArgs updateArgs);
    public delegate void MessageEvent(MessageArgs msgArgs);

    public class UpdateArgs
    {
        public UpdateArgs(GameTime gameTime)
        {
            GameTime = gameTime;
        }

        public GameTime GameTime { get; }
    }

    public class DrawArgs
    {
        public DrawArgs(SpriteBatch spriteBatch)
        {
            SpriteBatch = spriteBatch;
        }

        public SpriteBatch SpriteBatch { get; }
    }

    public class ClickArgs
    {
        public ClickArgs(TouchLocationState touchState, Point location, GameTime gameTime)
        {
            TouchState = touchState;
            Location = location;
            GameTime = gameTime;
        }

        public TouchLocationState TouchState { get; }
        public Point Location { get; }
        public GameTime GameTime { get; }
    }

    public class MessageArgs
    {
        public MessageArgs(string from, string to, string title, Dictionary<string, object> args)
        {
            From = from;
            To = to;
            Title = title;
            Args = args;
        }

        public string From { get; }
        public string To { get; }
        public string Title { get; }
        public Dictionary<string, object> Args { get; }
    }
}
