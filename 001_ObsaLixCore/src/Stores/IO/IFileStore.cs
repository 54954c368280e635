/*
 * Wraps file system work behind one contract: opening streams to read or write, listing files and
 * directories, moving, deleting and copying, checking existence, extracting file names, joining
 * paths, finding or creating folders under My Documents, and reading extended file properties.
 */
using System.Collections.Generic;

using System.IO;

namespace ObsaLix.Core.Stores.IO
{
	public interface IFileStore
	{
		Stream OpenFileRead(string filename);

		Stream OpenFileWrite(string filename, bool clearIfExists = true);

		string GetOrCreateDirectoryInMyDocuments(string configurationDirectory);

		string GetDefaultEquipmentDirectory();

		string[] GetFiles(string directory);

		string[] GetDirectories(string directory);

		void DirectoryMove(string sourceDirName, string destDirName);

		/// <summary>
		/// Deletion is non-recursive unless requested, and FileCopy below also refuses to overwrite
		/// by default.
		/// </summary>
		void DirectoryDelete(string path, bool recursive = false);

		void FileCopy(string sourceFileName, string destFileName, bool overWriteFile = false);

		bool FileExists(string filename);

		string FileName(string pathToFile, bool withFileExtension = false);

		string PathCombine(string path1, string path2);

		Dictionary<string, string> GetExtendedProperties(string filename);
	}
}
