// Stand-in for the video-wall processor (the device): how it answers each command line. Not the real device.
// One reply per command: value lines first, then exactly one "!Done <cmd>" or "!Failed <cmd>" (login excepted,
// whose "!Info : User ..." line or -132 error ends it). Every value comes from the tree.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace DeviceStandIn
{
    public partial class StandInDevice
    {
        /// <summary>List reads whose items are top-level nodes, with the items' name prefix.</summary>
        private static readonly Dictionary<string, string> TopLevelLists = new Dictionary<string, string>
        {
            ["Windows"] = "Window", ["Canvases"] = "Canvas", ["Layouts"] = "Layout", ["Slots"] = "Slot", ["Regions"] = "Region",
        };

        private List<string> Handle(Session session, string cmd, List<(string, string)> events)
        {
            var m = Regex.Match(cmd, @"^login\((.*?),(.*)\)$");
            if (m.Success)
            {
                if (m.Groups[1].Value != _user || m.Groups[2].Value != _password)
                    return new List<string> { "!Error -132 : Invalid username or password" };
                session.User = _user;
                return new List<string> { $"!Info : User {_user} Logged In" };
            }
            if (session.User == null && cmd != "System.API_Version")
                return Fail(cmd, -129, "Not logged in");
            if (cmd == "logout()")
            {
                var user = session.User;
                session.User = null;
                return new List<string> { $"!Info : User {user} Logged Out", "!Done " + cmd };
            }
            if (cmd == "CurrentUser")
                return Done(cmd, $"System.CurrentUser = Users.{session.User}");
            if (cmd == "StartFTP")
                return StartTftp(cmd);
            if (cmd == "StopFTP")
                return StopTftp(cmd);

            m = Regex.Match(cmd, @"^([A-Za-z_][\w.]*?)\s*=\s*(.*)$");
            if (m.Success)
                return Write(cmd, m.Groups[1].Value, m.Groups[2].Value, events);

            m = Regex.Match(cmd, @"^(?:([\w.]+)\.)?(\w+)\((.*)\)$");
            if (m.Success)
                return Call(session, cmd, m.Groups[1].Value, m.Groups[2].Value, SplitArgs(m.Groups[3].Value), events);

            if (TopLevelLists.TryGetValue(cmd, out var item))
                return Done(cmd, _live.Where(kv => kv.Value == null && Regex.IsMatch(kv.Key, item == "Region" ? "^Region[A-Z]$" : $"^{item}\\d+$"))
                                      .Select(kv => $"{cmd}.{kv.Key} = <...>"));
            if (_live.TryGetValue(cmd, out var value))
                return value != null
                    ? Done(cmd, $"{cmd} = {value}")
                    : Done(cmd, Children(_live, cmd).Select(c => $"{cmd}.{c.Name} = {c.Value ?? "<...>"}"));
            return Fail(cmd, -113, "Unrecognised field name");
        }

        private List<string> Write(string cmd, string path, string value, List<(string, string)> events)
        {
            if (_live.TryGetValue(path, out var old) && old == null)
                return Fail(cmd, -125, "Error writing field");
            SetPath(_live, path, value);
            // Network and user-certificate settings take effect at the next restart: the client writes them and then
            // restarts the unit without a save, so they are stored as they are written.
            if (path.StartsWith("System.Comms.Ethernet.") || path.StartsWith("System.Security.Certificates.User."))
                SetPath(_saved, path, value);
            if (path == "System.StandbyMode")
                events.Add(("SYSTEM", value == "On" ? "STANDBY" : "RESUME"));
            if (path == "Preset.Take")
                TakePreset("Stbds.Stbd" + value, events);
            if (Regex.IsMatch(path, @"^Window\d+\.Canvas$"))
                PlaceWindow(path.Substring(0, path.IndexOf('.')), value);
            return Done(cmd, $"{path} = {value}");
        }

        /// <summary>
        /// Recalls a storyboard: each keyframed property takes the value of its last keyframe, each region the
        /// values the storyboard holds for it, the canvas's StbdCurrent names the storyboard (CANVAS
        /// STBDCURRENT_CHANGED), then PRESET TAKE and COMPLETE (number,canvas number,name) follow.
        /// Keyframes are "(Target.Property,milliseconds,value,type)".
        /// </summary>
        private void TakePreset(string storyboard, List<(string, string)> events)
        {
            var canvas = Get(storyboard + ".Canvas");
            // A storyboard with no canvas (none stored under that number) is a bad argument: ServeAsync answers -141.
            if (canvas == null) throw new ArgumentException(storyboard);
            foreach (var keyframe in Children(_live, storyboard + ".Kfrms").Where(c => c.Value != null)
                                         .Select(c => SplitArgs(c.Value.Trim('(', ')'))).OrderBy(f => int.Parse(f[1])))
                SetPath(_live, keyframe[0], keyframe[2]);
            // An MWP storyboard's regions (Stbds.StbdN.Regions.RegionX.*) are copied onto the live regions.
            foreach (var leaf in _live.Where(kv => kv.Value != null && kv.Key.StartsWith(storyboard + ".Regions.")).ToList())
                SetPath(_live, leaf.Key.Substring(storyboard.Length + ".Regions.".Length), leaf.Value);
            SetPath(_live, canvas + ".StbdCurrent", storyboard.Substring("Stbds.".Length));
            var args = $"{storyboard.Substring("Stbds.Stbd".Length)},{canvas.Substring("Canvas".Length)},{Unquote(Get(storyboard + ".Name"))}";
            events.Add(("CANVAS", $"STBDCURRENT_CHANGED,{canvas},{storyboard.Substring("Stbds.".Length)}"));
            events.Add(("PRESET", "TAKE," + args));
            events.Add(("PRESET", "COMPLETE," + args));
        }

        /// <summary>A window is listed in the WindowList ("Window1, Window2") of its canvas alone.</summary>
        private void PlaceWindow(string window, string canvas)
        {
            foreach (var list in _live.Keys.Where(k => Regex.IsMatch(k, @"^Canvas\d+\.WindowList$")).ToList())
            {
                var windows = _live[list].Split(',').Select(w => w.Trim()).Where(w => w.Length > 0 && w != "NULL" && w != window).ToList();
                if (list == canvas + ".WindowList")
                    windows.Add(window);
                _live[list] = windows.Count == 0 ? "NULL" : string.Join(", ", windows);
            }
        }

        private List<string> Call(Session session, string cmd, string target, string method, List<string> args, List<(string, string)> events)
        {
            switch (method)
            {
                case "AddEvents":
                    session.Events.Add(args[0]);
                    return Done(cmd);
                case "RemoveEvents":
                    session.Events.Remove(args[0]);
                    return Done(cmd);
                case "ListFonts":
                    return Done(cmd, Children(_live, target).Where(c => c.Value != null).Select(c => c.Value));
                case "ListResolutions":
                    // A media channel that plays fewer resolutions names them under its own Resolutions node.
                    if (Children(_live, target + ".Resolutions").Any())
                        return Done(cmd, Children(_live, target + ".Resolutions").Select(c => c.Value));
                    return Done(cmd, Children(_live, "Resolutions").Select(c => Get($"Resolutions.{c.Name}.Name")).Where(n => n != null));
                case "BackupToSDCard":
                    _backup = Copy(_live);
                    return Done(cmd, "// Backup: OK");
                case "RestoreBackup":
                    if (_backup == null)
                        return Done(cmd, "// Restore: Error, no backup on the SD card");
                    _saved = Copy(_backup);
                    return Done(cmd, "// Restore: OK");
                case "Reset":
                    // A reboot loads the saved settings and drops every connection.
                    _live = Copy(_saved);
                    _rebooting = true;
                    return new List<string> { "!Done " + cmd, "!Info : Rebooting..." };
                case "RestoreAll":
                    _live = Copy(_saved);
                    return Done(cmd);
                case "SaveAllSettings":
                case "SaveSystemSettings":
                case "SaveLiveConfig":
                case "SaveResources":
                case "SaveFrontPanel":
                    _saved = Copy(_live);
                    return Done(cmd);
                case "ClearSavedSettings":
                    _saved = Copy(_seed);
                    return Done(cmd);
                case "ClearSavedPlaylists":
                    RemoveTree(_saved, "Playlists", keepRoot: true);
                    return Done(cmd);
                case "ClearSavedIPStreams":
                    RemoveTree(_saved, "IP_Streams", keepRoot: true);
                    return Done(cmd);
                case "Save":
                    RemoveTree(_saved, target);
                    foreach (var kv in _live.Where(kv => kv.Key == target || kv.Key.StartsWith(target + ".")).ToList())
                        SetPath(_saved, kv.Key, kv.Value);
                    return Done(cmd);
                case "Remove":
                    if (!_live.ContainsKey(target))
                        return Fail(cmd, -113, "Unrecognised field name");
                    RemoveTree(_live, target);
                    return Done(cmd);
                case "Copy":
                case "Move":
                case "Delete":
                case "CreateDirectory":
                case "ListDirectory":
                    return Storage(cmd, target, method, args.Select(Unquote).ToList(), events);
                case "InsertItem":
                case "ReplaceItem":
                case "RemoveItem":
                case "MoveItem":
                case "ClearItems":
                case "ClearAll":
                case "LoadPlaylist":
                    return Items(cmd, target, method, args);
                case "Play":
                case "Stop":
                case "Pause":
                case "SkipForward":
                case "SkipBackward":
                    return Player(cmd, target, method, events);
                case "UpdateCert":
                    return UpdateUserCertificate(cmd, events);
                case "DeleteCert":
                    SetUserCertificate("<Empty>", "<Empty>", "<Empty>");
                    return Done(cmd);
                case "Exchange" when _live.ContainsKey(target + ".VideoSource") && _live.ContainsKey(args[0] + ".VideoSource"):
                    // Two regions swap their sources.
                    var source = _live[target + ".VideoSource"];
                    _live[target + ".VideoSource"] = _live[args[0] + ".VideoSource"];
                    _live[args[0] + ".VideoSource"] = source;
                    events.Add(("REGION", $"EXCHANGING,{target},{args[0]}"));
                    events.Add(("REGION", $"EXCHANGED,{target},{args[0]}"));
                    return Done(cmd);
                case "Reboot" when target.EndsWith(".Update"):
                    // The module boots again and is then ready.
                    var module = target.Substring(0, target.Length - ".Update".Length);
                    events.Add(("MODULE", $"STATUS,{module},BOOTING"));
                    events.Add(("MODULE", $"STATUS,{module},READY"));
                    return Done(cmd);
                case "RemovePresetFiles":
                    // Every storyboard slot is left empty, live and saved, and no canvas has a current one.
                    foreach (var tree in new[] { _live, _saved })
                    {
                        foreach (var storyboard in Children(tree, "Stbds").Where(c => c.Value == null))
                        {
                            RemoveTree(tree, "Stbds." + storyboard.Name, keepRoot: true);
                            SetPath(tree, $"Stbds.{storyboard.Name}.Name", "<Empty>");
                        }
                        foreach (var current in tree.Keys.Where(k => Regex.IsMatch(k, @"^Canvas\d+\.StbdCurrent$")).ToList())
                            tree[current] = "NULL";
                    }
                    return Done(cmd);
                case "StartBatch":
                case "EndBatch":
                case "RestartEthernet":
                case "CurrentOperation":
                    return Done(cmd);
                default:
                    return Fail(cmd, -113, "Unrecognised field name");
            }
        }

        /// <summary>
        /// A media card's files live under "SlotN.Storage.Files" as listing lines holding the full path, e.g.
        /// 8,"/usr0/clips/intro.mp4",size,width,height,fps,seconds,bitrate,codec or 1,"/usr0/clips" for a folder.
        /// The paths carry their drive root (/usr0 internal, /usb0 USB), so one table serves both providers.
        /// </summary>
        private List<string> Storage(string cmd, string target, string method, List<string> args, List<(string, string)> events)
        {
            var card = target.Split('.')[0];
            var table = card + ".Storage.Files";
            var files = Children(_live, table).Where(c => c.Value != null)
                                              .Select(c => (Key: $"{table}.{c.Name}", Fields: SplitArgs(c.Value))).ToList();
            string PathOf(List<string> fields) => Unquote(fields[1]);
            string ParentOf(string p) => p.Substring(0, Math.Max(0, p.LastIndexOf('/')));
            bool Under(string p, string root) => p == root || p.StartsWith(root + "/");
            bool Exists(string p) => files.Any(f => PathOf(f.Fields) == p);

            if (method == "ListDirectory")
            {
                int mask = int.Parse(args[1]), offset = int.Parse(args[2]), count = int.Parse(args[3]);
                return Done(cmd, files.Where(f => ParentOf(PathOf(f.Fields)) == args[0].TrimEnd('/') && (int.Parse(f.Fields[0]) & mask) != 0)
                                      .Skip(offset).Take(count)
                                      .Select(f => string.Join(",", f.Fields.Select((x, i) => i == 1 ? $"\"{PathOf(f.Fields).Substring(ParentOf(PathOf(f.Fields)).Length + 1)}\"" : x))));
            }

            var source = args[0].TrimEnd('/');
            var code = 0;
            if (method == "CreateDirectory")
            {
                if (Exists(source)) code = 11;
                else SetPath(_live, $"{table}.File{NextNumber(files.Select(f => f.Key))}", $"1,\"{source}\"");
            }
            else if (!Exists(source))
                code = 10;
            else if (method == "Delete")
                foreach (var f in files.Where(f => Under(PathOf(f.Fields), source))) _live.Remove(f.Key);
            else
            {
                var destination = args[1].TrimEnd('/');
                if (Exists(destination)) code = 11;
                else
                {
                    var next = NextNumber(files.Select(f => f.Key));
                    foreach (var f in files.Where(f => Under(PathOf(f.Fields), source)))
                    {
                        var fields = f.Fields.ToList();
                        fields[1] = $"\"{destination}{PathOf(f.Fields).Substring(source.Length)}\"";
                        SetPath(_live, method == "Move" ? f.Key : $"{table}.File{next++}", string.Join(",", fields));
                    }
                }
            }
            events.Add(("MEDIA_STORAGE", $"OPERATION_DONE,{card},{code}"));
            return Done(cmd);
        }

        /// <summary>
        /// Item lists: a playlist's under "Playlists.PlaylistN.Items", a media input's play queue under
        /// "SlotN.InM.QueueItems" (its functions are called on "SlotN.InM.ActiveQueue"). Items are Item1..ItemN
        /// holding (type,"name","path",duration,protocol,retries,status,result,lowlatency). A position outside the
        /// list (1..count, or count+1 to insert at the end) is answered with the device's -141 error.
        /// </summary>
        private List<string> Items(string cmd, string target, string method, List<string> args)
        {
            var list = target.EndsWith(".ActiveQueue") ? target.Substring(0, target.Length - 12) + ".QueueItems" : target + ".Items";
            var items = Children(_live, list).Where(c => c.Value != null).Select(c => c.Value).ToList();
            var index = args.Count > 0 && int.TryParse(args[0], out var n) ? n : 0;
            var value = args.Count == 8 ? $"({args[1]},{args[2]},{args[3]},{args[4]},{args[5]},{args[6]},0,0,{args[7]})" : null;
            switch (method)
            {
                case "InsertItem" when value != null && index >= 1 && index <= items.Count + 1:
                    items.Insert(index - 1, value);
                    break;
                case "ReplaceItem" when value != null && index >= 1 && index <= items.Count:
                    items[index - 1] = value;
                    break;
                case "RemoveItem" when index >= 1 && index <= items.Count:
                    items.RemoveAt(index - 1);
                    break;
                case "MoveItem" when index >= 1 && index <= items.Count && args.Count == 2 && int.TryParse(args[1], out var to) && to >= 1 && to <= items.Count:
                    var moved = items[index - 1];
                    items.RemoveAt(index - 1);
                    items.Insert(to - 1, moved);
                    break;
                case "ClearItems":
                case "ClearAll":
                    items.Clear();
                    break;
                case "LoadPlaylist" when _live.TryGetValue(args[0], out var playlist) && playlist == null:
                    items = Children(_live, args[0] + ".Items").Where(c => c.Value != null).Select(c => c.Value).ToList();
                    break;
                default:
                    return Fail(cmd, -141, "Incorrect function arguments");
            }
            RemoveTree(_live, list);
            SetPath(_live, list, null);
            for (var i = 0; i < items.Count; i++)
                SetPath(_live, $"{list}.Item{i + 1}", items[i]);
            return Done(cmd);
        }

        /// <summary>Play-queue transport on "SlotN.InM.ActiveQueue": Status and CurrentIndex, then a MEDIA_PLAYER event.</summary>
        private List<string> Player(string cmd, string target, string method, List<(string, string)> events)
        {
            var connector = target.Substring(0, target.Length - ".ActiveQueue".Length);
            var count = Children(_live, connector + ".QueueItems").Count(c => c.Value != null);
            int.TryParse(Get(target + ".CurrentIndex"), out var current);
            switch (method)
            {
                case "Play":
                    SetPath(_live, target + ".Status", "Playing");
                    if (current == 0 && count > 0) current = 1;
                    break;
                case "Stop":
                    SetPath(_live, target + ".Status", "Idle");
                    break;
                case "Pause":
                    SetPath(_live, target + ".Status", "Paused");
                    break;
                case "SkipForward":
                    current = Math.Min(current + 1, count);
                    break;
                case "SkipBackward":
                    current = Math.Max(Math.Min(current - 1, count), Math.Min(1, count));
                    break;
            }
            SetPath(_live, target + ".CurrentIndex", current.ToString());
            events.Add(("MEDIA_PLAYER", $"STATUS_UPDATE,{connector},{Get(target + ".Status")},{current}"));
            return Done(cmd);
        }

        private static int NextNumber(IEnumerable<string> keys) =>
            keys.Select(k => int.TryParse(Regex.Match(k, @"\d+$").Value, out var n) ? n : 0).DefaultIfEmpty(0).Max() + 1;

        private static List<string> Done(string cmd, params string[] lines) => Done(cmd, (IEnumerable<string>)lines);

        private static List<string> Done(string cmd, IEnumerable<string> lines) => lines.Append("!Done " + cmd).ToList();

        private static List<string> Fail(string cmd, int code, string text) => new List<string> { $"!Error {code} : {text}", "!Failed " + cmd };

        private static string Unquote(string s) => s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"' ? s.Substring(1, s.Length - 2) : s;

        /// <summary>Splits function arguments (or a listing line) at commas outside double quotes; quotes are kept.</summary>
        private static List<string> SplitArgs(string text)
        {
            var result = new List<string>();
            if (text.Trim().Length == 0) return result;
            var current = new StringBuilder();
            var quoted = false;
            for (var i = 0; i < text.Length; i++)
            {
                var ch = text[i];
                if (quoted && ch == '\\' && i + 1 < text.Length) { current.Append(ch).Append(text[++i]); continue; }
                if (ch == '"') quoted = !quoted;
                if (ch == ',' && !quoted) { result.Add(current.ToString().Trim()); current.Clear(); }
                else current.Append(ch);
            }
            result.Add(current.ToString().Trim());
            return result;
        }
    }
}
