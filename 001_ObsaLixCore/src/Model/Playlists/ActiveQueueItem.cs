/*
 * Models one entry of the active queue and builds entries from two sources. Property values live
 * in the DaltalinBase store. The base constructor fills every field with a default, and subclasses
 * then override the type, the retries and the pause and edit flags. Entries come either from a
 * dragged media browser view model, through FromIPlaylistDroppable and the wrapped item's
 * GetActiveQueueItem, or from a device text line parsed by ActiveQueueItemFactory.Create. Equality
 * and hashing use index, name, duration, path and type, while ordering uses the index alone.
 */
using ObsaLix.Core;
using ObsaLix.Core.Extensions;
using ObsaLix.Core.Model;
using ObsaLix.Core.Model.Playlists;
using ObsaLix.Core.Providers;
using ObsaLix.Core.ViewModels.Dialogs.Playlists.MediaBrowser.MediaItemViewModels;
using System;
using System.Linq;
using System.Xml.Serialization;
using CUR = ObsaLix.Core.ViewModels.Dialogs.Playlists.MediaBrowser.MediaItemViewModels.IMediaBrowserItemViewModel;

namespace ObsaLix.Core.Model.Playlists
{
    public class ActiveQueueItemBase : DaltalinBase, IActiveQueueItem, IPlaylistDroppableItem, IEquatable<ActiveQueueItemBase>, IComparable<ActiveQueueItemBase>
    {
        public static string ActiveQueueItemNull = NULL;

        #region IPlaylistDroppableItem
        /// <summary>
        /// A media browser view model converts through its wrapped item's GetActiveQueueItem, which
        /// builds a fresh queue item. When that wrapped Item is null, the check falls through. An
        /// object that already is a queue item is returned as it is, and anything else gives null.
        /// </summary>
        public static IActiveQueueItem FromIPlaylistDroppable(IPlaylistDroppableItem item)
        {
            if (item is CUR)
            {
                var mediaBrowserItemViewModel = (item as CUR);
                if (mediaBrowserItemViewModel.Item != null)
                {
                    return mediaBrowserItemViewModel.Item.GetActiveQueueItem();
                }
            }
            if (item is IActiveQueueItem)
            {
                return item as IActiveQueueItem;
            }

            return null;
        }
        #endregion

