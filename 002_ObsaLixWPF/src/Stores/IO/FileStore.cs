/*
 * Gives the core library file and folder access over System.IO, plus a Windows Shell lookup of
 * media properties. Most methods pass straight through to File, Directory or Path. The logic this
 * class adds is truncation on write, creating folders under My Documents on demand, replacing an
 * existing target folder on move, and stripping a file extension. It also turns the shell's video
 * compression GUID into a four-character code.
 */
using ObsaLix.Core.Providers;
using ObsaLix.Core.Resources;
using ObsaLix.Core.Stores.IO;
using Microsoft.WindowsAPICodePack.Shell;
using Microsoft.WindowsAPICodePack.Shell.PropertySystem;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace ObsaLix.WPF.Stores.IO
{
    public class FileStore : IFileStore
    {
        public Stream OpenFileRead(string filename)
        {
            return File.OpenRead(filename);
        }

        /// <summary>
        /// OpenOrCreate keeps existing content, so with clearIfExists false writing starts at
        /// offset 0 over the old bytes; writing 10 bytes into a 100-byte file leaves bytes 10 to 99
        /// in place.
        /// </summary>
        public Stream OpenFileWrite(string filename, bool clearIfExists = true)
        {
            Stream s = File.Open(filename, FileMode.OpenOrCreate);
            if (clearIfExists)
                s.SetLength(0);
            return s;
        }

        public string GetOrCreateDirectoryInMyDocuments(string configurationDirectory)
        {
            // The path is Documents, then the DirectoryObsaLix folder, then
            // configurationDirectory; CreateDirectory also makes any missing parent folder.
            string searchDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), LocalStrings.DirectoryObsaLix, configurationDirectory);

            if (!Directory.Exists(searchDirectory))
                CreateDirectory(searchDirectory);

            return searchDirectory;
        }

        public string GetDefaultEquipmentDirectory()
        {
            // Resolved beside the executing assembly's file, not from the current working
            // directory.
            return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), LocalStrings.DirectoryEquipment);
        }

        public string[] GetFiles(string directory)
        {
            return Directory.GetFiles(directory);
        }

        public string[] GetDirectories(string directory)
        {
            return Directory.GetDirectories(directory);
        }

        private void CreateDirectory(string directory)
        {
            Directory.CreateDirectory(directory);
        }

        /// <summary>
        /// An existing destination is deleted with all its contents first, because Directory.Move
        /// fails when the target already exists.
        /// </summary>
        public void DirectoryMove(string sourceDirName, string destDirName)
        {
            if (Directory.Exists(destDirName))
                Directory.Delete(destDirName, true);

            Directory.Move(sourceDirName, destDirName);
        }

        public void FileCopy(string sourceFileName, string destFileName, bool overWriteFile = false)
        {
            File.Copy(sourceFileName, destFileName, overWriteFile);
        }

        public void DirectoryDelete(string path, bool recursive = false)
        {
            Directory.Delete(path, recursive);
        }

        public bool FileExists(string filename)
        {
            return File.Exists(filename);
        }

        /// <summary>
        /// Removes the last occurrence of the extension: 'clip.final.mp4' gives 'clip.final', or
        /// 'clip.final.mp4' when withFileExtension is true.
        /// </summary>
        public string FileName(string pathToFile, bool withFileExtension = false)
        {
            var f = new System.IO.FileInfo(pathToFile);
            if (withFileExtension) return f.Name;
            var name = f.Name;
            return name.Remove(name.LastIndexOf(f.Extension), f.Extension.Length);
        }
        public string PathCombine(string path1, string path2)
        {
            return Path.Combine(path1, path2);
        }

        public Dictionary<string, string> GetExtendedProperties(string filename)
        {
            // Forward slashes become backslashes before the path is handed to the shell parser.
            filename = filename.Replace(@"/", @"\");

            Dictionary<string, string> info = new Dictionary<string, string>();

            ShellObject shell = ShellObject.FromParsingName(filename);
            // Size is read for every file, while the type-specific keys are added only for
            // perceived types 2 and 4; any other type returns just Size. Every property is read
            // with ToString, so the file must carry each property read for its type.
            int type = (int)shell.Properties.GetProperty(SystemProperties.System.PerceivedType).ValueAsObject;

            info["Size"] = shell.Properties.GetProperty(SystemProperties.System.Size).ValueAsObject.ToString();

            if (type == 2)   //Image
            {
                info["Type"] = "Image";
                info["Width"] = shell.Properties.GetProperty(SystemProperties.System.Image.HorizontalSize).ValueAsObject.ToString();
                info["Height"] = shell.Properties.GetProperty(SystemProperties.System.Image.VerticalSize).ValueAsObject.ToString();
            }
            if (type == 4)  //Video
            {
                info["Type"] = "Video";
                info["Duration"] = shell.Properties.GetProperty(SystemProperties.System.Media.Duration).ValueAsObject.ToString();
                info["Width"] = shell.Properties.GetProperty(SystemProperties.System.Video.FrameWidth).ValueAsObject.ToString();
                info["Height"] = shell.Properties.GetProperty(SystemProperties.System.Video.FrameHeight).ValueAsObject.ToString();
                info["FrameRate"] = shell.Properties.GetProperty(SystemProperties.System.Video.FrameRate).ValueAsObject.ToString();
                info["BitRate"] = shell.Properties.GetProperty(SystemProperties.System.Video.TotalBitrate).ValueAsObject.ToString();
                var codex = shell.Properties.GetProperty(SystemProperties.System.Video.Compression).ValueAsObject.ToString();
                info["Codex"] = MakeFourCC(codex);
            }

            return info;
        }

        /// <summary>
        /// Expects a braced GUID string of exactly 38 characters and returns "0" for any other
        /// length. It reads the hex pairs at offsets 7, 5, 3 and 1, which are the first eight hex
        /// digits taken backwards, as character codes. For example, '{64636261-...}' yields 61, 62,
        /// 63, 64, which gives 'abcd'.
        /// </summary>
        public string MakeFourCC(string guid)
        {
            StringBuilder buffer = new StringBuilder();

            if (guid.Length != 38)
                return "0";

            for (int i = 7; i >= 1; i -= 2)
            {
                buffer.Append(Convert.ToChar(int.Parse(guid.Substring(i, 2), NumberStyles.HexNumber)));
            }

            return buffer.ToString();
        }
    }
}
