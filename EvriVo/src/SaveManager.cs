/*
 * Saves and restores game state as a JSON file in the working directory, mapping each saveable
 * component's or game object's name to the string it produces. Initialize must be called first,
 * since SaveGame and LoadGame throw without a layer to search. LoadGame reads back the file
 * SaveGame writes, and ListSavedGames reports those files' names without the extension.
 */
using Daedalus.Main;
using Daedalus.Main.SaveGame;
using EvriVo.Manager;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EvriVo
{
    public class SaveManager : ISaveManager
    {
        protected IDaedalusLayer _layer = null;

        public void Initialize(IDaedalusLayer layer)
        {
            _layer = layer;
        }

        public string[] ListSavedGames()
        {
            var currentDir = System.IO.Directory.GetCurrentDirectory();
            var files = System.IO.Directory.GetFiles(currentDir);
            // Only files directly in the current directory are scanned, matching the relative path
            // SaveGame writes to; a file "level1.sav" is returned as "level1".
            return files.Where(x => x.EndsWith(".sav")).Select(x => System.IO.Path.GetFileNameWithoutExtension(x)).ToArray();
        }

        public void SaveGame(string saveName)
        {
            if (_layer == null) throw new Exception("SaveManager not initialized.");

            var componentsToSave = _layer.Factory.FindComponentsOfType<ISaveable>();
            var gameObjectsToSave = _layer.Factory.FindGameObjectsByType<ISaveable>();
            componentsToSave = componentsToSave.Concat(gameObjectsToSave);

            Dictionary<string, string> saveData = new Dictionary<string,string>();

            foreach (var saveable in componentsToSave)
            {

                // Dictionary.Add throws on a repeated name, so two saveables sharing a Name abort
                // the save before anything is written.
                saveData.Add(saveable.Name, saveable.Save());
            }

            // save to disk
            System.IO.File.WriteAllText(saveName + ".sav", JsonConvert.SerializeObject(saveData));

        }

        public void LoadGame(string saveName)
        {
            if (_layer == null) throw new Exception("SaveManager not initialized.");


            string fileName = saveName + ".sav";

            if (!System.IO.File.Exists(fileName)) throw new ArgumentException(string.Format("Tried to load unknown save game '{0}'",saveName));

            var saveable = _layer.Factory.FindComponentsOfType<ISaveable>();
            saveable = saveable.Concat(_layer.Factory.FindGameObjectsByType<ISaveable>());





            var incomingSaveData = JsonConvert.DeserializeObject<Dictionary<string, string>>(System.IO.File.ReadAllText(fileName));


            // loadup

            foreach (var save in incomingSaveData)
            {
                // Saved entries with no live object of that name are skipped, and objects absent
                // from the file keep their current state.
                var thingToLoad = saveable.Where(x => x.Name == save.Key).FirstOrDefault();
                if (thingToLoad == null)
                {
                    continue;
                }

                thingToLoad.Load(save.Value);

            }


        }
    }
}
