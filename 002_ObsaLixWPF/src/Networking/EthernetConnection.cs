/*
 * Exposes a TCP connection to a host and port as a line-oriented text channel built on
 * ConnectionBase. ConnectAsync opens a TcpClient, gives the connect 3 seconds to finish, and
 * updates State from Opening to Open or Closed. Failures are turned into a ConnectionException
 * that carries a ConnectionError category. After a successful connect, ReadLineAsync,
 * WriteLineAsync and ClearBuffers all use the NetworkStream taken at that point, so they must not
 * be called before ConnectAsync succeeds. Text is UTF-8 in both directions.
 */
using ObsaLix.Core.Helpers;
using ObsaLix.Core.Networking;
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Threading;
using ObsaLix.WPF.Networking;
using System.Text;

namespace ObsaLix.WPF.Networking
{
    public class EthernetConnection : Core.Networking.ConnectionBase, Core.Networking.IEthernetConnection
    {
        /// <summary>
        /// The parameterless constructor forwards to the full constructor, so both paths set Host
        /// and Port through their property setters.
        /// </summary>
        public EthernetConnection() : this("192.168.1.200", 10001)
        { }

        private string _host;
        public string Host
        {
            get => _host;
            set
            {
                // Setting Host also sets the inherited Name, so the connection's display name
                // always follows the host.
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
        /// A new client is created on each ConnectAsync. _stream stays null until the first connect
        /// succeeds.
        /// </summary>
        TcpClient _socket;
        NetworkStream _stream;
        private Encoding _encoding = Encoding.UTF8;

        public EthernetConnection(string host = "192.168.1.200", int port = 10001)
        {
            this.Host = host;
            this.Port = port;
        }

        public override async Task ConnectAsync()
        {
            try
            {
                State = ConnectionState.Opening;

                // Any earlier client is closed before a new one is created, so reconnecting the
                // same object does not leave the old socket open.
                if (_socket != null)
                {
                    await DisconnectAsync();
                }

                _socket = new TcpClient();
                // These 5-second limits apply to socket reads and writes. The connect itself is
                // bounded separately by the 3-second race below.
                _socket.ReceiveTimeout = 5000;
                _socket.SendTimeout = 5000;
                var connectTask = _socket.ConnectAsync(Host, Port);

                // The connect task is raced against a 3-second delay. If the delay wins, the
                // connect task is not cancelled; the method only stops waiting for it.
                if (await Task.WhenAny(connectTask, Task.Delay(3000)) == connectTask)
                {
                    // Task completed within timeout.
                    // Consider that the task may have faulted or been canceled.
                    if (connectTask.Status == TaskStatus.Faulted)
                    {
                        State = ConnectionState.Closed;
                        // The first inner exception is rethrown unwrapped, so a SocketException
                        // reaches the SocketException handler below instead of the general one.
                        throw connectTask.Exception.Flatten().InnerException;
                    }
                    // The stream is taken only after the connect completes. The read, write and
                    // flush methods all depend on it.
                    _stream = _socket.GetStream();
                    State = ConnectionState.Open;
                }
                else
                {
                    // timeout logic
                    if (_socket.Connected)
                        _socket.Close();
                    State = ConnectionState.Closed;
                    // The TimeoutException handler below catches this and rewraps it with
                    // ConnectionError.Timeout.
                    throw new TimeoutException("Timed out trying to connect");
                }
            }
            catch (SocketException e)
            {
                // Socket error codes that are not listed stay General. For example,
                // SocketError.TimedOut becomes General, not Timeout.
                ConnectionError connectionError = ConnectionError.General;
                switch (e.SocketErrorCode)
                {
                    case SocketError.HostNotFound:
                        connectionError = ConnectionError.HostNotFound;
                        break;
                    case SocketError.AccessDenied:
                        connectionError = ConnectionError.AccessDenined;
                        break;
                    case SocketError.NetworkUnreachable:
                        connectionError = ConnectionError.HostUnreachable;
                        break;
                    case SocketError.ConnectionRefused:
                        connectionError = ConnectionError.ConnectionRefused;
                        break;
                }
                throw new ConnectionException(connectionError, e);

            }
            catch (TimeoutException tx)
            {
                throw new Core.Networking.ConnectionException(ConnectionError.Timeout, tx);
            }
            catch (Exception ex)
            {
                // Any other exception from the connect sequence becomes a General
                // ConnectionException, with the original kept as the inner exception.
                throw new Core.Networking.ConnectionException(ConnectionError.General, ex);
            }
        }

        public override Task DisconnectAsync()
        {
            // The close runs on a thread-pool task, and State becomes Closed only after the socket
            // is closed. _socket must already exist, so ConnectAsync must have run at least once.
            var dt = Task.Run(() =>
            {
                if (_stream != null)
                {
                    _stream.FlushAsync();
                }
                _socket.Close();
                State = Core.Networking.ConnectionState.Closed;
            });
            return dt;
        }

        /// <summary>
        /// Reads one byte at a time until CheckForDelimiter accepts the collected bytes against the
        /// encoded delimiter, then decodes everything at once. Because decoding happens once at the
        /// end, a multi-byte UTF-8 character is never split. The delimiter bytes are not stripped,
        /// so reading "OK\r\n" takes four reads and returns "OK\r\n".
        /// </summary>
        public override async Task<string> ReadLineAsync(System.Threading.CancellationToken ct, string delimiter = "\r\n")
        {
            var delimiterBytes = _encoding.GetBytes(delimiter);

            var bytes = new List<byte>();
            var buffer = new byte[1];
            while (!CheckForDelimiter(bytes, delimiterBytes))
            {
                ct.ThrowIfCancellationRequested();
                // A zero-byte read means the remote side closed. That, or a socket that is no
                // longer connected, ends the read with InvalidOperationException, and any bytes
                // already collected are discarded.
                if (await _stream.ReadAsync(buffer, 0, buffer.Length, ct) > 0 && _socket.Connected)
                {
                    bytes.Add(buffer[0]);
                }
                else
                {
                    throw new InvalidOperationException("End of stream.");
                }
            }
            return _encoding.GetString(bytes.ToArray());
        }

        public override async Task  WriteLineAsync(string line, System.Threading.CancellationToken ct, string delimiter = "\r\n")
        {
            // The delimiter is appended before encoding, so the line and its terminator go out in
            // a single write.
            var buffer = _encoding.GetBytes(line + delimiter);
            await _stream.WriteAsync(buffer, 0, buffer.Length, ct);
        }

        /// <summary>
        /// Only flushes the outgoing stream. Unread incoming bytes are left in place.
        /// </summary>
        public override async Task ClearBuffers()
        {
            await _stream.FlushAsync();
        }
    }
}
