/*
 * Wraps a WebSocketSharp socket in a task-based API, where connect, close and read each return a
 * task that the socket's event handlers complete later. A read passes one text message from
 * OnMessage to the caller through a single-slot semaphore. ReadAsync stores a completion source
 * and releases the slot, and the message handler must take that slot before it completes the read.
 * A close or a cancellation takes the slot back with a zero-timeout Wait, which leaves nothing for
 * the message handler to take.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using WebSocketSharp;
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.WPF.Networking
{
    public class WebSocketAsync
    {
        private WebSocketSharp.WebSocket _ws;
        /// <summary>
        /// Starts at zero with a maximum of one, so a message handler waits until ReadAsync opens
        /// the slot. A second ReadAsync before the slot is taken would exceed the maximum.
        /// </summary>
        SemaphoreSlim _reading = new SemaphoreSlim(0, 1);
        TaskCompletionSource<bool> _connectTcs;
        TaskCompletionSource<bool> _closeTcs;
        TaskCompletionSource<string> _readTcs;

        Queue<string> _data = new Queue<string>();
        Encoding _encoding = Encoding.UTF8;

        public WebSocketAsync(string url, bool allowSelfSignedCert = false)
        {
            _ws = new WebSocketSharp.WebSocket(url);
            _ws.OnMessage += _ws_OnMessage;
            _ws.OnOpen += _ws_OnOpen;
            _ws.OnClose += _ws_OnClose;
            _ws.OnError += _ws_OnError;
            _ws.SslConfiguration.EnabledSslProtocols = System.Security.Authentication.SslProtocols.Tls12;
            _ws.SslConfiguration.ServerCertificateValidationCallback =
            (sender, certificate, chain, sslPolicyErrors) =>
            {
                // A self-signed certificate is let through only when it names this host and its
                // untrusted root is the certificate itself.
                if (allowSelfSignedCert && sslPolicyErrors == System.Net.Security.SslPolicyErrors.RemoteCertificateChainErrors)
                    return chain.ChainElements.Count == 1 && chain.ChainStatus.All(s => s.Status == X509ChainStatusFlags.UntrustedRoot);
                // Without the self-signed exception, only a certificate with no policy errors is
                // accepted.
                return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
            };

        }

        private void _ws_OnError(object sender, ErrorEventArgs e)
        {

        }

        void _ws_OnOpen(object sender, EventArgs e)
        {
            _connectTcs.SetResult(true);
            // Cleared so that a later close does not try to fault a connect that already
            // succeeded.
            _connectTcs = null;
        }
        async void _ws_OnMessage(object sender, MessageEventArgs e)
        {
            await _reading.WaitAsync();

            if (e.IsText)
            {
                _readTcs.SetResult(e.Data);
            }
        }
        private void _ws_OnClose(object sender, CloseEventArgs e)
        {
            // Wait(0) succeeds only if no message handler took the slot. The pending read then
            // faults with text such as "Going away (1001)".
            if (_readTcs != null && _reading.Wait(0))
            {
                _readTcs.TrySetException(new Exception($"{e.Reason} ({e.Code})"));
            }
            if (_closeTcs != null)
            {
                // The result tells whether the closing handshake was clean. The handlers are then
                // detached so this instance gets no further events.
                _closeTcs.SetResult(e.WasClean);
                _ws.OnClose -= _ws_OnClose;
                _ws.OnOpen -= _ws_OnOpen;
                _ws.OnMessage -= _ws_OnMessage;
                _closeTcs = null;
            }
            // A close that arrives before the socket opened faults the pending connect.
            if (_connectTcs != null)
            {
                _connectTcs.SetException(new Exception($"{e.Reason} ({e.Code})"));
            }
        }

        public Task ConnectAsync()
        {
            _connectTcs = new TaskCompletionSource<bool>();
            // Connect blocks, so it runs on a pool thread. The returned task is completed by
            // OnOpen or OnClose, not by this run.
            System.Threading.Tasks.Task.Run(() =>
            {
                _ws.Connect();
            });
            return _connectTcs.Task;
        }

        public async Task SendAsync(string dataToSend, Action<bool> sendComplete)
        {
            await System.Threading.Tasks.Task.Run(() =>
            {
                _ws.Send(dataToSend);
            });
        }

        public Task<string> ReadAsync(CancellationToken ct, string delimiter = "\r\n")
        {
            var tcs = new TaskCompletionSource<string>();
            _readTcs = tcs;
            _reading.Release();
            var registration = ct.Register(() =>
            {
                // Cancellation only wins if it can take the slot back. Once a message handler
                // holds the slot, the message completes the read instead.
                if (_reading.Wait(0)) tcs.TrySetCanceled();
            });
            tcs.Task.ContinueWith(t => registration.Dispose());
            return tcs.Task;
        }


        public Task CloseAsync(CloseStatusCode closeCode)
        {
            _closeTcs = new TaskCompletionSource<bool>();

            System.Threading.Tasks.Task.Run(() =>
            {
                _ws.Close(closeCode);
            });
            return _closeTcs.Task;
        }

        public WebSocketState ReadyState => _ws.ReadyState;

    }
}
