/*
 * Gives the logged-in state its media storage operations, each a direct call to the
 * IMediaStorageController fetched from the device's controllers. None of them changes state, so
 * browsing files leaves the connection logged in. Arguments pass through unchanged, and the result
 * or exception is the controller's own.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ObsaLix.Core.Model;
using ObsaLix.Core.Devices.Controllers;

namespace ObsaLix.Core.Contexts.DeviceStates
{
    public partial class DeviceLoggedInState
    {
        // The media storage operations go straight to the storage controller; a
        // StorageOperationFailedException or TimeoutException reaches the media browser, which shows it.
        public override Task<IList<string>> ListDirectoriesAsync(Media4KInputCard card, string providerPath, string path, int filter, int offset, int pageSize, CancellationToken ct) =>
            DeviceContext.Device.Controllers.Get<IMediaStorageController>().ListDirectoriesAsync(card, providerPath, path, filter, offset, pageSize, ct);

        /// <summary>
        /// The controller is looked up again on each call rather than kept in a field.
        /// </summary>
        public override Task AvipCopyItem(Media4KInputCard card, string providerPath, string source, string destination) =>
            DeviceContext.Device.Controllers.Get<IMediaStorageController>().CopyItem(card, providerPath, source, destination);

        public override Task AvipMoveItem(Media4KInputCard card, string providerPath, string source, string destination) =>
            DeviceContext.Device.Controllers.Get<IMediaStorageController>().MoveItem(card, providerPath, source, destination);

        /// <summary>
        /// Gets the folder, old name and new name that DeviceContext.AvipRenameItem cut from the
        /// full paths, so path here is a folder, not an item.
        /// </summary>
        public override Task AvipRenameItem(Media4KInputCard card, string providerPath, string path, string sourceName, string destinationName) =>
            DeviceContext.Device.Controllers.Get<IMediaStorageController>().RenameItem(card, providerPath, path, sourceName, destinationName);

        public override Task AvipDeleteItem(Media4KInputCard card, string providerPath, string itemPath) =>
            DeviceContext.Device.Controllers.Get<IMediaStorageController>().DeleteItem(card, providerPath, itemPath);

        /// <summary>
        /// Reached from DeviceContext.AvipCreateFolder.
        /// </summary>
        public override Task AvipCreateDirectory(Media4KInputCard card, string providerPath, string folderPath) =>
            DeviceContext.Device.Controllers.Get<IMediaStorageController>().CreateDirectory(card, providerPath, folderPath);
    }
}
