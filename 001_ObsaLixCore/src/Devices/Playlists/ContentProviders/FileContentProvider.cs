/*
 * Lists folders and files from a storage path on the device as lazy async sequences fetched page
 * by page. Create must set the device context and channel first, since LoadItems uses both for
 * every request. Each page is requested at a growing offset for the channel's card, and each raw
 * entry is turned into a media item by the factory and yielded. The cancellation token is checked
 * before each page and each item, and the pause token is awaited before each page.
 */
namespace ObsaLix.Core.Devices.Playlists.ContentProviders
{
    using System.Collections.Async;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using Core.Helpers;
    using Contexts;
    using Model;
    using Model.Playlists.MediaBrowser;
    using Model.Playlists.MediaBrowser.ItemResolvers;
    using MvvmCross.Platform;
    public abstract class FileContentProvider : ContentProviderBase
    {
        public string ProviderPath { get; set; }

        public FolderItem Root { get; set; }

        public MediaItemFactory ItemFactory { get; set; }

        public DeviceContext DeviceContext { get; set; }
        public FileContentProvider()
        {
            this.ItemFactory = new MediaItemFactory();
        }

        /// <summary>
        /// Virtual so subclasses can extend setup; the stored context and channel are read on every
        /// listing call.
        /// </summary>
        public virtual void Create(DeviceContext deviceContext, Media4KInputConnector channel)
        {
            this.DeviceContext = deviceContext;
            this.Channel = channel;

        }
        public virtual IAsyncEnumerable<FolderItem> GetFoldersAsync(FolderItem parent, CancellationToken ct, PauseToken pt)
        {
            // A page size of 1 means one device request per folder, plus one final empty request.
            return LoadItems<FolderItem>(parent, ItemTypes.Folder, 1, ct, pt);
        }

        public virtual IAsyncEnumerable<FileItem> GetFilesAsync(FolderItem parent, CancellationToken ct, PauseToken pt)
        {
            return LoadItems<FileItem>(parent, ItemTypes.AllFiles,1, ct,pt);
        }

        public IAsyncEnumerable<T> LoadItems<T>(FolderItem parent, ItemTypes filter, int pageSize, CancellationToken ct, PauseToken pt) where T: MediaBrowserItem
        {
            // Nothing is requested until the sequence is enumerated, and each enumeration starts
            // again at offset 0.
            return new AsyncEnumerable<T>(async yield =>
            {
                int offset = 0;
                while (true)
                {
                    ct.ThrowIfCancellationRequested();
                    await pt.WaitWhilePausedAsync().ConfigureAwait(false);

                    // The card is cast with as, so a card of another type is passed as null.
                    var items = await this.DeviceContext.ListDirectoriesAsync(this.Channel.Card as Media4KInputCard, ProviderPath, parent.Path, (int)filter, offset, pageSize, ct).ConfigureAwait(false);
                    foreach (var item in items)
                    {
                        ct.ThrowIfCancellationRequested();
                        try
                        {
                            // A failed cast or creation is logged and that item is skipped, so one
                            // bad entry does not end the listing.
                            var newFile = (T)this.ItemFactory.Create(parent, item, null);
                            await yield.ReturnAsync(newFile).ConfigureAwait(false);
                        }
                        catch (System.Exception ex)
                        {
                            Mvx.TaggedError(ProviderPath, $"Unable to create media item: error:\"{ex.Message}\" item:\"{item}\"");
                        }
                    }

                    // A short page ends the listing. With page size 1 and three items, requests at
                    // offsets 0, 1 and 2 return one item each, and the fourth at offset 3 returns
                    // none and stops.
                    if (items.Count < pageSize)
                        break;

                    offset += pageSize;
                }
            });
        }
    }
}
