using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using DeviceStandIn;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using ObsaLix.Core.Model.Playlists;
using ObsaLix.Core.Services;
using ObsaLix.Core.Stores.IO;
using ObsaLix.Core.ViewModels;
using ObsaLix.Core.ViewModels.ConfigurationEditor;
using ObsaLix.Core.ViewModels.Dialogs;
using ObsaLix.Core.ViewModels.Dialogs.Mediabrowser.MediaProviderViewModels;
using ObsaLix.Core.ViewModels.Dialogs.Playlists.MediaBrowser.MediaItemViewModels;
using ObsaLix.Core.ViewModels.Settings;
using Xunit;

namespace ObsaLix.Tests
{
    /// <summary>The media player on the stand-in's Media4K card (Slot3), logged in from Home.</summary>
    public class MediaPlayerJobsTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets a fresh device tree and an
        /// empty Received log; values set here before the login are what the program reads.
        /// </summary>
        private readonly StandInDevice _device = new StandInDevice();
        /// <summary>
        /// Dialogs.Answer decides how every shown dialog is answered and Dialogs.Shown keeps what
        /// was shown; Views gives the shown views and the current page.
        /// </summary>
        private readonly ProgramHarness _app = new ProgramHarness();

        public MediaPlayerJobsTests()
        {
            _device.Start();
            // Registered on each construction, so every test's copy, cut and paste go through a
            // fresh, empty clipboard.
            Mvx.RegisterSingleton<IClipboardService>(new Clipboard());
            // The device's playlist slots are read through the reply cache: drop what earlier runs cached.
            foreach (var cache in Directory.GetDirectories(Mvx.Resolve<IFileStore>().GetOrCreateDirectoryInMyDocuments(""), "Cache*"))
                Directory.Delete(cache, true);
        }

        /// <summary>
        /// Only the device is disposed here, once after each test.
        /// </summary>
        public void Dispose()
        {
            _device.Dispose();
        }

        /// <summary>Stands for the WPF clipboard service (its IDs, its message on a change).</summary>
        private class Clipboard : IClipboardService
        {
            /// <summary>
            /// Starts empty, so a paste before any copy or cut reads an empty string.
            /// </summary>
            private string _text = "";
            public string CopyID => "CG2 COPY";
            public string CutID => "CG2 MOVE";
            public string GetText() => _text;

            /// <summary>
            /// The text is stored before the message is published, so anything that reads GetText
            /// on the message sees the new value.
            /// </summary>
            public void SetText(string value)
            {
                _text = value;
                Mvx.Resolve<IMvxMessenger>().Publish(new ClipboardSetMessage(this));
            }
        }

        /// <summary>Home, Connect: log in to 127.0.0.1 as admin and Read, which lands on the wall editor.</summary>
        private Task<WallEditorPageViewModel> LoginAndReadAsync() => _app.StartConnectedAndReadAsync();

        /// <summary>Plays the user in the dialogs opened from the manager (message dialogs: the affirmative button).</summary>
        private Func<BaseDialogViewModel, Task> _answer = d => d.RunAsync("Affirmative");

        /// <summary>Runs the command that opens the manager; the user works in it (use), then closes it.</summary>
        private async Task<ManagePlaylistsDialogViewModel> ManageAsync(Func<Task> open, Func<ManagePlaylistsDialogViewModel, Task> use)
        {
            // Stays null if open never shows a ManagePlaylistsDialogViewModel, and the caller then
            // gets null.
            ManagePlaylistsDialogViewModel manager = null;
            // Each ManageAsync call replaces the harness answer. Other dialogs go through the
            // _answer field, which is read at each call, so a test that changes _answer mid-run
            // changes the replies from then on.
            _app.Dialogs.Answer = async d =>
            {
                if (!(d is ManagePlaylistsDialogViewModel))
                {
                    await _answer(d);
                    return;
                }
                manager = (ManagePlaylistsDialogViewModel)d;
                // use runs to its end before Close, so every step it awaits happens while the
                // manager is still open.
                await use(manager);
                await manager.RunAsync("Close");
            };
            // The manager is returned after open completes, so tests can assert on it, such as its
            // Channel, once it is closed.
            await open();
            return manager;
        }

