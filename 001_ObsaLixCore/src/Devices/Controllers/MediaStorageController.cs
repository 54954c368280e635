/*
 * Sends storage commands for a card (copy, move, rename, delete, create directory and list) to a
 * device as text command strings, after rejecting path arguments that are too long or cannot be
 * quoted. Each changing operation first registers a waiter for a MediaStorageOperationDoneMessage
 * for the same card. It then sends the command and checks the immediate response, and only then
 * awaits the completion message for up to LongOperationTimeout. A nonzero result code in that
 * message becomes a StorageOperationFailedException with a readable text. Listing skips the
 * completion wait and returns the response lines directly.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using ObsaLix.Core.Devices.Events;
using ObsaLix.Core.Messaging.Errors;
using MvvmCross.Plugins.Messenger;
using ObsaLix.Core.Extensions;
using System.Linq;
using System.Threading;
using System.Text;
using ObsaLix.Core.Messaging.Messages;
using ObsaLix.Core.Model;

namespace ObsaLix.Core.Devices.Controllers
{
    /// <summary>
    /// Relies on Messenger and MessageProcessor, which are not declared here and so come from
    /// ControllerBase; every operation formats its command as "&lt;card full
    /// name&gt;.Storage.&lt;providerPath&gt;.&lt;Operation&gt;(...)".
    /// </summary>
    public class MediaStorageController : ControllerBase, IMediaStorageController
    {
        /// <summary>
        /// Maximum allowable file path length in bytes.
        /// </summary>
        public int MaximumPathBytes { get; } = 480;
        /// <summary>
        /// One hour expressed in milliseconds, 3,600,000, which fits easily in an int; every
        /// changing operation uses it as the limit for waiting on the completion message.
        /// </summary>
        public int LongOperationTimeout { get; } = (int)TimeSpan.FromHours(1).TotalMilliseconds;
        /// <summary>
        /// Five minutes in milliseconds, 300,000.
        /// </summary>
        public int ShortOperationTimeout { get; } = (int)TimeSpan.FromMinutes(5).TotalMilliseconds;

        /// <summary>
        /// Measures the UTF-8 byte count rather than the character count, so non-ASCII text fills
        /// the limit faster: 300 characters of "é" encode to 600 bytes and fail against 480, while
        /// 300 ASCII characters pass. A null path makes GetByteCount throw ArgumentNullException
        /// rather than this exception.
        /// </summary>
        private void ThrowIfStringIsTooLarge(string parameter, string path, int maximumPathBytes)
        {
            if(Encoding.UTF8.GetByteCount(path) > maximumPathBytes)
            {
                throw new StorageOperationFailedException($"'{parameter}' is too long.");
            }
        }

        /// <summary>
        /// A double quote would close the quoted argument inside the command text early, and a
        /// carriage return or line feed would split the command across lines.
        /// </summary>
        private static readonly char[] UnquotableCharacters = { '"', '\r', '\n' };

        private void ThrowIfStringCannotBeQuoted(string parameter, string value)
        {
            // A null value passes this check; only the length check rejects null.
            if (value != null && value.IndexOfAny(UnquotableCharacters) >= 0)
            {
                throw new StorageOperationFailedException($"'{parameter}' contains characters that cannot be sent to the device.");
            }
        }
        public async Task CopyItem(Card card, 
            string providerPath, string source, string destination)
        {
            // The length checks run before the quote checks, so an over-long path with a quote
            // character is reported as too long.
            ThrowIfStringIsTooLarge(nameof(source), source, MaximumPathBytes);
            ThrowIfStringIsTooLarge(nameof(destination), destination, MaximumPathBytes);
            ThrowIfStringCannotBeQuoted(nameof(source), source);
            ThrowIfStringCannotBeQuoted(nameof(destination), destination);
            // The waiter exists before the command is sent, so a completion message published
            // while the send is still being awaited is not missed. Its filter matches on card
            // only, so any storage completion message for the same card ends the wait.
            using (var copyDone = new WaitForEvent<MediaStorageOperationDoneMessage>(Messenger, 
                e => e.Card == card))
            {
                // Send Copy command
                var copyCommand = new CommandMessage
                {
                    CommandText = $"{card.FullName}.Storage.{providerPath}.Copy(\"{source}\",\"{destination}\")"
                };
                // This response only says whether the device accepted the command; the copy itself
                // finishes later and is reported by the completion message.
                var commandResult = await MessageProcessor.SendWaitResponseAsync(copyCommand);
                // A faulted response is reported with the command text that was sent; otherwise
                // only the description of the first error is surfaced, and any further errors are
                // dropped.
                if (commandResult.ResponseCode == ResponseCode.Faulted)
                {
                    throw new StorageOperationFailedException("API failed to process the command: " + commandResult.CommandTextToSend);
                }

                if (commandResult.HasErrors)
                {
                    throw new StorageOperationFailedException(commandResult.Errors.First().Description);
                }

                // Wait for copy complete message
                var result = await copyDone.WaitAsync()
                    .TimeoutAsync(LongOperationTimeout, CancellationToken.None,
                        $"Timed out copying item\n\n{source}\nto\n{destination}.");
                // A result code of zero means success. Codes 10, 11 and 13 get specific texts, and
                // any other nonzero code is reported by its number; for example 12 yields "Unknown
                // error code: 12".
                if (result.ResultCode != 0)
                {
                    string message;
                    switch (result.ResultCode)
                    {
                        case 10:
                            message = $"The source item named\n'{source}'\ndoes not exist.";
                            break;

                        case 11:
                            message = $"The destination already contains an item named '{destination}'." +
                                          "\n\nRename the item and try again.";
                            break;

                        case 13:
                            message = "Not enough space to copy items onto the internal drive." +
                                          "\n\nClear some space by deleting items and try again.";
                            break;

                        default:
                            message = $"Unknown error code: {result.ResultCode}";
                            break;
                    }
                    // Thrown inside the using block, so the waiter is still disposed on failure.
                    throw new StorageOperationFailedException(message);
                }
            }
        }

        /// <summary>
        /// This method will "move" the source path to the destination path.
        /// </summary>
        public async Task MoveItem(Card card,
            string providerPath, string source, string destination)
        {
            // Validation, waiting and error mapping match CopyItem step for step; only the command
            // name and the timeout text differ.
            ThrowIfStringIsTooLarge(nameof(source), source, MaximumPathBytes);
            ThrowIfStringIsTooLarge(nameof(destination), destination, MaximumPathBytes);
            ThrowIfStringCannotBeQuoted(nameof(source), source);
            ThrowIfStringCannotBeQuoted(nameof(destination), destination);
            using (var copyDone = new WaitForEvent<MediaStorageOperationDoneMessage>(Messenger,
                e => e.Card == card))
            {
                // Send Move item command
                var copyCommand = new CommandMessage
                {
                    CommandText = $"{card.FullName}.Storage.{providerPath}.Move(\"{source}\",\"{destination}\")"
                };
                // The device's Move command carries out the operation; a faulted response or
                // command errors abort before any completion wait.
                var commandResult = await MessageProcessor.SendWaitResponseAsync(copyCommand);
                if (commandResult.ResponseCode == ResponseCode.Faulted)
                {
                    throw new StorageOperationFailedException("API failed to process the command: " + commandResult.CommandTextToSend);
                }

                if (commandResult.HasErrors)
                {
                    throw new StorageOperationFailedException(commandResult.Errors.First().Description);
                }

                // Wait for move complete message
                var result = await copyDone.WaitAsync()
                    .TimeoutAsync(LongOperationTimeout, CancellationToken.None,
                        $"Timed out moving item\n\n{source}\nto\n{destination}.");
                // The same codes as CopyItem are mapped to the same texts, including the text for
                // code 13 about copying.
                if (result.ResultCode != 0)
                {
                    string message;
                    switch (result.ResultCode)
                    {
                        case 10:
                            message = $"The source item named\n'{source}'\ndoes not exist.";
                            break;

                        case 11:
                            message = $"The destination already contains an item named '{destination}'." +
                                          "\n\nRename the item and try again.";
                            break;

                        case 13:
                            message = "Not enough space to copy items onto the internal drive." +
                                          "\n\nClear some space by deleting items and try again.";
                            break;

                        default:
                            message = $"Unknown error code: {result.ResultCode}";
                            break;
                    }
                    throw new StorageOperationFailedException(message);
                }
            }
        }

        public async Task RenameItem(Card card, 
            string providerPath, string path, string sourceName, string destinationName)
        {
            string source, destination;

            // Joins the folder and the names with "/": path "/media", sourceName "a.mp4" and
            // destinationName "b.mp4" give "/media/a.mp4" and "/media/b.mp4". A null path is
            // formatted as empty, giving "/a.mp4".
            source = $"{path}/{sourceName}";
            destination = $"{path}/{destinationName}";
            // Only the destination's length is checked, and the labels in the messages name
            // "sourcePath" and "destinationPath" instead of the parameters.
            ThrowIfStringIsTooLarge("destinationPath", destination, MaximumPathBytes);
            ThrowIfStringCannotBeQuoted("sourcePath", source);
            ThrowIfStringCannotBeQuoted("destinationPath", destination);
            // Rename is sent as a Move within the same folder, so it waits for the same completion
            // message as MoveItem.
            using (var moveDone = new WaitForEvent<MediaStorageOperationDoneMessage>(Messenger,
                e => e.Card == card))
            {
                // Send Move item command
                var copyCommand = new CommandMessage
                {
                    CommandText = $"{card.FullName}.Storage.{providerPath}.Move(\"{source}\",\"{destination}\")"
                };
                var commandResult = await MessageProcessor.SendWaitResponseAsync(copyCommand);
                if (commandResult.ResponseCode == ResponseCode.Faulted)
                {
                    throw new StorageOperationFailedException("API failed to process the command: " + commandResult.CommandTextToSend);
                }

                if (commandResult.HasErrors)
                {
                    throw new StorageOperationFailedException(commandResult.Errors.First().Description);
                }

                // Wait for move complete message
                var result = await moveDone.WaitAsync()
                    .TimeoutAsync(LongOperationTimeout, CancellationToken.None,
                        $"Timed out renaming item\n\n{source}\nto\n{destinationName}.");
                if (result.ResultCode != 0)
                {
                    string message;
                    switch (result.ResultCode)
                    {
                        case 10:
                            // Error texts here name the short item names rather than the joined
                            // paths, since both lie in the same folder.
                            message = $"The source item named\n'{sourceName}'\ndoes not exist.";
                            break;

                        case 11:
                            message = $"The destination already contains an item named '{destinationName}'." +
                                          "\n\nRename the item and try again.";
                            break;

                        case 13:
                            message = "Not enough space to copy items onto the internal drive." +
                                          "\n\nClear some space by deleting items and try again.";
                            break;

                        default:
                            message = $"Unknown error code: {result.ResultCode}";
                            break;
                    }
                    throw new StorageOperationFailedException(message);
                }
            }
        }

        public async Task DeleteItem(Card card,
            string providerPath, string itemPath)
        {
            // Only the quote check runs here; there is no byte-length limit on the deleted path.
            ThrowIfStringCannotBeQuoted(nameof(itemPath), itemPath);
            // Create done waiter
            using (var deleteDone = new WaitForEvent<MediaStorageOperationDoneMessage>(Messenger,
                e => e.Card == card))
            {
                // Send delete command
                var copyCommand = new CommandMessage
                {
                    CommandText = $"{card.FullName}.Storage.{providerPath}.Delete(\"{itemPath}\")"
                };
                // Faulted responses and command errors are raised before the wait, as in the other
                // operations.
                var commandResult = await MessageProcessor.SendWaitResponseAsync(copyCommand);
                if (commandResult.ResponseCode == ResponseCode.Faulted)
                {
                    throw new StorageOperationFailedException("API failed to process the command: " + commandResult.CommandTextToSend);
                }

                if (commandResult.HasErrors)
                {
                    throw new StorageOperationFailedException(commandResult.Errors.First().Description);
                }

                // Wait for done
                var result = await deleteDone.WaitAsync()
                    .TimeoutAsync(LongOperationTimeout, CancellationToken.None,
                        $"Timed out deleting item\n\n{itemPath}");
                // Only code 10, a missing item, has its own text; any other nonzero code is
                // reported by number.
                if (result.ResultCode != 0)
                {
                    string message;
                    switch (result.ResultCode)
                    {
                        case 10:
                            message = $"The item named '{itemPath}' does not exist.";
                            break;

                        default:
                            message = $"Unknown error code: {result.ResultCode}";
                            break;
                    }
                    throw new StorageOperationFailedException(message);
                }
            }
        }

        public async Task CreateDirectory(Card card,
            string providerPath, string folderPath)
        {
            // Verify we can send the path
            ThrowIfStringIsTooLarge(nameof(folderPath), folderPath, MaximumPathBytes);
            // Both the length and the quote checks apply to the new folder path.
            ThrowIfStringCannotBeQuoted(nameof(folderPath), folderPath);

            // Create done waiter
            using (var createDirectoryDone = new WaitForEvent<MediaStorageOperationDoneMessage>(Messenger,
                e => e.Card == card))
            { 
                // Send directory create command
                var copyCommand = new CommandMessage
                {
                    CommandText = $"{card.FullName}.Storage.{providerPath}.CreateDirectory(\"{folderPath}\")"
                };
                // The CreateDirectory command receives the whole folder path as its single quoted
                // argument.
                var commandResult = await MessageProcessor.SendWaitResponseAsync(copyCommand);
                if (commandResult.ResponseCode == ResponseCode.Faulted)
                {
                    throw new StorageOperationFailedException("API failed to process the command: " + commandResult.CommandTextToSend);
                }

                if (commandResult.HasErrors)
                {
                    throw new StorageOperationFailedException(commandResult.Errors.First().Description);
                }

                // Wait for create directory complete message
                var result = await createDirectoryDone.WaitAsync()
                    .TimeoutAsync(LongOperationTimeout, CancellationToken.None,
                        $"Timed out deleting item\n\n{folderPath}");
                // Only code 11, an existing folder with that name, has its own text here.
                if (result.ResultCode != 0)
                {
                    string message;
                    switch (result.ResultCode)
                    {
                        case 11:
                            message = $"The destination already contains a folder named '{folderPath}'." +
                                          "\n\nRename the folder and try again.";
                            break;

                        default:
                            message = $"Unknown error code: {result.ResultCode}";
                            break;
                    }
                    throw new StorageOperationFailedException(message);
                }
            }
        }

        /// <summary>
        /// Unlike the changing operations, this one waits for no completion message and accepts a
        /// cancellation token, which is passed only to the send. The mask, offset and count are
        /// placed unquoted as decimal numbers; for example mask 1, offset 20 and count 10 end the
        /// command with ",1,20,10)".
        /// </summary>
        public async Task<IList<string>> ListDirectoriesAsync(Card card,
            string providerPath, string path,
             int mask, int offset, int count, CancellationToken ct)
        {
            ThrowIfStringCannotBeQuoted(nameof(path), path);
            var listDirectoryCommand = new CommandMessage
            {
                CommandText = $"{card.FullName}.Storage.{providerPath}.ListDirectory(\"{path}\",{mask},{offset},{count})"
            };

            // The directory entries come back in this same command response rather than in a later
            // message.
            var commandResult = await MessageProcessor.SendWaitResponseAsync(listDirectoryCommand, ct);
            if (commandResult.ResponseCode == ResponseCode.Faulted)
            {
                throw new StorageOperationFailedException("API failed to process the command: " + commandResult.CommandTextToSend);
            }

            // Copies the response entries into a new list, so the caller gets a list it can change
            // without touching the response.
            return commandResult.Response.ToList();
        }
    }
}
