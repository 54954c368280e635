/*
 * Presents a folder on the local file system, FakeRoot, to the media browser as if it were a USB
 * drive, reading it through the injected IFileStore. For each folder or file under a parent item,
 * it builds one comma-separated record of the form type code, quoted name, size, width, height,
 * frame rate, duration, bit rate and codex. LoadItems then hands each record to MediaItemFactory
 * while the async sequence is enumerated. The constructor sets only Name and Root, so Create must
 * be called to set Channel and ProviderPath.
 */
using System;
using System.Collections.Async;
using System.Collections.Generic;
using System.Threading;

using ObsaLix.Core.Helpers;
using ObsaLix.Core.Model;
using ObsaLix.Core.Model.Playlists.MediaBrowser;
using ObsaLix.Core.Model.Playlists.MediaBrowser.ItemResolvers;
using ObsaLix.Core.Providers;
using ObsaLix.Core.Stores.IO;


namespace ObsaLix.Core.Devices.Playlists.ContentProviders
{
    public class FakeUSBContentProvider : USBContentProvider
    {
        private IFileStore _fileStore;
        private MediaItemFactory _itemFactory;
        /// <summary>
        /// Every relative browser path is joined to this folder before the file store is queried.
        /// </summary>
        public string FakeRoot { get; set; } = "C:/FakeUSB";

        public FakeUSBContentProvider(IFileStore fileStore)
        {
            Name = $"USB local (fake)";
            _fileStore = fileStore;
            _itemFactory = new MediaItemFactory();
            // The root item has no parent and an empty path. Its name "usb0" is the text
            // GetFoldersAsync and GetFilesAsync strip from parent paths.
            Root = ObjectCreator.Create<FolderItem>(new { parent = (FolderItem)null, name = "usb0", path = "" });
        }

        public void Create(Model.Media4KInputConnector channel)
        {
            Channel = channel;
            ProviderPath = "USB";
        }

        public override IAsyncEnumerable<FolderItem> GetFoldersAsync(FolderItem parent, CancellationToken token = new CancellationToken(), PauseToken pauseToken = null)
        {
            // Replace removes every occurrence of the root name, not just a leading one, and
            // TrimStart drops the separators left behind; for example "usb0/Videos" becomes
            // "/Videos" and then "Videos".
            string path = parent.Path.Replace(Root.Name, "").TrimStart('\\', '/');

            // use the Async version so it can be used by the Media Browser
            var items = GetLocalFolders(path);
            // GetLocalFolders runs now and returns a full list, so the directory listing happens
            // on this call; only building the items waits until the sequence is enumerated.
            return LoadItems<FolderItem>(parent, items);
        }



        public override IAsyncEnumerable<FileItem> GetFilesAsync(FolderItem parent, CancellationToken token = new CancellationToken(), PauseToken pauseToken = null)
        {
            // remove the Provider root and Usb root folder before  combining with the local path
            // root is /usb/usbX
            string path = parent.Path.Replace(Root.Name, "").TrimStart('\\', '/');

            var items = GetLocalFiles(path);
            // The file list, with its per-file property lookups, is also built in full before the
            // sequence is returned.
            return LoadItems<FileItem>(parent, items);

        }
        /// <summary>
        /// Each record is cast to T as it is yielded, so enumeration fails at the first item the
        /// factory builds as some other type.
        /// </summary>
        private IAsyncEnumerable<T> LoadItems<T>(FolderItem parent, IEnumerable<string> items) where T : MediaBrowserItem
        {
            return new AsyncEnumerable<T>(async yield =>
            {
                foreach (var item in items)
                {
                    var node = _itemFactory.Create(parent, item);
                    await yield.ReturnAsync((T)node);
                }
            });
        }


        private IEnumerable<string> GetLocalFolders(string path)
        {
            var root = _fileStore.PathCombine(FakeRoot, path);

            var items = new List<string>();
            var dirs = _fileStore.GetDirectories(root);
            foreach (var dir in dirs)
            {
                var type = ItemTypes.Folder;
                // The entry's name is its full path with the queried root and any leading
                // separators removed; for example "C:/FakeUSB/Videos/Clips" under root
                // "C:/FakeUSB/Videos" gives "Clips".
                var name = dir.Replace(root, "").TrimStart('\\', '/');
                // A folder record carries its type code and quoted name, followed by zeros for all
                // seven media fields.
                var node = $"{(int)type},\"{name}\",0,0,0,0,0,0,0";
                items.Add(node);
            }
            return items;
        }

        private IEnumerable<string> GetLocalFiles(string path)
        {

            var root = _fileStore.PathCombine(FakeRoot, path);

            var items = new List<string>();
            var files = _fileStore.GetFiles(root);

            foreach (var file in files)
            {
                var prop = _fileStore.GetExtendedProperties(file);
                // The "Type" property chooses between image, video and other, and that choice
                // decides whether the video-only fields are read below.
                var type = GetItemType(prop["Type"]);
                
                var name = file.Replace(root, "").TrimStart('\\', '/');
                // Size = 23441009, Width = 1920, Height = 1080, Type = Video, FrameRate = 23976, Duration=51040000, BitRate=3673654, Codex = avc1

                var sizeInByte = long.Parse(prop["Size"]);
                var width = prop["Width"];
                var height = prop["Height"];
                long duration = 0;
                double framerate = 0;
                double bitrate = 0;
                // Non-video files keep these defaults, so their records show zero duration, frame
                // rate and bit rate, and a codex of "0".
                var codex = "0";
                if (type == ItemTypes.VideoFile)
                {
                    // Both divisions are on long values, so they truncate; for example 51040000 /
                    // 10000 = 5104, and 5104 / 1000 = 5.
                    duration = long.Parse(prop["Duration"]) / 10000 / 1000;
                    // The stored value is divided by 1000 and then rounded to two places; for
                    // example 23976 becomes 23.976 and then 23.98.
                    framerate = Math.Round((double.Parse(prop["FrameRate"]) / 1000),2);
                    bitrate = double.Parse(prop["BitRate"]); 
                    codex = prop["Codex"];


                }
                // The record has the same nine-field layout as the folder record, so the factory
                // can parse both kinds the same way.
                var node = $"{(int)type},\"{name}\",{sizeInByte},{width},{height},{framerate},{duration},{bitrate},{codex}";
                items.Add(node);
            }
            return items;
        }

        /// <summary>
        /// The match is exact and case-sensitive, so any value other than "Image" or "Video",
        /// including "video", maps to Other.
        /// </summary>
        private ItemTypes GetItemType(string type)
        {
            if (type == "Image")
                return ItemTypes.ImageFile; 
            else if (type == "Video")
                return ItemTypes.VideoFile; 
            return ItemTypes.Other; 
        }
    }
}