        /// <summary>Settings, Module Configuration: the media card's slot.</summary>
        private async Task<SlotViewModel> Slot3Async()
        {
            // Assumes exactly one header view is shown; Single throws otherwise.
            await _app.Views.Shown.OfType<HeaderViewModel>().Single().RunAsync("GoSettings");
            // The cast relies on GoSettings having made the settings page current.
            var settings = (SettingsPageViewModel)_app.Views.CurrentPage;
            settings.SelectedSettingMenu = settings.SettingMenus.Single(m => m.SettingType == SettingTypes.CardConfiguration);
            // Slot numbers match the device names, so 3 is the media card reached as Slot3 in the
            // device tree.
            return settings.CardConfigurationViewModel.Current.SlotViewModels.Single(s => s.Number == 3);
        }

        /// <summary>Logged in, Slot3's Manage Player for channel 1 (Slot3.In1).</summary>
        private async Task<ManagePlaylistsDialogViewModel> ManageChannel1Async(Func<ManagePlaylistsDialogViewModel, Task> use)
        {
            await LoginAndReadAsync();
            var slot = await Slot3Async();
            // The argument "1" picks the channel; the first test shows that it opens the manager
            // on Slot3.In1.
            return await ManageAsync(() => slot.RunAsync("ManagePlayer", "1"), use);
        }

        /// <summary>Waits until the condition holds (the lists fill from the device in the background).</summary>
        private static async Task Until(Func<bool> condition)
        {
            // At most 200 tries 50 ms apart, about ten seconds. A condition that never holds fails
            // the assert below instead of hanging the test.
            for (var i = 0; i < 200 && !condition(); i++)
                await Task.Delay(50);
            Assert.True(condition());
        }

        /// <summary>The names a provider lists, sorted.</summary>
        private static string[] Names(object provider) =>
            ((System.Collections.IEnumerable)((dynamic)provider).Items).Cast<IMediaBrowserItemViewModel>().Select(i => i.Item.Name).OrderBy(n => n, StringComparer.Ordinal).ToArray();

        /// <summary>The entry of that name in a provider's list.</summary>
        private static BaseViewModel Item(object provider, string name) =>
            ((System.Collections.IEnumerable)((dynamic)provider).Items).Cast<IMediaBrowserItemViewModel>().Single(i => i.Item.Name == name) as BaseViewModel;

        /// <summary>Shows the provider and waits for its listing.</summary>
        private static async Task<T> ShowAsync<T>(ManagePlaylistsDialogViewModel manager, params string[] names) where T : IMediaProviderViewModel
        {
            // Selecting the provider in the browser is what makes it list its items.
            var provider = manager.MediaBrowser.ProvidersViewModels.OfType<T>().Single();
            manager.MediaBrowser.SelectedItem = provider;
            // Names are sorted ordinally, so callers must pass the expected names in that order,
            // such as "clips", "logo.png", or the wait never matches.
            await Until(() => Names(provider).SequenceEqual(names));
            return provider;
        }

        /// <summary>The media card's files in the stand-in's tree, as full paths.</summary>
        private string[] Files() => Enumerable.Range(1, 50).Select(n => _device.Get($"Slot3.Storage.Files.File{n}")).Where(f => f != null)
            .Select(f => f.Split(',')[1].Trim('"')).OrderBy(f => f, StringComparer.Ordinal).ToArray();

