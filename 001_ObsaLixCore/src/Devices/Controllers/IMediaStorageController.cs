/*
 * File operations on a card's storage: copy, move, rename, delete, create folder and list folders,
 * each addressed by the card plus a provider path. Only the listing returns data, and only it
 * takes a cancellation token.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ObsaLix.Core.Model;

namespace ObsaLix.Core.Devices.Controllers
{
    public interface IMediaStorageController : IController
    {
        /// <summary>
        /// Two separate timeout values exposed as plain ints; the contract fixes no unit for them.
        /// </summary>
        int LongOperationTimeout { get; }
        int ShortOperationTimeout { get; }


        Task CopyItem(Card card, string providerPath, string source, string destination);
        Task MoveItem(Card card, string providerPath, string source, string destination);
        Task RenameItem(Card card, string providerPath, string path, string sourceName, string destinationName);
        Task DeleteItem(Card card, string providerPath, string itemPath);
        Task CreateDirectory(Card card, string providerPath, string folderPath);
        Task<IList<string>> ListDirectoriesAsync(Card card, string providerPath, string path, int mask, int offset, int count, CancellationToken ct);
    }
}
