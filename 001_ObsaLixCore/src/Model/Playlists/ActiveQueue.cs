/*
 * Holds the playback state of one connector's active queue: resolution, play mode, start-up
 * action, player status, a 1-based current index and the ordered item list. The values live in the
 * DaltalinBase property store and are written with SetValueNoTrackUndo, so changes are not
 * recorded for undo. Device status arrives as strings through StatusUpdate, which also marks the
 * item being played. The queue is serialised as prefixed attributes on the owning node rather than
 * as its own element. FullName needs Connector to be set before it is read.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using ObsaLix.Core.Devices;
using ObsaLix.Core.Devices.CustomTypeConverters;
using ObsaLix.Core.Model.Playlists;
using ObsaLix.Core.Providers;

namespace ObsaLix.Core.Model.Playlists
{
    public class ActiveQueue : DaltalinBase
    {
        [XmlIgnore]
        [InternalOnlyProperty]
        public Media4KInputConnector Connector { get; set; }

        /// <summary>
        /// Backing list for Items. The property exposes this same instance and has no setter, so
        /// callers add and remove entries on it directly.
        /// </summary>
        private ObservableCollection<IActiveQueueItem> _items = new ObservableCollection<IActiveQueueItem>();

        public ActiveQueue()
        {
            SetValue(Model.Resolution.NullResolution, "Resolution", Operation.DefaultValue, true);
            SetValue(Model.Playlists.PlayMode.Single, "PlayMode", Operation.DefaultValue, true);
            // CurrentIndex starts at 1 because indices are 1-based, as CurrentItem expects.
            SetValue(1, "CurrentIndex", Operation.DefaultValue, true);
        }

        public void StatusUpdate(string status, string currentIndex)
        {
            // Passing false asks the store not to throw when a string can't be converted.
            SetPropertyFromString("Status", status, false);
            SetPropertyFromString("CurrentIndex", currentIndex, false);

            // Status is read back after the conversion, so this check uses the value just stored.
            if (Status == PlayerStatus.Playing)
            {
                // When the status is Playing, currentIndex must hold integer text, since int.Parse
                // throws FormatException otherwise. Matching is by each item's Index property, not
                // by list position, so "2" marks the item whose Index is 2 as OK.
                int ci = int.Parse(currentIndex);

                var itemToPlay = Items.FirstOrDefault(i => i.Index == ci);
                if (itemToPlay != null)
                {
                    itemToPlay.Status = ActiveQueueItemStatus.OK;
                }
            }
        }

        public override void OnSerialise(XElement node, ISerializeManager manager)
        {
            // The base writes into a throwaway element so that only its attributes are taken. Any
            // child elements it adds are dropped.
            var nodeCopy = new XElement("ActiveQueue");
            base.OnSerialise(nodeCopy, manager);
            foreach (var att in nodeCopy.Attributes())
            {
                // Each attribute gets the prefix "ActiveQueue.", so PlayMode becomes
                // "ActiveQueue.PlayMode" and sits beside the connector's own attributes on the
                // same node.
                node.Add(new XAttribute("ActiveQueue." + att.Name.ToString(), att.Value));
            }
        }

        [XmlIgnore]
        [InternalOnlyProperty]
        public override string Alias
        {
            get
            {
                return base.Alias;
            }
            set
            {
                base.Alias = value;
            }
        }

        [XmlIgnore]
        [InternalOnlyProperty]
        public override string FullName
        {
            get
            {
                // Throws if Connector is null. For a connector whose FullName is "X", this gives
                // "X.ActiveQueue".
                return Connector.FullName + ".ActiveQueue";
            }
            set
            {
            }
        }

        /// <summary>
        /// Set of items of Resolution
        /// </summary>
        [XmlIgnore]
        [PropertyTypeConverter(typeof(ReferencedResolutionTypeConverter))]
        public Resolution Resolution
        {
            get
            {
                return (Resolution)GetValue();
            }
            set
            {
                SetValueNoTrackUndo(value);
            }
        }

        /// <summary>
        /// Step with list of items
        /// </summary>
        [XmlIgnore]
        public PlayMode PlayMode
        {
            get
            {
                return (PlayMode)GetValue();
            }
            set
            {
                SetValueNoTrackUndo(value);
                // IsRepeatEnabled is computed from PlayMode, so its change has to be raised here
                // by hand for bindings to refresh.
                RaisePropertyChanged("IsRepeatEnabled");
            }
        }

        [XmlIgnore]
        [InternalOnlyProperty]
        public bool IsRepeatEnabled
        {
            get
            {
                return PlayMode == Model.Playlists.PlayMode.Repeat;
            }
            set
            {
                // Clearing the flag always yields Single, so any play mode other than Repeat is
                // replaced by Single.
                PlayMode = value ? Model.Playlists.PlayMode.Repeat : Model.Playlists.PlayMode.Single;
            }
        }

        /// <summary>
        /// Status ACTIVE (Playing, Stopped, PlayPaused, HoldingOnLastFrame, HoldingOnFirstFrame, FreezingOnFrame)
        /// </summary>
        [XmlIgnore]
        [DeviceReadOnlyProperty]
        public PlayerStatus Status
        {
            get
            {
                return (PlayerStatus)GetValue();
            }
            set
            {
                SetValueNoTrackUndo(value);
            }
        }

        /// <summary>
        /// Action on start-up
        /// </summary>
        [XmlIgnore]
        public PlayOnStartup PlayOnStartup
        {
            get
            {
                return (PlayOnStartup)GetValue();
            }
            set
            {
                SetValueNoTrackUndo(value);
            }
        }


        /// <summary>
        /// Current Video Index
        /// </summary>
        [XmlIgnore]
        [DeviceReadOnlyProperty]
        public int CurrentIndex
        {
            get
            {
                return (int)GetValue();
            }
            set
            {
                SetValueNoTrackUndo(value);
            }
        }

        [XmlIgnore]
        [InternalOnlyProperty]
        public IActiveQueueItem CurrentItem
        {
            get
            {
                // If _items is length 0 or zero index then return null, else 
                // 1st value returned represents the 1st item, NOT the 0th
                if (this.Items.Count == 0 || (CurrentIndex < 1 || CurrentIndex > this.Items.Count))
                {
                    return null;
                }
                else
                {
                    // For example, with 3 items and CurrentIndex 3 this returns Items[2], while
                    // CurrentIndex 0 or 4 returns null.
                    return this.Items[CurrentIndex - 1];
                }
            }
        }

        [XmlIgnore]
        [DeviceReadOnlyProperty]
        public ObservableCollection<IActiveQueueItem> Items { get { return _items; } }

    }
}
