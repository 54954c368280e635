/*
 * Describes a 4K media input connector that owns an active queue and a list of resolutions. The
 * constructor sets the window quality values, and Create later wires in the configuration, builds
 * the ActiveQueue and picks its default resolution. The ActiveQueue is then included when changes
 * are accepted, written during changes-only serialisation, and read back from a child element
 * during deserialisation. Create must run first, since those steps use ActiveQueue without a null
 * check.
 */
using ObsaLix.Core.Devices;
using ObsaLix.Core.Model.Playlists;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace ObsaLix.Core.Model
{
    public class Media4KInputConnector : VideoInputConnector
    {
        public Media4KInputConnector()
        {
            this.DesiredWindowQuality = 2048;
            this.BestWindowQuality = 4096;
        }

        /// <summary>
        /// Setups the default initial values for a source input.
        /// Usually called by CORIOmaster after creation.
        /// </summary>
        /// <param name="configuration">The CORIOmaster instance.</param>
        public void Create(CORIOmaster configuration)
        {
            // Configuration has to be set before the next line, which reads it both for the model
            // builder and as a constructor argument.
            base.Configuration = configuration;
            this.ActiveQueue = this.Configuration.ModelBuilder.Create<ActiveQueue>(new { this.Configuration, Input = this });
            this.Resolutions = this.Configuration.Resources.Resolutions;
            // The lookup is an exact name match against "1920x1080p60"; if no resolution has that
            // name, the queue falls back to Resolution.NullResolution instead of null.
            var defaultResolution = this.Configuration.Resources.Resolutions.FirstOrDefault(r => r.Name == this.DefaultResolution);
            this.ActiveQueue.Resolution = defaultResolution ?? Resolution.NullResolution;
        }

        /// <summary>
        /// ActiveQueue stays null until Create runs, so calling this earlier throws.
        /// </summary>
        public override void AcceptChanges()
        {
            base.AcceptChanges();
            this.ActiveQueue.AcceptChanges();
        }

        private IEnumerable<Resolution> _resolutions;
        /// <summary>
        /// The setter always raises PropertyChanged, even when the same sequence is assigned again.
        /// </summary>
        [InternalOnlyProperty][XmlIgnore] public virtual IEnumerable<Resolution> Resolutions { get => _resolutions;
            set
            {
                _resolutions = value;
                this.RaisePropertyChanged(nameof(Resolutions));
            }
        }

        [InternalOnlyProperty][XmlIgnore] public override string DefaultEquipmentName { get; } = "Default 16:9 Source";

        [InternalOnlyProperty]
        [XmlIgnore]
        protected virtual string DefaultResolution { get => "1920x1080p60"; }

        public int AnH_Offset { get => (int)this.GetValue(nameof(AnH_Offset));
            set => this.SetValue(value, nameof(AnH_Offset));
        }
        public int AnV_Offset { get => (int)this.GetValue(nameof(AnV_Offset));
            set => this.SetValue(value, nameof(AnV_Offset));
        }

        private ActiveQueue _activeQueue;
        [InternalOnlyProperty]
        [XmlIgnore]
        public ActiveQueue ActiveQueue { get => _activeQueue; private set => _activeQueue = value; }

        /// <summary>
        /// The queue is only read when the node has an ActiveQueue child element; otherwise it
        /// keeps its current state.
        /// </summary>
        public override void OnDeserialise(XElement node, ISerializeManager manager, params object[] parameters)
        {
            base.OnDeserialise(node, manager, parameters);
            if (node.Element(nameof(ActiveQueue)) != null)
            {
                this.ActiveQueue.OnDeserialise(node.Element(nameof(ActiveQueue)), manager, parameters);
            }
        }

        /// <summary>
        /// ActiveQueue is written only in ChangesOnly synchronisation mode; in any other mode only
        /// the base properties are written.
        /// </summary>
        public override void OnSerialise(XElement node, ISerializeManager manager)
        {
            base.OnSerialise(node, manager);
            if (manager.SynchronizationMode == SynchronizationMode.ChangesOnly)
            {
                this.ActiveQueue.OnSerialise(node, manager);
            }
        }
    }
}
