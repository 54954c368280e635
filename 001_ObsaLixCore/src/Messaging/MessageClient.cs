using System.Threading.Tasks;
using ObsaLix.Core.Messaging.Messages;

namespace ObsaLix.Core.Messaging
{
    /// <summary>
    /// Sends a message through the device's message processor and completes with its reply.
    /// </summary>
    public class MessageClient
    {
        private readonly IMessageProcessor _messageProcessor;

        public MessageClient(IMessageProcessor messageProcessor)
        {
            _messageProcessor = messageProcessor;
        }

        public Task<IMessage> SendMessageAsync(IMessage message)
        {
            return _messageProcessor.SendWaitResponseAsync(message);
        }
    }
}
