/*
 * Represents a numbered playlist with a name, slot and resolution held in the base store, plus an
 * in-memory list of queue items. FullName is derived from Number. Clear reverts the stored values
 * to their defaults and empties Items. OnSerialise writes the base output first and then one
 * PlaylistItem child element per item, in list order.
 */
using System;
using System.Diagnostics;
using ObsaLix.Core.Devices;
using CustomTypeConverters = ObsaLix.Core.Devices.CustomTypeConverters;
using ObsaLix.Core.Extensions;
using System.Xml.Serialization;
using System.Xml.Linq;
using System.Collections.ObjectModel;
using ObsaLix.Core.Model.Playlists;

namespace ObsaLix.Core.Model
{
    [DebuggerDisplay("{FullName} {Name} ")]
    public class Playlist : DaltalinBase, IXmlableOverride
    {
        /// <summary>
        /// Number 2 formats as "Playlists.Playlist2".
        /// </summary>
        public static readonly string NameFormat = "Playlists.Playlist{0}";

        /// <summary>
        /// The collection instance is never replaced, since Clear empties it in place, so
        /// subscribers to its change events stay attached.
        /// </summary>
        [XmlIgnore]
        [InternalOnlyProperty]
        public ObservableCollection<IActiveQueueItem> Items { get; private set; } = new ObservableCollection<IActiveQueueItem>();

        [InternalOnlyProperty]
        [XmlIgnore]
        public override string Alias { get { return base.Alias; } set { base.Alias = value; } }

        [InternalOnlyProperty]
        [XmlIgnore]
        public override string FullName { get { return String.Format(NameFormat, Number); } }

        [DeviceReadOnlyProperty]
        [SerializationOrder(1)]
        public int Number
        {
            get { return (int)GetValue("Number"); }
            set { SetValueNoTrackUndo( value, "Number"); }
        }

        public String Name
        {
            get { return (string)GetValue("Name"); }
            set { SetValueNoTrackUndo( value, "Name"); }
        }

        public string Slot
        {
            get { return (string)GetValue("Slot"); }
            set { SetValueNoTrackUndo( value, "Slot"); }
        }

        /// <summary>
        /// The resolution is converted through ReferencedResolutionTypeConverter.
        /// </summary>
        [CustomTypeConverters.PropertyTypeConverter(typeof(CustomTypeConverters.ReferencedResolutionTypeConverter))]
        public Resolution Resolution
        {
            get { return (Resolution)GetValue("Resolution"); }
            set { SetValueNoTrackUndo( value, "Resolution"); }
        }


        [XmlIgnore]
        [InternalOnlyProperty]
        public bool HasUnsavedChanges { get; set; }

        public Playlist()
        {
            this.SetValue(String.Empty, "Name", defaultValue: true);
            // Slot defaults to DaltalinBase.NULL and Resolution to Resolution.NullResolution.
            this.SetValue(DaltalinBase.NULL, "Slot", defaultValue: true);
            this.SetValue(Resolution.NullResolution, "Resolution", defaultValue: true);
        }

        /// <summary>
        /// Number is kept, so FullName is unchanged after clearing.
        /// </summary>
        public void Clear()
        {
            RevertToDefaults("Name");
            RevertToDefaults("Slot");
            RevertToDefaults("Resolution");
            Items.Clear();
        }

        public override void OnSerialise(System.Xml.Linq.XElement node, ISerializeManager manager)
        {
            base.OnSerialise(node, manager);
            
            // Each item must derive from ActiveQueueItemBase, because the as-cast otherwise yields
            // null and the call on it throws NullReferenceException.
            foreach(IActiveQueueItem item in Items)
            {
                var tagName = "PlaylistItem";

                var itemNode = new XElement(tagName);
                node.Add(itemNode);

                (item as ActiveQueueItemBase).OnSerialise(itemNode, manager);
            }
        }

        /// <summary>
        /// Passes straight to the base; this override itself reads no PlaylistItem elements into
        /// Items.
        /// </summary>
        public override void OnDeserialise(XElement node, ISerializeManager manager, params object[] parameters)
        {
            base.OnDeserialise(node, manager, parameters);
        }
    }
}
