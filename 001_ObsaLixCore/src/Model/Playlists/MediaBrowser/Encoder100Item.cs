/*
 * Presents an encoder in the media browser and turns it into a queue item. Create attaches the
 * encoder and subscribes to its changes. This must happen before IsEncoding or IsEncodingActive is
 * read, since both dereference Encoder.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace ObsaLix.Core.Model.Playlists.MediaBrowser
{
    public class Encoder100Item : MediaBrowserItem
    {
        public Encoder100 Encoder { get; set; }

        #region Encoder100BrowserItem Properties

        public bool IsUsed
        {
            get
            {
                return !string.IsNullOrWhiteSpace(Name);
            }
        }

        public bool IsEncoding
        {
            get
            {
                // AwaitingConnection counts as encoding here, so this stays true from the wait for
                // a connection through live encoding. Both states also need the encoder to be
                // accessible.
                return (Encoder.State == Encoder100EncoderState.Encoding || Encoder.State == Encoder100EncoderState.AwaitingConnection) && Encoder.IsAccessible;
            }
        }

        public bool IsEncodingActive //The IsEncoding takes into consideration encoding and live until playout
        {
            get
            {
                return Encoder.State == Encoder100EncoderState.Encoding && Encoder.IsAccessible;
            }
        }
        #endregion

        #region Methods

        public Encoder100Item()
        {
        }

        public void Create(Encoder100 item)
        {
            Encoder = item;
            Encoder.PropertyChanged += Item_PropertyChanged;
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Changes to the four rate properties raise nothing. Any other encoder change
            // re-raises both computed flags, whose values depend on State and IsAccessible.
            var properties = e.PropertyName;
            switch (properties)
            {
                case "Bitrate":
                case "AverageBitrate":
                case "Framerate":
                case "AverageFramerate":
                    break;
                default:
                    RaisePropertyChanged("IsEncoding");
                    RaisePropertyChanged("IsEncodingActive");
                    break;
            }
        }

        public override IActiveQueueItem GetActiveQueueItem()
        {
            // Built as an IPStream item, so it carries that type's flags, with protocol not
            // editable, but its type is overwritten to Encoder100. The encoder URL becomes the
            // path.
            return new ActiveQueueItemIPStream
            {
                Name = Encoder.Name,
                Path = Encoder.URL,
                Duration = 0,
                ActiveItemType = Core.Model.Playlists.ActiveItemType.Encoder100
            };
        }
        #endregion
        #region Commands Methods (with confirm)
        public void Clear()
        {
        }
        #endregion
    }
}
