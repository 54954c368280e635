/*
 * Checks that a FileStore write stream truncates: a shorter second write over a longer first one
 * leaves only the second text. It also checks that FileExists and FileName agree with the file on
 * disk. Each test gets a unique temp file, which Dispose deletes.
 */
using System;
using System.IO;
using MvvmCross.Platform;
using MvvmCross.Platform.IoC;
using MvvmCross.Plugins.Messenger;
using ObsaLix.WPF.Stores.IO;
using Xunit;

namespace ObsaLix.Tests
{
    /// <summary>The file store's write replaces what the file held (a configuration saved over a longer one).</summary>
    public class PlatformTests : IDisposable
    {
        private readonly string _file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");

        public PlatformTests()
        {
            MvxSimpleIoCContainer.Initialize();
            Mvx.RegisterSingleton<IMvxMessenger>(new MvxMessenger());
        }

        public void Dispose()
        {
            File.Delete(_file);
        }

        [Fact]
        public void FileWrittenReadsBack()
        {
            var store = new FileStore();
            using (var writer = new StreamWriter(store.OpenFileWrite(_file)))
                writer.Write("first version, longer");
            // Reopening the same path must drop the tail of the longer first text; otherwise the
            // read would return "second" followed by the leftover characters.
            using (var writer = new StreamWriter(store.OpenFileWrite(_file)))
                writer.Write("second");

            Assert.True(store.FileExists(_file));
            // FileName drops the folder and the extension, leaving only the GUID part of the name.
            Assert.Equal(Path.GetFileNameWithoutExtension(_file), store.FileName(_file));
            using (var reader = new StreamReader(store.OpenFileRead(_file)))
                Assert.Equal("second", reader.ReadToEnd());
        }
    }
}
