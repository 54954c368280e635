// Stand-in for the video-wall processor (the device) that ObsaLix talks to: not the real device or its firmware.
// Written from the client's commands and reply parsing. It listens on
// 127.0.0.1 (port 10001 unless told otherwise, 0 picks a free one), speaks the text protocol in UTF-8 lines, and
// keeps one in-memory tree of "Path = value" leaves seeded from seed.txt beside the assembly. A key whose value
// is null is a node (it has children or is seeded empty); every ancestor of a leaf is such a node.
// Login: user "admin", password "admin" unless the constructor or the command line says otherwise; a user idle for
// the account's System.Security.*_Timeout seconds (0 = never) is logged out with an "!Info : User Automatically Logged Out" line.
// Settings persistence is modelled with three copies of the tree: live (what reads return), saved (what a
// reboot loads; System.Save*() copies live into it, and network and user-certificate writes go to it at once) and
// backup (the SD card).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace DeviceStandIn
{
    public partial class StandInDevice : IDisposable
    {
        public const string DefaultUser = "admin";
        public const string DefaultPassword = "admin";

        private readonly object _gate = new object();
        private readonly int _requestedPort;
        private readonly string _user;
        private readonly string _password;
        private readonly OrderedDictionary<string, string> _seed;
        private OrderedDictionary<string, string> _live;
        private OrderedDictionary<string, string> _saved;
        private OrderedDictionary<string, string> _backup;
        private readonly List<Session> _sessions = new List<Session>();
        private readonly List<string> _received = new List<string>();
        private TcpListener _listener;
        private bool _rebooting;

        public StandInDevice(int port = 10001, string user = DefaultUser, string password = DefaultPassword, string seedPath = null)
        {
            _requestedPort = port;
            _user = user;
            _password = password;
            _seed = new OrderedDictionary<string, string>();
            foreach (var raw in File.ReadAllLines(seedPath ?? Path.Combine(AppContext.BaseDirectory, "seed.txt")))
            {
                var line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                var eq = line.IndexOf('=');
                SetPath(_seed, eq < 0 ? line : line.Substring(0, eq).Trim(), eq < 0 ? null : line.Substring(eq + 1).Trim());
            }
            // The administrator account the device reports is the one that can log in.
            SetPath(_seed, "System.Security.Admin_Username", user);
            _live = Copy(_seed);
            _saved = Copy(_seed);
        }

        /// <summary>The port listened on (the chosen one when 0 was asked for), once started.</summary>
        public int Port => _listener == null ? _requestedPort : ((IPEndPoint)_listener.LocalEndpoint).Port;

        /// <summary>Every non-blank command line received, in order.</summary>
        public IReadOnlyList<string> Received { get { lock (_gate) return _received.ToArray(); } }

        /// <summary>The live value of a leaf, or null for a node or a missing path.</summary>
        public string Get(string path)
        {
            lock (_gate) return _live.TryGetValue(path, out var v) ? v : null;
        }

        /// <summary>Sets a live leaf as a client write would (without its events); null makes an empty node.</summary>
        public void Set(string path, string value)
        {
            lock (_gate) SetPath(_live, path, value);
        }

        /// <summary>Sends "!Event category,args" to every connection that subscribed to the category.</summary>
        public void Raise(string category, string args)
        {
            lock (_gate) Broadcast(new List<(string, string)> { (category, args) });
        }

        public void Start()
        {
            var listener = new TcpListener(IPAddress.Loopback, _requestedPort);
            try
            {
                listener.Start();
            }
            catch (SocketException ex)
            {
                throw new InvalidOperationException($"Device stand-in cannot listen on 127.0.0.1:{_requestedPort}: {ex.Message}", ex);
            }
            _listener = listener;
            _ = AcceptLoopAsync(listener);
        }

        public void Stop()
        {
            lock (_gate)
            {
                _listener?.Stop();
                StopTftp(null);
                foreach (var s in _sessions.ToArray()) s.Client.Close();
                _sessions.Clear();
            }
        }

        public void Dispose() => Stop();

        private async Task AcceptLoopAsync(TcpListener listener)
        {
            while (true)
            {
                TcpClient client;
                try { client = await listener.AcceptTcpClientAsync(); }
                catch (Exception) { return; }
                var session = new Session(client);
                lock (_gate) _sessions.Add(session);
                _ = Task.Run(() => ServeAsync(session));
            }
        }

        private async Task ServeAsync(Session session)
        {
            try
            {
                var reader = new StreamReader(session.Stream, new UTF8Encoding(false));
                var pending = reader.ReadLineAsync();
                async Task<string> NextLineAsync()
                {
                    // A logged-in user who sends nothing for the account's Timeout (seconds, 0 = never) is logged out.
                    int idle;
                    while ((idle = IdleTimeout(session)) > 0 && await Task.WhenAny(pending, Task.Delay(idle * 1000)) != pending)
                        lock (_gate)
                        {
                            session.User = null;
                            session.Write(new[] { "!Info : User Automatically Logged Out" });
                        }
                    var next = await pending;
                    pending = reader.ReadLineAsync();
                    return next;
                }
                string line;
                while ((line = await NextLineAsync()) != null)
                {
                    // The client's retries send bare newlines: they get no reply.
                    line = line.Trim();
                    if (line.Length == 0) continue;
                    lock (_gate)
                    {
                        _received.Add(line);
                        var events = new List<(string, string)>();
                        List<string> reply;
                        try
                        {
                            reply = Handle(session, line, events);
                        }
                        catch (Exception ex) when (ex is FormatException || ex is ArgumentException)
                        {
                            events.Clear();
                            reply = Fail(line, -141, "Incorrect function arguments");
                        }
                        session.Write(reply);
                        // Events go out only after the reply's end line.
                        Broadcast(events);
                        if (_rebooting)
                        {
                            _rebooting = false;
                            foreach (var s in _sessions.ToArray()) s.Client.Close();
                            _sessions.Clear();
                        }
                    }
                }
            }
            catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException || ex is SocketException) { }
            finally
            {
                lock (_gate) _sessions.Remove(session);
                session.Client.Close();
            }
        }

        /// <summary>The Timeout of the security account whose Username is the session's user, or 0.</summary>
        private int IdleTimeout(Session session)
        {
            lock (_gate)
            {
                var account = _live.FirstOrDefault(kv => session.User != null && kv.Value == session.User
                                                         && kv.Key.StartsWith("System.Security.") && kv.Key.EndsWith("_Username")).Key;
                return account != null && int.TryParse(Get(account.Replace("_Username", "_Timeout")), out var seconds) ? seconds : 0;
            }
        }

        private void Broadcast(List<(string Category, string Args)> events)
        {
            foreach (var e in events)
                foreach (var s in _sessions.Where(s => s.Events.Contains(e.Category)).ToArray())
                {
                    try { s.Write(new[] { $"!Event {e.Category},{e.Args}" }); }
                    catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException) { }
                }
        }

        private static OrderedDictionary<string, string> Copy(OrderedDictionary<string, string> tree) => new OrderedDictionary<string, string>(tree);

        /// <summary>Sets a leaf (or a node when value is null), adding its missing ancestors as nodes first.</summary>
        private static void SetPath(OrderedDictionary<string, string> tree, string path, string value)
        {
            for (var dot = path.IndexOf('.'); dot > 0; dot = path.IndexOf('.', dot + 1))
                tree.TryAdd(path.Substring(0, dot), null);
            tree[path] = value;
        }

        /// <summary>Direct children of a node in tree order: name and value (null for a sub-node).</summary>
        private static List<(string Name, string Value)> Children(OrderedDictionary<string, string> tree, string path)
        {
            var prefix = path + ".";
            return tree.Where(kv => kv.Key.StartsWith(prefix) && kv.Key.IndexOf('.', prefix.Length) < 0)
                       .Select(kv => (kv.Key.Substring(prefix.Length), kv.Value)).ToList();
        }

        private static void RemoveTree(OrderedDictionary<string, string> tree, string path, bool keepRoot = false)
        {
            foreach (var key in tree.Keys.Where(k => (!keepRoot && k == path) || k.StartsWith(path + ".")).ToList())
                tree.Remove(key);
        }

        private sealed class Session
        {
            public Session(TcpClient client)
            {
                Client = client;
                Stream = client.GetStream();
            }

            public TcpClient Client { get; }
            public NetworkStream Stream { get; }
            public string User { get; set; }
            public HashSet<string> Events { get; } = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            /// <summary>Every line goes out with CRLF, the only line end the client's TCP reader knows.</summary>
            public void Write(IEnumerable<string> lines)
            {
                var bytes = Encoding.UTF8.GetBytes(string.Concat(lines.Select(l => l + "\r\n")));
                Stream.Write(bytes, 0, bytes.Length);
            }
        }
    }
}
