/*
 * Sends messages over a settable connection and accepts incoming lines through ProcessLine;
 * message handlers are registered separately and a cached message handler can be attached.
 */
using System.Threading.Tasks;
using ObsaLix.Core.Messaging.Handlers;
using ObsaLix.Core.Messaging.Messages;
using ObsaLix.Core.Networking;
using System.Threading;

namespace ObsaLix.Core.Messaging
{
    public interface IMessageProcessor
    {
        string Name { get; }
        int NumberOfSendRetries { get; }

        ObsaLix.Core.Networking.IConnection Connection { get; set; }
        ObsaLix.Core.Messaging.Messages.CachedMessageHandler CachedMessageHandler { get; set; }
        Task StopAsync();

        Task StartAsync();
        void ProcessLine(string line);

        void RegisterMessageHandler(IMessageHandler messageHandler);

        /// <summary>
        /// Both overloads default to waiting for a response, not loading from cache, and retrying;
        /// the second also takes a cancellation token.
        /// </summary>
        Task<IMessage> SendWaitResponseAsync(IMessage message, bool waitForResponse = true, bool canLoadFromCache = false, bool retry = true);

        Task<IMessage> SendWaitResponseAsync(IMessage message, CancellationToken ct, bool waitForResponse = true, bool canLoadFromCache = false, bool retry = true);
    }
}
