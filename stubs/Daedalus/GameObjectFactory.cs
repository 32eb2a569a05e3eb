// Stand-in for the Daedalus engine layer, which no registry serves: only what the game calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Daedalus.Main
{
    /// <summary>
    /// Makes game objects and holds the live ones, and the layer's components (its services).
    /// </summary>
    public class GameObjectFactory
    {
        private readonly IDaedalusLayer _layer;
        private readonly object[] _components;
        private readonly List<GameObject> _gameObjects = new List<GameObject>();

        public GameObjectFactory(IDaedalusLayer layer, params object[] components)
        {
            _layer = layer;
            _components = components;
        }

        /// <summary>
        /// A snapshot of the objects not yet destroyed, so handlers may create and destroy objects
        /// while it is walked.
        /// </summary>
        public GameObject[] GameObjects
        {
            get
            {
                _gameObjects.RemoveAll(x => x.IsDestroyed);
                return _gameObjects.ToArray();
            }
        }

        public T CreateObject<T>(Dictionary<string, object> args) where T : GameObject
        {
            return (T)CreateObject(typeof(T), args);
        }

        /// <summary>
        /// Constructs the type with the layer, registers it and initializes it with the args.
        /// </summary>
        public GameObject CreateObject(Type type, Dictionary<string, object> args)
        {
            GameObject gameObject = (GameObject)Activator.CreateInstance(type, _layer);
            gameObject.SystemSetup();
            gameObject.Initialize(args);
            return gameObject;
        }

        public void Register(GameObject gameObject)
        {
            _gameObjects.Add(gameObject);
        }

        public IEnumerable<T> FindGameObjectsByType<T>()
        {
            return GameObjects.OfType<T>();
        }

        public IEnumerable<T> FindComponentsOfType<T>()
        {
            return _components.OfType<T>();
        }
    }
}
