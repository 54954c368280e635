/*
 * Runs a line-based request and reply exchange over one connection. StartAsync reads lines in a
 * loop, and ProcessLine offers each line first to the registered handlers and then to the single
 * request that is waiting for a reply. SendWaitResponseAsync lets one request through at a time:
 * it can replay a cached reply, or it writes the command and waits while each incoming line pokes
 * the wait timer. StartAsync must run before any send, because sending uses the token source and
 * the cache handler that StartAsync creates.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ObsaLix.Core.Helpers;
using ObsaLix.Core.Messaging.Messages;
using ObsaLix.Core.Messaging.Handlers;
using ObsaLix.Core.Networking;
using ObsaLix.Core.Providers;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.Messaging
{
    public class MessageProcessor : IMessageProcessor
    {
        private const string LogTag = "mp";
        private IMvxMessenger _messenger;
		/// <summary>
		/// This gate has one slot, so at most one send owns _requestMessage at a time, and
		/// ProcessLine can route replies only to that request.
		/// </summary>
		private AsyncSemaphore _sending = new AsyncSemaphore(1);
        private IConnection _connection;
        private CancellationTokenSource _processorCTS;
        private MessageHandlerCollection _messageHandlers = new MessageHandlerCollection();
        private IMessage _requestMessage;
        /// <summary>
        /// A new one is created for each wait attempt, and ProcessLine pokes it on every incoming
        /// line; it is null whenever no send is waiting, so the poke is skipped.
        /// </summary>
        private AsyncKeepAlive _sendingTimeoutKeepAlive;

        public MessageProcessor()
        {
            _messenger = Mvx.Resolve<IMvxMessenger>();
        }

        public string Name => _connection.Name;

        public int NumberOfSendRetries => 3;

        public IConnection Connection
        {
            get { return _connection; }
            set { _connection = value; }
        }

        public CachedMessageHandler CachedMessageHandler { get; set; }

        public Task StopAsync()
        {
            // The same token goes to ReadLineAsync and is checked while sending; the null check
            // lets StopAsync run before any start.
            _processorCTS?.Cancel(); // we cancel the CTS
            CachedMessageHandler = null;	
            return Task.FromResult(true);
        }

        public async Task StartAsync()
        {
            _processorCTS = new CancellationTokenSource();
            // The cache handler is given this processor as its MessageProcessor, so TryLoad can
            // replay saved lines through ProcessLine.
            CachedMessageHandler = ObjectCreator.Create<CachedMessageHandler>(new { MessageProcessor = this });
            try
            {
                // The loop ends only when a read throws, including on cancellation; the catch logs
                // the exception and the task then completes normally. A null line also ends the
                // loop, through Trim.
                while (true)
                {
                    var line = (await _connection.ReadLineAsync(_processorCTS.Token)).Trim();
                    Mvx.TaggedTrace(LogTag, $"{Name} >> {line}");
                    ProcessLine(line);
                }
            }
            catch (Exception ex)
            {
                Mvx.TaggedError(LogTag, $"{Name} == Error while reading data: {ex.Message}");
            }
        }

        public void ProcessLine(string line)
        {
            try
            {
                _sendingTimeoutKeepAlive?.Poke();
                // The prefix is ">c" while the current request is replaying from cache and ">>"
                // otherwise, for example "<time> >> line".
                _messenger.Publish(new MessageProcessorConsoleMessage(this, $"{DateTime.Now} >{(_requestMessage?.IsFromCache ?? false ? "c" : ">")} {line}"));

                // Handlers see each line first; the current request gets only the lines no handler
                // claimed, and lines nobody claims are just logged.
                var wasProcessed = TryProcessMessageHandlerList(line);
                if (!wasProcessed)
                {
                    wasProcessed = _requestMessage?.ProcessLine(line) ?? false;
                }
                if (!wasProcessed)
                {
                    Mvx.TaggedTrace(LogTag, Name + " >> ####### IGNORING : " + line);
                }
            }
            catch (Exception ex)
            {
                Mvx.TaggedError(LogTag, $"{Name} == {ex.ToString()}");
            }
        }

        /// <summary>
        /// Every handler that accepts the line runs, even after one has returned true, and their
        /// results are ORed together; a handler that throws is logged and the others still run.
        /// </summary>
        bool TryProcessMessageHandlerList(string line)
        {
            var wasProcessed = false;

            foreach (var messageHandler in _messageHandlers)
            {
                try
                {
                    if (messageHandler.CanHandle(line))
                    {
                        wasProcessed |= messageHandler.Handler(line);
                    }
                }
                catch (Exception ex)
                {
                    Mvx.TaggedError(LogTag, $" {line} {messageHandler} {ex.Message}");
                }
            }

            return wasProcessed;
        }

        /// <summary>
        /// There is no duplicate check, so a handler added twice sees each line twice.
        /// </summary>
        public void RegisterMessageHandler(IMessageHandler messageHandler)
        {
            _messageHandlers.Add(messageHandler);
        }

        public Task<IMessage> SendWaitResponseAsync(IMessage message, bool waitForResponse = true, bool loadFromCache = false, bool retry = true)
        {
            return SendWaitResponseAsync(message, CancellationToken.None, waitForResponse, loadFromCache, retry);
        }
        		
        public async Task<IMessage> SendWaitResponseAsync(IMessage message,CancellationToken ct, bool waitForResponse = true, bool loadFromCache = false, bool retry = true)
        {
            try
            {
                await _sending.WaitAsync();

                // The caller's token is checked only here, after the gate is taken; its
                // OperationCanceledException passes the catch filter without being wrapped.
                ct.ThrowIfCancellationRequested();
                _requestMessage = message;
                _requestMessage.PrepareMessage();
                _requestMessage.BuildMessage();
                Mvx.TaggedTrace(LogTag, $"{Name} << {_requestMessage}");
                _messenger.Publish(new MessageProcessorConsoleMessage(this, $"{DateTime.Now} <{(loadFromCache ? "c" : "<")} {_requestMessage}"));

                var isLoadedFromCache = false;
                // On a cache hit the saved lines are replayed and the request is completed without
                // writing to the connection.
                if (loadFromCache)
                {
                    isLoadedFromCache = CachedMessageHandler?.TryLoad(this._requestMessage) ?? false;
                }
                if (!isLoadedFromCache)
                {
                    // Without waitForResponse the method returns right after this write, with no
                    // timeout loop and no cache save.
                    await Connection.WriteLineAsync(_requestMessage.CommandTextToSend, _processorCTS.Token);
                    if (waitForResponse)
                    {
                        // Sent once; on each timeout only a bare newline is written, not the
                        // command again. With 3 retries that is up to 3 timeout periods before
                        // TimeoutException; without retry it is one.
                        for (var i = 0; i < (retry ? NumberOfSendRetries : 1); i++)
                        {
                            _processorCTS.Token.ThrowIfCancellationRequested();

                            // The timer is sized by the request's own ResponseTimeout; keeping it
                            // in the field lets ProcessLine poke it for each incoming line.
                            _sendingTimeoutKeepAlive = new AsyncKeepAlive(message.ResponseTimeout);
                            var waitingForResponseTask = _requestMessage.WaitAsync();
                            var keepAliveTask = _sendingTimeoutKeepAlive.WaitAsync();

                            if (await Task.WhenAny(waitingForResponseTask, keepAliveTask) != waitingForResponseTask)
                            {
                                _messenger.Publish(new MessageProcessorConsoleMessage(this, $"{DateTime.Now} << RETRY {i} {_requestMessage}"));

                                Mvx.TaggedWarning(LogTag, $"{Name} == ****** RESPONSE MESSAGE TIMEOUT {i} of {NumberOfSendRetries}: {message}");
                                await Connection.WriteLineAsync("\n", _processorCTS.Token);
                                continue;
                            }
                            // The reply is saved only when caching was requested, and TrySave
                            // itself refuses failed replies or replies that carry errors.
                            if(loadFromCache && !isLoadedFromCache)
                                CachedMessageHandler?.TrySave(message);
                            return message;
                        }
                        throw new TimeoutException("Message timeout " + message);
                    }
                    
                }
            }
            catch (Exception e) when (!(e is OperationCanceledException))
            {
                // Any failure except cancellation, including the timeout thrown above and write
                // errors, comes out as a TimeoutException with the cause as its inner exception.
                throw new TimeoutException("Message timeout " + message, e);
            }
            finally
            {
                // This runs on every exit path; the request is cleared before the gate is
                // released, so ProcessLine stops routing lines to a finished request.
                _sendingTimeoutKeepAlive = null;
                _requestMessage = null;
                _sending.Release();
            }
            return message;
        }
    }
}
