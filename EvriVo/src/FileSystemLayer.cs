/*
 * Opens a file path as a stream, creating the file if absent.
 */
using System.IO;
using Daedalus.Main;

namespace EvriVo {
	public class FileSystemLayer : IFileSystem {

		public Stream GetFileStream(string path) {
			// The caller owns the returned stream and must dispose it.
			return new FileStream(path, FileMode.OpenOrCreate);
		}

	}
	
}