        [Fact]
        public async Task ManagerOpensForAWindowsInputAndFromTheCardConfiguration()
        {
            // Set before the login, so the wall that is read has one source fed by the media
            // card's second channel.
            _device.Set("Window1.Input", "Slot3.In2");
            var wallEditor = await LoginAndReadAsync();
            // Single throws unless the wall has exactly one source.
            var window = wallEditor.CurrentVideoWall.Sources.Single();

            var fromWindow = await ManageAsync(() => window.RunAsync("ManagePlaylists"), async manager =>
            {
                // The browser opens on the USB drive; the internal drive lists its folders first.
                Assert.IsType<USBMediaProviderViewModel>(manager.MediaBrowser.SelectedItem);
                // The USB drive is asked for first, so its listing is awaited before the internal
                // drive is selected.
                await ShowAsync<USBMediaProviderViewModel>(manager, "promo.mp4");
                await ShowAsync<InternalStorageMediaProviderViewModel>(manager, "clips", "logo.png");
            });
            Assert.Equal("Slot3.In2", fromWindow.Channel.FullName);
            Assert.True(fromWindow.IsModuleReady);
            // These two ListDirectory commands show that each drive was listed from its root.
            Assert.Contains("Slot3.Storage.USB.ListDirectory(\"/usb0\",14,0,1)", _device.Received);
            Assert.Contains("Slot3.Storage.Local.ListDirectory(\"/usr0\",1,0,1)", _device.Received);

            // The first manager is closed by now, so navigation to Settings runs from the wall
            // editor.
            var slot = await Slot3Async();
            var statuses = new List<string>();
            var fromCard = await ManageAsync(() => slot.RunAsync("ManagePlayer", "1"), async manager =>
            {
                // The module boots again, then is ready.
                manager.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(manager.ModuleStatus)) statuses.Add(manager.ModuleStatus); };
                await manager.RunAsync("RebootModule");
                // The exact sequence is required; a missing BOOTING... or an extra status keeps
                // the wait from matching.
                await Until(() => statuses.SequenceEqual(new[] { "BOOTING...", "READY..." }));
            });
            // Opened from the card with channel "1", the manager works on In1, unlike the In2 of
            // the window above.
            Assert.Equal("Slot3.In1", fromCard.Channel.FullName);
            Assert.Contains("Slot3.Update.Reboot()", _device.Received);
        }

        /// <summary>A play queue of two files on Slot3.In1, as the device holds it before the login.</summary>
        private void SeedQueue()
        {
            // Seeded before the login, so the manager finds a two-item queue when it opens; later
            // asserts show the items by file name, intro.mp4 and logo.png.
            _device.Set("Slot3.In1.QueueItems.Item1", "(8,\"intro\",\"/usr0/clips/intro.mp4\",10,0,0,0,0,0)");
            _device.Set("Slot3.In1.QueueItems.Item2", "(4,\"logo\",\"/usr0/logo.png\",5,0,0,0,0,0)");
        }

        [Fact]
        public async Task QueueTransportControlsDriveThePlayer()
        {
            SeedQueue();

            await ManageChannel1Async(async manager =>
            {
                var queue = manager.ActiveQueueViewModel;
                // Waits for both the end of loading and the two seeded items, so the transport
                // commands act on a full queue.
                await Until(() => !queue.IsLoading && queue.ActiveQueueItemsCount == 2);
                // Each press is followed by a wait for both the playing text and the current
                // index, so the next press starts from a settled state.
                async Task Press(string command, string text, int index)
                {
                    await queue.RunAsync(command);
                    await Until(() => queue.PlayingText == text && queue.ActiveQueueCurrentIndex == index);
                }
                await Press("ActiveQueuePlay", "playing", 0);
                // Next moves the current index from 0 to 1, and Previous brings it back.
                await Press("ActiveQueueNext", "playing", 1);
                await Press("ActiveQueuePrevious", "playing", 0);
                // Pause keeps the index at 0 and only changes the text to paused.
                await Press("ActiveQueuePause", "paused", 0);
                await Press("ActiveQueuePlay", "playing", 0);
                await Press("ActiveQueueStop", "stopped", 0);
            });

            // Only argument-free ActiveQueue calls that are not listings are kept. Substring(22)
            // drops the 22 characters of "Slot3.In1.ActiveQueue.", leaving "Play()" and the others
            // in the order sent.
            Assert.Equal(new[] { "Play()", "SkipForward()", "SkipBackward()", "Pause()", "Play()", "Stop()" },
                _device.Received.Where(c => c.StartsWith("Slot3.In1.ActiveQueue.") && c.EndsWith("()") && !c.Contains("List")).Select(c => c.Substring(22)));
            // After Stop the device reports Idle instead of the stopped text the view shows.
            Assert.Equal("Idle", _device.Get("Slot3.In1.ActiveQueue.Status"));
        }

        [Fact]
        public async Task QueueItemsAreInsertedMovedEditedRemovedSavedAndCleared()
        {
            SeedQueue();
            // Only the edit and save-as dialogs are answered; this delegate does nothing with any
            // other dialog.
            _answer = async d =>
            {
                if (d is EditQueueItemDialogViewModel edit)
                {
                    edit.ItemDuration = TimeSpan.FromSeconds(30);
                    await edit.RunAsync("Update");
                }
                else if (d is SaveQueueAsPlaylistDialogViewModel save)
                {
                    save.Name = "Saved";
                    await save.RunAsync("Accept");
                }
            };

            await ManageChannel1Async(async manager =>
            {
                var queue = manager.ActiveQueueViewModel;
                // Queue items carry 1-based indexes, so ordering by Index gives the order on
                // screen.
                string[] Queue() => queue.ActiveQueue.Items.OrderBy(i => i.Index).Select(i => i.Name).ToArray();
                await Until(() => !queue.IsLoading && queue.ActiveQueueItemsCount == 2);

                // Drag the USB drive's video to the end of the queue, then to its top.
                var video = (IPlaylistDroppableItem)Item(await ShowAsync<USBMediaProviderViewModel>(manager, "promo.mp4"), "promo.mp4");
                // InsertIndex 2 is one past the last of two items, so promo.mp4 goes to the end
                // and the device gets InsertItem at position 3.
                queue.PreviewDropCommand.Execute(new ActiveQueueDropContext { ActiveQueueItem = video, InsertIndex = 2, PlaylistItemDragBehviour = PlaylistItemDragBehviour.Insert });
                await Until(() => Queue().SequenceEqual(new[] { "intro.mp4", "logo.png", "promo.mp4" }));
                // The view's drop index is 0-based and the device position 1-based: moving item 3
                // to index 0 sends MoveItem(3,1).
                queue.PreviewDropCommand.Execute(new ActiveQueueDropContext { ActiveQueueItem = (IPlaylistDroppableItem)queue.ActiveQueue.Items.Single(i => i.Index == 3), InsertIndex = 0, PlaylistItemDragBehviour = PlaylistItemDragBehviour.Move });
                await Until(() => Queue().SequenceEqual(new[] { "promo.mp4", "intro.mp4", "logo.png" }));

                // After the move, index 3 is logo.png, so RemoveItem(3) removes it.
                queue.SelectedItems.Add(queue.ActiveQueue.Items.Single(i => i.Index == 3));
                await queue.RunAsync("ActiveQueueRemoveItem");
                Assert.Equal(new[] { "promo.mp4", "intro.mp4" }, Queue());

                queue.SelectedItems.Clear();
                // Index 1 is now promo.mp4; the edit dialog above sets 30 seconds, which goes out
                // as ReplaceItem(1,…,30,…).
                queue.SelectedItems.Add(queue.ActiveQueue.Items.Single(i => i.Index == 1));
                await queue.RunAsync("ActiveQueueEditSelectedItem");
                Assert.Equal(30, queue.ActiveQueue.Items.Single(i => i.Index == 1).Duration);

                await queue.RunAsync("ActiveQueueSaveAsPlaylist");
                var playlists = manager.MediaBrowser.ProvidersViewModels.OfType<PlaylistsMediaProviderViewModel>().Single();
                // The save is awaited until the playlist list shows Loop and Saved and the device
                // has received two saves of Playlist2.
                await Until(() => Names(playlists).SequenceEqual(new[] { "Loop", "Saved" }) && _device.Received.Count(c => c == "Playlists.Playlist2.Save()") == 2);

                // Clearing removes every queue item on the device too, so its first item slot
                // reads null afterwards.
                await queue.RunAsync("ActiveQueueClearQueue");
                Assert.Empty(Queue());
            });

            Assert.Contains("Slot3.In1.ActiveQueue.InsertItem(3,8,\"NULL\",\"file:///usb0/promo.mp4\",20,Auto,0,0)", _device.Received);
            Assert.Contains("Slot3.In1.ActiveQueue.MoveItem(3,1)", _device.Received);
            Assert.Contains("Slot3.In1.ActiveQueue.RemoveItem(3)", _device.Received);
            Assert.Contains("Slot3.In1.ActiveQueue.ReplaceItem(1,8,\"NULL\",\"file:///usb0/promo.mp4\",30,Auto,0,0)", _device.Received);
            // The saved queue lands in the free Playlist2 slot; a second item slot that is not
            // null shows both remaining items were stored.
            Assert.Equal("Saved", _device.Get("Playlists.Playlist2.Name"));
            Assert.NotNull(_device.Get("Playlists.Playlist2.Items.Item2"));
            Assert.Null(_device.Get("Slot3.In1.QueueItems.Item1"));
        }

        [Fact]
        public async Task StoredPlaylistsAreAddedEditedFilledSavedAndRemoved()
        {
            _answer = async d =>
            {
                if (d is AddEditPlaylistDialogViewModel playlist)
                {
                    // Editing tells the two uses apart: adding names the playlist Promo, editing
                    // renames it Renamed.
                    playlist.Name = playlist.Editing ? "Renamed" : "Promo";
                    await playlist.RunAsync("Accept");
                }
                else if (d is EditQueueItemDialogViewModel item)
                {
                    item.ItemDuration = TimeSpan.FromSeconds(15);
                    await item.RunAsync("Update");
                }
                else
                    await d.RunAsync("Affirmative");
            };
            // Filled inside the manager and checked after it has closed.
            string[] names = null;

            await ManageChannel1Async(async manager =>
            {
                var video = (IPlaylistDroppableItem)Item(await ShowAsync<USBMediaProviderViewModel>(manager, "promo.mp4"), "promo.mp4");
                var playlists = await ShowAsync<PlaylistsMediaProviderViewModel>(manager, "Loop");
                await playlists.RunAsync("AddPlaylist");
                // The new playlist is left selected after AddPlaylist, which is how the test gets
                // hold of it.
                var promo = (PlaylistMediaBrowserItemViewModel)playlists.SelectedItem;
                Assert.Equal(new[] { "Loop", "Promo" }, Names(playlists));
                await promo.RunAsync("PlaylistEdit");
                // The rename is complete once the device has received two saves of Playlist2.
                await Until(() => _device.Received.Count(c => c == "Playlists.Playlist2.Save()") == 2);

                // Cleared first, so the assert below shows that the command is what turned the
                // details on.
                manager.ShowPlaylistDetails = false;
                await promo.RunAsync("PlaylistShowDetails");
                Assert.True(manager.ShowPlaylistDetails);

                var items = promo.Item.Item.Items;
                // Inserting at 0 and then at 1 appends, giving two copies of the same USB video.
                for (var i = 0; i < 2; i++)
                    promo.PreviewDropCommand.Execute(new ActiveQueueDropContext { ActiveQueueItem = video, InsertIndex = i, PlaylistItemDragBehviour = PlaylistItemDragBehviour.Insert });
                await Until(() => items.Count == 2);
                promo.SelectedItem = items[0];
                await promo.RunAsync("PlaylistEditSelectedItem");
                // The dialog answer above set 15 seconds; the device gets ReplaceItem(1,…,15,…).
                Assert.Equal(15, items[0].Duration);
                promo.SelectedItem = items[1];
                // The second item is removed as device position 2.
                await promo.RunAsync("PlaylistRemoveItem");
                Assert.Single(items);
                await promo.RunAsync("PlaylistClearItems");
                Assert.Empty(items);
                // Saving clears the unsaved-changes flag even though the playlist is now empty.
                await promo.RunAsync("PlaylistSave");
                Assert.False(promo.HasUnsavedChanges);

                await promo.RunAsync("PlaylistRemove");
                // The list shrinks only once the device has removed the playlist, hence the wait.
                await Until(() => Names(playlists).Length == 1);
                names = Names(playlists);
            });

            Assert.Equal(new[] { "Loop" }, names);
            // Only two name writes reach Playlist2, so the adding and the renaming each write the
            // name once.
            Assert.Equal(new[] { "Playlists.Playlist2.Name = Promo", "Playlists.Playlist2.Name = Renamed" }, _device.Received.Where(c => c.StartsWith("Playlists.Playlist2.Name")));
            Assert.Contains("Playlists.Playlist2.ReplaceItem(1,8,\"promo.mp4\",\"file:///usb0/promo.mp4\",15,Auto,0,0)", _device.Received);
            Assert.Contains("Playlists.Playlist2.RemoveItem(2)", _device.Received);
            Assert.Contains("Playlists.Playlist2.ClearItems()", _device.Received);
            Assert.Contains("Playlists.Playlist2.Remove()", _device.Received);
            // After Remove the device no longer holds a name for Playlist2.
            Assert.Null(_device.Get("Playlists.Playlist2.Name"));
        }

        [Fact]
        public async Task LoadingAPlaylistWarnsOfAQueueInUseAndOfChannel2sResolutions()
        {
            SeedQueue();
            // A paused queue on In1 with two items is the queue in use that the first load warns
            // about.
            _device.Set("Slot3.In1.ActiveQueue.Status", "Paused");
            // Channel 2 offers only 1920x1080p60, while UHD below is stored at 3840x2160p30, which
            // brings the second warning.
            _device.Set("Slot3.In2.ActiveQueue.Resolutions.Resolution1", "1920x1080p60");
            _device.Set("Playlists.Playlist2.Name", "UHD");
            _device.Set("Playlists.Playlist2.Slot", "Slot3");
            _device.Set("Playlists.Playlist2.Resolution", "3840x2160p30");
            // Its first item slot is empty, its second holds a clip.
            _device.Set("Playlists.Playlist2.Items.Item1", "NULL");
            _device.Set("Playlists.Playlist2.Items.Item2", "(8,\"intro\",\"/usr0/clips/intro.mp4\",0,0,0,0,0,0)");
            var warnings = new System.Collections.Generic.List<string>();
            var reply = "Negative";
            // Titles are recorded for every dialog; the reply is read at each call, so changing
            // reply switches the answer from then on.
            _answer = d =>
            {
                warnings.Add(d.Title);
                return d.RunAsync(reply);
            };

            await ManageChannel1Async(async manager =>
            {
                var queue = manager.ActiveQueueViewModel;
                await Until(() => !queue.IsLoading && queue.ActiveQueueItemsCount == 2);
                var loop = Item(await ShowAsync<PlaylistsMediaProviderViewModel>(manager, "Loop", "UHD"), "Loop");
                // Answered Negative, so no LoadPlaylist command is sent, as the final assert on
                // LoadPlaylist shows.
                await loop.RunAsync("PlaylistLoad");
                reply = "Affirmative";
                await loop.RunAsync("PlaylistLoadAndPlay");
                // Loop holds intro.mp4 alone, and Load and Play also starts the player.
                await Until(() => queue.ActiveQueue.Items.Select(i => i.Name).SequenceEqual(new[] { "intro.mp4" }) && queue.PlayingText == "playing");
            });
            var slot = await Slot3Async();
            await ManageAsync(() => slot.RunAsync("ManagePlayer", "2"), async manager =>
            {
                // Opened on channel "2", so the warning names Channel 2 and the load goes to
                // Slot3.In2.
                await Item(await ShowAsync<PlaylistsMediaProviderViewModel>(manager, "Loop", "UHD"), "UHD").RunAsync("PlaylistLoad");
            });

            Assert.Equal(new[] { "Load Playlist on Slot3.In1", "Load and Play Playlist on Slot3.In1", "Load Playlist on Channel 2" }, warnings);
            Assert.Equal(new[] { "Slot3.In1.ActiveQueue.LoadPlaylist(Playlists.Playlist1)", "Slot3.In2.ActiveQueue.LoadPlaylist(Playlists.Playlist2)" },
                _device.Received.Where(c => c.Contains("LoadPlaylist")));
            Assert.Equal("Playing", _device.Get("Slot3.In1.ActiveQueue.Status"));
            // Of UHD's two item slots only the clip becomes an item; the NULL slot is skipped.
            Assert.Single(Mvx.Resolve<IConfigurationService>().Configuration.Resources.Playlists.Single(p => p.Name == "UHD").Items);
        }

        [Fact]
        public async Task AddedPlaylistLeavesAnUnnamedPlaylistThatHoldsASlot()
        {
            // Playlist2 has a slot but no name, so the added playlist cannot go there.
            _device.Set("Playlists.Playlist2.Slot", "Slot3");
            _answer = async d =>
            {
                if (d is AddEditPlaylistDialogViewModel playlist)
                {
                    playlist.Name = "Promo";
                    await playlist.RunAsync("Accept");
                }
                else
                    await d.RunAsync("Affirmative");
            };

            await ManageChannel1Async(async manager =>
            {
                await (await ShowAsync<PlaylistsMediaProviderViewModel>(manager, "Loop")).RunAsync("AddPlaylist");
                // The added playlist lands in Playlist3, the next free slot.
                await Until(() => _device.Get("Playlists.Playlist3.Name") == "Promo");
            });

            // The unnamed playlist keeps its slot after the add.
            Assert.Equal("Slot3", _device.Get("Playlists.Playlist2.Slot"));
        }

        [Fact]
        public async Task InternalDriveFoldersAreMadeAndItemsCutPastedRenamedAndDeleted()
        {
            var folderName = "clips";
            var errors = new System.Collections.Generic.List<string>();
            // folderName is read when a name dialog opens, so each NewFolder or RenameItem gets
            // the value set just before it.
            _answer = async d =>
            {
                if (d is FileSystenItemDialogViewModel name)
                {
                    name.Text = folderName;
                    await name.RunAsync("Accept");
                }
                else if (d is DeleteAllItemsDialogViewModel all)
                {
                    all.HasConfirmed = true;
                    await all.RunAsync("Accept");
                }
                else
                {
                    // Every other dialog is taken as a message dialog; messages are kept except
                    // those of the dialog titled Delete.
                    if (d.Title != "Delete") errors.Add(((MessageDialogViewModel)d).Message);
                    await d.RunAsync("Affirmative");
                }
            };

            await ManageChannel1Async(async manager =>
            {
                var drive = await ShowAsync<InternalStorageMediaProviderViewModel>(manager, "clips", "logo.png");
                // clips already exists, so the device still receives the create request, as the
                // final assert shows, and the program reports the clash in a message dialog.
                await drive.RunAsync("NewFolder");
                Assert.Contains("The destination already contains a folder named '/usr0/clips'.\n\nRename the folder and try again.", errors);
                folderName = "stills";
                await drive.RunAsync("NewFolder");
                await Until(() => Names(drive).SequenceEqual(new[] { "clips", "logo.png", "stills" }));

                // A cut followed by a paste becomes a Move on the device, not a copy.
                await Item(drive, "logo.png").RunAsync("CutItemToClipboard");
                await Item(drive, "stills").RunAsync("Navigate");
                await Until(() => drive.Path == "/usr0/stills");
                await drive.RunAsync("PasteFromClipboard");
                await Until(() => Names(drive).SequenceEqual(new[] { "logo.png" }));
                folderName = "raw";
                // Made inside stills, the current folder, so the path is /usr0/stills/raw.
                await drive.RunAsync("NewFolder");
                await Until(() => Names(drive).SequenceEqual(new[] { "logo.png", "raw" }));
                await drive.RunAsync("NavigateUp");
                await Until(() => Names(drive).SequenceEqual(new[] { "clips", "stills" }));

                folderName = "videos";
                // A rename goes to the device as a Move from /usr0/clips to /usr0/videos.
                await Item(drive, "clips").RunAsync("RenameItem");
                await Until(() => Names(drive).SequenceEqual(new[] { "stills", "videos" }));
                // One Delete of stills removes the folder with logo.png and raw inside it; no
                // separate deletes are sent.
                await Item(drive, "stills").RunAsync("DeleteItem");
                await Until(() => Names(drive).SequenceEqual(new[] { "videos" }));
                // Files lists folders as well as files, and includes the USB drive.
                Assert.Equal(new[] { "/usb0/promo.mp4", "/usr0/videos", "/usr0/videos/intro.mp4" }, Files());

                // Delete all sends one Delete for each top-level entry, here only videos.
                await drive.RunAsync("DeleteAllItems");
                await Until(() => Names(drive).Length == 0);
            });

            Assert.Equal(new[] { "/usb0/promo.mp4" }, Files());
            Assert.Equal(new[]
            {
                "Slot3.Storage.Local.CreateDirectory(\"/usr0/clips\")", "Slot3.Storage.Local.CreateDirectory(\"/usr0/stills\")",
                "Slot3.Storage.Local.Move(\"/usr0/logo.png\",\"/usr0/stills/logo.png\")", "Slot3.Storage.Local.CreateDirectory(\"/usr0/stills/raw\")",
                "Slot3.Storage.Local.Move(\"/usr0/clips\",\"/usr0/videos\")",
                "Slot3.Storage.Local.Delete(\"/usr0/stills\")", "Slot3.Storage.Local.Delete(\"/usr0/videos\")",
            }, _device.Received.Where(c => c.StartsWith("Slot3.Storage.Local.") && !c.Contains("ListDirectory")));
        }

        [Fact]
        public async Task UsbFilesAreCopiedToTheInternalDriveOrReplaceIt()
        {
            _answer = async d =>
            {
                if (d is ReplaceAllItemsDialogViewModel replace)
                {
                    replace.HasConfirmed = true;
                    await replace.RunAsync("Accept");
                }
                else
                    await d.RunAsync("Affirmative");
            };

            await ManageChannel1Async(async manager =>
            {
                var usb = await ShowAsync<USBMediaProviderViewModel>(manager, "promo.mp4");
                usb.SelectedItem = (IMediaBrowserItemViewModel)Item(usb, "promo.mp4");
                // The refresh and the move up at the root must leave the clipboard and the listing
                // unchanged.
                await usb.RunAsync("CopyToClipboard");
                await usb.RunAsync("RefreshItems");
                await usb.RunAsync("NavigateUp");
                await Until(() => Names(usb).SequenceEqual(new[] { "promo.mp4" }));

                var drive = await ShowAsync<InternalStorageMediaProviderViewModel>(manager, "clips", "logo.png");
                // Pasting a USB file sends a Copy to the USB storage with a target in the internal
                // folder shown, here the root.
                await drive.RunAsync("PasteFromClipboard");
                await Until(() => Names(drive).SequenceEqual(new[] { "clips", "logo.png", "promo.mp4" }));
                await Item(drive, "clips").RunAsync("Navigate");
                await Until(() => Names(drive).SequenceEqual(new[] { "intro.mp4" }));

                // Copy to internal goes to the folder the internal drive shows.
                usb = await ShowAsync<USBMediaProviderViewModel>(manager, "promo.mp4");
                // The internal drive now shows clips, so the copy goes to /usr0/clips/promo.mp4.
                await Item(usb, "promo.mp4").RunAsync("CopyToInternal");
                await Until(() => Files().Contains("/usr0/clips/promo.mp4"));

                // Replacing deletes each top-level internal entry, clips, logo.png and promo.mp4,
                // and then copies the USB files to the internal root.
                await usb.RunAsync("ReplaceAllItemsOnInternal");
                await Until(() => Files().SequenceEqual(new[] { "/usb0/promo.mp4", "/usr0/promo.mp4" }));
                // The drive lists its root once the replacement has said it is done.
                await Until(() => _app.Dialogs.Shown.Any(d => d.Title == "Replace all items on the internal drive" && d is MessageDialogViewModel));
                // After the replacement the internal root holds only promo.mp4.
                await ShowAsync<InternalStorageMediaProviderViewModel>(manager, "promo.mp4");
            });

            Assert.Equal(new[]
            {
                "Slot3.Storage.USB.Copy(\"/usb0/promo.mp4\",\"/usr0/promo.mp4\")", "Slot3.Storage.USB.Copy(\"/usb0/promo.mp4\",\"/usr0/clips/promo.mp4\")",
                "Slot3.Storage.Local.Delete(\"/usr0/clips\")", "Slot3.Storage.Local.Delete(\"/usr0/logo.png\")", "Slot3.Storage.Local.Delete(\"/usr0/promo.mp4\")",
                "Slot3.Storage.USB.Copy(\"/usb0/promo.mp4\",\"/usr0/promo.mp4\")",
            }, _device.Received.Where(c => c.StartsWith("Slot3.Storage.") && c.EndsWith(")") && !c.Contains("ListDirectory")));
        }
    }
}
