// Stand-in for the Daedalus engine layer, which no registry serves: only what the game calls.
namespace Daedalus.Main.SaveGame
{
    public interface ISaveManager
    {
        void Initialize(IDaedalusLayer layer);
        string[] ListSavedGames();
        void SaveGame(string saveName);
        void LoadGame(string saveName);
    }

    /// <summary>
    /// Something the save manager writes under its Name and hands its saved text back to.
    /// </summary>
    public interface ISaveable
    {
        string Name { get; }
        string Save();
        void Load(string data);
    }
}
