/*
 * Exposes a websocket-sharp WebSocketAsync client as a line-oriented text channel on
 * ConnectionBase. ConnectAsync chooses ws or wss from IsSecureConnection, connects to Host under
 * the /ws/cli/ path, and gives the connect 5 seconds to finish. It reports State and wraps
 * failures in a ConnectionException, the same way the TCP connection does. ReadLineAsync joins
 * received messages until one ends with the delimiter, and WriteLineAsync sends each line plus
 * delimiter as one message. Every data method uses the _wsa created by ConnectAsync, so a connect
 * must come first.
 */
using ObsaLix.Core.Helpers;
using MvvmCross.Platform;
using System;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using WebSocketSharp;

namespace ObsaLix.WPF.Networking
{
    // Communicate using the WebSocket protocol as defined in RFC 6455.
    // https://github.com/sta/websocket-sharp
    // https://tools.ietf.org/html/rfc6455
    public class WebSocketConnection : Core.Networking.ConnectionBase, Core.Networking.IWebSocketConnection
    {
        private bool _isSecureConnection = false;
        /// <summary>
        /// The parameterless constructor forwards to the full constructor with plain, non-secure
        /// defaults.
        /// </summary>
        public WebSocketConnection() : this("192.168.0.10", 10001, false)
        { }
        public bool IsSecureConnection
        {
            get => _isSecureConnection;
            set
            {
                _isSecureConnection = value;
                RaisePropertyChanged(() => IsSecureConnection);
            }
        }

        private string _host;
        public string Host
        {
            get => _host;
            set
            {
                // Setting Host also sets the inherited Name, so the display name follows the host.
                _host = Name = value;
                RaisePropertyChanged(() => Host);
            }
        }

        private int _port;
        public int Port
        {
            get => _port;
            set
            {
                _port = value;
                RaisePropertyChanged(() => Port);
            }
        }

        /// <summary>
        /// A new client is created on each ConnectAsync and shared by the read, write and
        /// disconnect methods.
        /// </summary>
        WebSocketAsync _wsa;
        private Encoding _encoding = Encoding.UTF8;
        AsyncSemaphore _receiving = new AsyncSemaphore(1);
        AsyncSemaphore _reading = new AsyncSemaphore(1);

        public WebSocketConnection(string host = "192.168.0.10", int port = 10001, bool isSecureConnection = false)
        {
            this.Host = host;
            this.Port = port;
            this.IsSecureConnection = isSecureConnection;
        }

        public override async Task ConnectAsync()
        {
            try
            {
                State = Core.Networking.ConnectionState.Opening;

                // Only a socket that is already open is closed first. A socket that is still
                // connecting or already closed is simply replaced.
                if (_wsa != null && _wsa.ReadyState == WebSocketState.Open)
                {
                    await DisconnectAsync();
                }

                string wspref = IsSecureConnection ? "wss" : "ws";
                _wsa = new WebSocketAsync(wspref + "://" + Host + "/ws/cli/", true);
                var connectTask = _wsa.ConnectAsync();

                // The connect is raced against a 5-second delay. The delay does not cancel the
                // connect attempt.
                if (await Task.WhenAny(connectTask, Task.Delay(5000)) == connectTask)
                {
                    // Task completed within timeout.
                    // Consider that the task may have faulted or been canceled.
                    if (connectTask.Status == TaskStatus.Faulted)
                    {
                        State = Core.Networking.ConnectionState.Closed;
                        // The first inner exception is rethrown unwrapped, so a WebSocketException
                        // reaches its own handler below.
                        throw connectTask.Exception.Flatten().InnerException;
                    }
                    State = Core.Networking.ConnectionState.Open;
                }
                else
                {
                    // timeout logic
                    if (_wsa.ReadyState == WebSocketState.Open || _wsa.ReadyState == WebSocketState.Connecting)
                        await DisconnectAsync();
                    // On timeout, a socket that is still connecting or already open is closed
                    // before State is reported as Closed.
                    State = Core.Networking.ConnectionState.Closed;
                    throw new TimeoutException("Timed out trying to connect");
                }
            }
            catch (WebSocketException wsx)
            {
                // Every WebSocketException maps to General. Unlike the TCP connection, no finer
                // error code is read here.
                Core.Networking.ConnectionError connectionError = Core.Networking.ConnectionError.General;

                throw new Core.Networking.ConnectionException(connectionError, wsx);

            }
            catch (TimeoutException tx)
            {
                throw new Core.Networking.ConnectionException(Core.Networking.ConnectionError.Timeout, tx);
            }
            catch (Exception ex)
            {
                throw new Core.Networking.ConnectionException(Core.Networking.ConnectionError.General, ex);
            }
        }

        public static bool OnValidationCallback(object sender, X509Certificate cert,
                X509Chain chain, SslPolicyErrors errors)
        {
            return true;
        }

        public override Task DisconnectAsync()
        {
            // Runs on a thread-pool task and requires _wsa to exist. State becomes Closed even if
            // the socket was already closed.
            return Task.Run(() =>
            {
                if (_wsa.ReadyState != WebSocketState.Closed)
                    _wsa.CloseAsync(CloseStatusCode.Normal);
                State = Core.Networking.ConnectionState.Closed;
            });
        }

        /// <summary>
        /// Each ReadAsync returns one received message, and messages are appended until the latest
        /// one ends with the delimiter. For example, "OK" then "\r\n" returns "OK\r\n", with the
        /// delimiter kept. Only the latest message is tested, so a delimiter split across messages,
        /// such as "\r" then "\n", does not end the loop.
        /// </summary>
        public override async Task<string> ReadLineAsync(System.Threading.CancellationToken ct, string delimiter = "\r\n")
        {
            StringBuilder sb = new StringBuilder();
            string ss = "";
            while (!ss.EndsWith(delimiter))
            {
                ct.ThrowIfCancellationRequested();
                ss = await _wsa.ReadAsync(ct);
                sb.Append(ss);
            }
            return sb.ToString();
        }

        public override async Task WriteLineAsync(string line, System.Threading.CancellationToken ct, string delimiter = "\r\n")
        {
            // The line and delimiter are sent as one message, which matches how ReadLineAsync on
            // the other side detects a line end.
            await Task.Run(() =>
            {
                return _wsa.SendAsync(line + delimiter, SendCompleted);
            });
        }

        private void SendCompleted(bool obj)
        {

        }

        /// <summary>
        /// Completes at once without touching the socket.
        /// </summary>
        public override async Task ClearBuffers()
        {
            return;
        }
    }
}
