// Stand-in for the Daedalus engine layer, which no registry serves: only what the game calls.
using Daedalus.Main.Interfaces;
using System.Collections.Generic;

namespace Daedalus.Main
{
    public class GameObject : Configurable, IGameObject
    {
        protected IDaedalusLayer _engine;

        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public float Z { get; set; }
        public float Rotation { get; set; }
        public bool IsDestroyed { get; private set; }

        public GameObject(IDaedalusLayer engine)
        {
            _engine = engine;
        }

        public void SystemSetup()
        {
            _engine.Factory.Register(this);
        }

        /// <summary>
        /// Reads X, Y, ZLayer, Width and Height; a missing key leaves its value as it is.
        /// </summary>
        public virtual void Initialize(Dictionary<string, object> args)
        {
            X = (int)(InitFloat(args, "X") ?? X);
            Y = (int)(InitFloat(args, "Y") ?? Y);
            Z = InitFloat(args, "ZLayer") ?? Z;
            Width = (int)(InitFloat(args, "Width") ?? Width);
            Height = (int)(InitFloat(args, "Height") ?? Height);
        }

        public virtual void Draw(DrawArgs drawArgs)
        {
        }

        public virtual void Update(UpdateArgs updateArgs)
        {
        }

        public virtual void Click(ClickArgs clickArgs)
        {
        }

        public virtual void Message(MessageArgs msgArgs)
        {
        }

        /// <summary>
        /// The layer passes a destroyed object over from then on and lets it go.
        /// </summary>
        public virtual void Destroy()
        {
            IsDestroyed = true;
        }
    }
}
