// Stand-in for the Daedalus engine layer, which no registry serves: only what the game calls.
using System.IO;

namespace Daedalus.Main
{
    public interface IFileSystem
    {
        Stream GetFileStream(string path);
    }
}