        #region ActiveQueueItemBase Overrides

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
                return base.FullName;
            }
        }
        #endregion

        #region IActiveQueueItem
        [XmlIgnore]
        public bool CanPause { get; set; }

        [XmlIgnore]
        public bool CanEditRetries { get; set; }

        [XmlIgnore]
        public bool CanEditProtocol { get; set; }

        [XmlIgnore]
        public bool CanEditLowLatencyEnabled { get; set; }
        #endregion


        #region Methods
        public ActiveQueueItemBase()
            :base()
        {
            // These defaults are shared by every subclass. Subclass constructors run after this
            // one and replace the fields they need; for example, the IPStream item sets Retries to
            // 1.
            this.ActiveItemType = ActiveItemType.Image;
            this.Name = NULL;
            this.Duration = 0;
            this.Path = NULL;
            this.Protocol = ActiveQueueItemProtocol.Auto;
            this.Retries = 0;
            this.Status = ActiveQueueItemStatus.OK;
            this.ResultCode = 0;
            this.LowLatencyEnabled = false;
            // CanPause defaults to true. The IPStream, Encoder100 and playlist items turn it off.
            this.CanPause = true;
            this.CanEditRetries = false;
            this.CanEditProtocol = false;
            this.CanEditLowLatencyEnabled = false;
        }

        public IActiveQueueItem ShallowCopy<T>()
        {
            // T must be a type that ObjectCreator can build and that implements IActiveQueueItem.
            // Status, ResultCode and CanPause are not copied, so the copy keeps whatever T's
            // constructor set for them.
            var item = ObjectCreator.Create<T>() as IActiveQueueItem;
            item.Index = this.Index;
            item.ActiveItemType = this.ActiveItemType;
            item.Name = this.Name;
            item.Duration = this.Duration;
            item.Protocol = this.Protocol;
            item.Retries = this.Retries;
            item.LowLatencyEnabled = this.LowLatencyEnabled;
            item.Path = Path;

            item.CanEditRetries = CanEditRetries;
            item.CanEditProtocol = CanEditProtocol;
            item.CanEditLowLatencyEnabled = CanEditLowLatencyEnabled;

            return item;
        }
        #endregion

        #region IActiveQueueItem interface
        public int Index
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

        public string Name
        {
            get
            {
                return (string)GetValue();
            }
            set
            {
                SetValueNoTrackUndo(value);
            }
        }

        public string Path
        {
            get
            {
                return (string)GetValue();
            }
            set
            {
                SetValueNoTrackUndo(value);
            }
        }

        public long Duration
        {
            get
            {
                return (long)GetValue();
            }
            set
            {
                SetValueNoTrackUndo(value);
            }
        }

        public ActiveQueueItemProtocol Protocol
        {
            get
            {

                return (ActiveQueueItemProtocol)GetValue();
            }
            set
            {
                SetValueNoTrackUndo(value);
            }
        }

        public int Retries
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
        public ActiveQueueItemStatus Status
        {
            get
            {

                return (ActiveQueueItemStatus)GetValue();
            }
            set
            {
                SetValueNoTrackUndo(value);
            }
        }

        [XmlIgnore]
        public int ResultCode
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

        public bool LowLatencyEnabled
        {
            get
            {

                return (bool)GetValue();
            }
            set
            {
                SetValueNoTrackUndo(value);
            }
        }

        public ActiveItemType ActiveItemType
        {
            get
            {

                return (ActiveItemType)GetValue();
            }
            set
            {
                SetValueNoTrackUndo(value);
            }
        }
        #endregion

        #region URL Formatters
        [XmlIgnore]
        [InternalOnlyProperty]
        public virtual string UriHeader { get { return String.Empty; } }
        [XmlIgnore]
        [InternalOnlyProperty]
        public string FullPathEscaped
        {
            get
            {
                if (UriHeader != String.Empty)
                {
                    return UriHeader + Uri.EscapeUriString(Path).Replace(UriHeader, "");
                }
                else
                {
                    // With an empty header this is just the escaped Path. Uri.EscapeUriString
                    // throws ArgumentNullException when Path is null.
                    return UriHeader + Uri.EscapeUriString(Path);
                }    
            }
        }

        [XmlIgnore]
        [InternalOnlyProperty]
        public virtual string NameForAPI { get { return NULL; } }
        #endregion

        #region Overrides (ToString)
        public override string ToString()
        {
            // For example, this gives "clip.mp4 (Video)".
            return string.Format("{0} ({1})", Name, ActiveItemType);
        }
        #endregion
        #region IEquatable<ActiveQueueItemBase> implemenation
        
        /// <summary>
        /// Compares the same five fields that GetHashCode combines, so equal items hash alike.
        /// Status, Protocol, Retries, ResultCode and the flags are ignored.
        /// </summary>
        public bool Equals(ActiveQueueItemBase other)
        {
            if ((object)other == null)
            {
                return false;
            }

            return (other.Index == Index
                  && other.Name == Name
                  && other.Duration == Duration
                  && other.Path == Path
                  && other.ActiveItemType == ActiveItemType);
        }
        #endregion

        #region GetHashCode override
        public override int GetHashCode()
        {
            // XOR of the five field hashes. Name and Path must be non-null here.
            return
                 (Index.GetHashCode() ^
                  Name.GetHashCode() ^
                  Duration.GetHashCode() ^
                  Path.GetHashCode() ^
                  ActiveItemType.GetHashCode());
        }
        #endregion
        #region IComparable<ActiveQueueItemBase> implemenation
        /// <summary>
        /// Sorts by Index alone, so two items with the same Index compare as 0 even when Equals
        /// says they differ. A null other returns 1, which places null before every item.
        /// </summary>
        public int CompareTo(ActiveQueueItemBase other)
        {
            // Account for null and item having a different reference
            if ((object)other == null)
            {
                return 1;
            }
            else
            {
                return (Index.CompareTo(other.Index));
            }
        }
        #endregion
    }

    public static class ActiveQueueItemFactory
    {
        /// <summary>
        /// Parses one device line whose fields, in order, feed type, name, path, duration,
        /// protocol, retries, status, result code and low latency. Index comes from itemNumber, not
        /// from the line. Any failure, such as an unknown type name or fewer than nine fields, is
        /// caught and gives null.
        /// </summary>
        public static IActiveQueueItem Create(string line, int itemNumber)
        {
            // Strip the surrounding parentheses and split the line by commas
            var splitLine = line.Trim('(', ')').SplitCSV();            
            try
            {
                IActiveQueueItem outShortcode = null;
                string outName = ActiveQueueItemBase.NULL;

                // Enum.Parse throws for a name that is not in ActiveItemType. The default branch
                // therefore only receives names that parse but aren't listed here, such as
                // Playlist, which gives a plain ActiveQueueItemBase.
                switch ((ActiveItemType)Enum.Parse(typeof(ActiveItemType), splitLine[0]))
                {
                    case ActiveItemType.IPStream:
                        outShortcode = ObjectCreator.Create<ActiveQueueItemIPStream>();
                        // Stream and encoder names come from field 1 with the quotes removed.
                        outName = splitLine[1].Trim('"');
                        break;
                    case ActiveItemType.Encoder100:
                        outShortcode = ObjectCreator.Create<ActiveQueueItemEncoder100>();
                        outName = splitLine[1].Trim('"');
                        break;
                    case ActiveItemType.Text:
                    case ActiveItemType.Image:
                    case ActiveItemType.Video:
                        outShortcode = ObjectCreator.Create<ActiveQueueItemFile>();
                        // File items ignore field 1 and use the file name of the unescaped path.
                        // For example, "%2Fmedia%2Fclip.mp4" becomes "/media/clip.mp4" and then
                        // "clip.mp4".
                        outName = System.IO.Path.GetFileName(Uri.UnescapeDataString(splitLine[2].Trim('"')));
                        break;
                    default:
                        // Generic item
                        outShortcode = ObjectCreator.Create<ActiveQueueItemBase>();
                        break;
                }

                // The remaining fields are converted by the property store from text.
                // ActiveItemType is reapplied from field 0, so a Text line keeps Text even though
                // ActiveQueueItemFile starts as Image. Low latency is true only for "1".
                outShortcode.Index = itemNumber;
                (outShortcode as ActiveQueueItemBase).SetPropertyFromString("ActiveItemType", splitLine[0], throwException: false);
                (outShortcode as ActiveQueueItemBase).SetPropertyFromString("Name", outName, throwException: false);
                (outShortcode as ActiveQueueItemBase).SetPropertyFromString("Path", Uri.UnescapeDataString(splitLine[2].Trim('"')), throwException: false);
                (outShortcode as ActiveQueueItemBase).SetPropertyFromString("Duration", splitLine[3], throwException: false);
                (outShortcode as ActiveQueueItemBase).SetPropertyFromString("Protocol", splitLine[4], throwException: false);
                (outShortcode as ActiveQueueItemBase).SetPropertyFromString("Retries", splitLine[5], throwException: false);
                (outShortcode as ActiveQueueItemBase).SetPropertyFromString("Status", splitLine[6], throwException: false);
                (outShortcode as ActiveQueueItemBase).SetPropertyFromString("ResultCode", splitLine[7], throwException: false);
                (outShortcode as ActiveQueueItemBase).SetPropertyFromString("LowLatencyEnabled", splitLine[8].Equals("1") ? "true" : "false", throwException: false);

                return outShortcode;
            }
            catch  
            {
                // should not be reached. All lines have already been validated
                return null;
            }                   
        }
    }
}
