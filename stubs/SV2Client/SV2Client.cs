// Stands in for SV2Client (the Encoder100 SDK's unit access): UnitAccess with its unit monitor and Maevex
// controller. The units are held in memory: TryAddUnitAsync adds one, and the controller changes them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Maevex.Types;

namespace SV2Client
{
    public enum UnitURN
    {
        Maevex1
    }

    [Flags]
    public enum UnitCapabilities
    {
        Encoder = 1
    }

    public enum UnitSnapshotProgressType
    {
        Added,
        Updated
    }

    public class UnitSnapshot
    {
        public object Context { get; set; }
        public UnitURN Urn { get; set; }
        public UnitCapabilities Capabilities { get; set; }
        public string Uuid { get; set; }
        public Uri Uri { get; set; }
        /// <summary>The unit's admin password; a new unit has its default one.</summary>
        internal string Password { get; set; } = "<default-device-password>";
    }

    public class UnitProgressSnapshot
    {
        public UnitSnapshotProgressType ProgressType { get; set; }
        public UnitSnapshot Snapshot { get; set; }
    }

    public class UserPrivileges
    {
        public bool IsAdmin { get; set; }
    }

    public class UnitAccess : IDisposable
    {
        public static UnitAccess Instance { get; } = new UnitAccess();

        public UnitMonitor Monitor { get; } = new UnitMonitor();

        public MaevexController MaevexController { get; }

        /// <summary>The password the controller's calls are made with.</summary>
        public string MaevexPassword { get; set; }

        private UnitAccess()
        {
            MaevexController = new MaevexController(this);
        }

        public Task StartMonitoringAsync(CancellationToken ct = default(CancellationToken))
        {
            Monitor.Start();
            return Task.CompletedTask;
        }

        public Task StopMonitoringAsync(CancellationToken ct)
        {
            Monitor.IsMonitoring = false;
            return Task.CompletedTask;
        }

        /// <summary>Stops monitoring and drops the progress listeners; the units stay known.</summary>
        public void Dispose()
        {
            Monitor.IsMonitoring = false;
            Monitor.Listeners.Clear();
        }
    }

    public class UnitMonitor
    {
        private readonly List<UnitSnapshot> _units = new List<UnitSnapshot>();
        internal readonly List<IProgress<UnitProgressSnapshot>> Listeners = new List<IProgress<UnitProgressSnapshot>>();
        internal bool IsMonitoring;

        public IEnumerable<UnitSnapshot> Units
        {
            get { lock (_units) return _units.ToList(); }
        }

        public void RegisterProgress(IProgress<UnitProgressSnapshot> progress)
        {
            Listeners.Add(progress);
        }

        public void UnregisterProgress(IProgress<UnitProgressSnapshot> progress)
        {
            Listeners.Remove(progress);
        }

        /// <summary>Starts reporting, first with an Added report for every known unit.</summary>
        internal void Start()
        {
            IsMonitoring = true;
            foreach (var unit in Units)
                Report(UnitSnapshotProgressType.Added, unit);
        }

        internal void Report(UnitSnapshotProgressType type, UnitSnapshot unit)
        {
            if (!IsMonitoring)
                return;
            foreach (var listener in Listeners.ToList())
                listener.Report(new UnitProgressSnapshot { ProgressType = type, Snapshot = unit });
        }

        internal UnitSnapshot Find(string uuid)
        {
            return Units.FirstOrDefault(u => u.Uuid == uuid);
        }

        /// <summary>
        /// Adds an encoder unit at the address, with empty encoder settings and its EDID, unless one is known
        /// there already; false then.
        /// </summary>
        public Task<bool> TryAddUnitAsync(UnitURN urn, Uri uri, CancellationToken ct)
        {
            UnitSnapshot unit;
            lock (_units)
            {
                if (_units.Any(u => u.Uri == uri))
                    return Task.FromResult(false);
                unit = new UnitSnapshot
                {
                    Urn = urn,
                    Uri = uri,
                    Uuid = Guid.NewGuid().ToString(),
                    Capabilities = UnitCapabilities.Encoder,
                    Context = new ContextData { Settings = new EncoderSettingsData { HdmiInEdid = EncoderEdid() } }
                };
                _units.Add(unit);
            }
            Report(UnitSnapshotProgressType.Added, unit);
            return Task.FromResult(true);
        }

        /// <summary>
        /// The EDID an Encoder100 unit offers on its HDMI input: 128 bytes whose manufacturer ID (bytes 8 and 9,
        /// three 5-bit letters) is the encoder maker's "TVO", which the client checks before it takes a unit.
        /// </summary>
        private static byte[] EncoderEdid()
        {
            var edid = new byte[128];
            var id = ('T' - 'A' + 1) << 10 | ('V' - 'A' + 1) << 5 | ('O' - 'A' + 1);
            edid[8] = (byte)(id >> 8);
            edid[9] = (byte)id;
            return edid;
        }

        public Task RemoveUnitAsync(string uuid, CancellationToken ct)
        {
            lock (_units)
                _units.RemoveAll(u => u.Uuid == uuid);
            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// Controller calls on a unit, made with UnitAccess.MaevexPassword; an unknown unit or a wrong
    /// password fails the call.
    /// </summary>
    public class MaevexController
    {
        private readonly UnitAccess _access;

        internal MaevexController(UnitAccess access)
        {
            _access = access;
        }

        private Result Check(string uuid, string password, out UnitSnapshot unit)
        {
            unit = _access.Monitor.Find(uuid);
            if (unit == null)
                return new Result { Source = uuid, Value = "UnitNotFound" };
            if (unit.Password != password)
                return new Result { Source = uuid, Value = "AccessDenied" };
            return new Result { IsSuccess = true, Source = uuid, Value = "Ok" };
        }

        public Task<Tuple<List<Result>>> SetSettingsAsync(string uuid, Uri uri, EncoderSettingsData settings, CancellationToken ct)
        {
            var result = Check(uuid, _access.MaevexPassword, out var unit);
            if (result.IsSuccess)
            {
                ((ContextData)unit.Context).Settings = settings.DeepClone();
                // The monitor reports a known unit whose settings changed as Added, as Start does for every known unit.
                _access.Monitor.Report(UnitSnapshotProgressType.Added, unit);
            }
            return Task.FromResult(Tuple.Create(new List<Result> { result }));
        }

        public Task<UserPrivileges> GetUserPrivilegesAsync(string uuid, Uri uri, CancellationToken ct)
        {
            return Task.FromResult(new UserPrivileges { IsAdmin = Check(uuid, _access.MaevexPassword, out _).IsSuccess });
        }

        public Task<Result> ChangeDevicePasswordAsync(string uuid, Uri uri, string oldPassword, string newPassword, CancellationToken ct)
        {
            var result = Check(uuid, oldPassword, out var unit);
            if (result.IsSuccess)
                unit.Password = newPassword;
            return Task.FromResult(result);
        }

        public Task<Result> RebootAsync(string uuid, Uri uri, CancellationToken ct)
        {
            return Task.FromResult(Check(uuid, _access.MaevexPassword, out _));
        }
    }
}
