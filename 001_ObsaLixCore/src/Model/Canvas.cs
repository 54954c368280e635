/*
 * Models a numbered canvas that owns a list of windows and a list of layouts, plus audio and
 * cut-to-black settings kept through GetValue/SetValue. Canvas.Create builds both collections
 * through the configuration's ModelBuilder and passes the canvas itself, so each collection can
 * stamp it on the items it receives. An item entering either collection gets its Canvas set to the
 * owner. An item leaving is pointed at the shared Canvas.NoCanvas rather than null. OnDeserialise
 * then fills the collections by matching names from XML attributes against the configuration's
 * existing windows and layouts.
 */
using System;
using System.Linq;
using ObsaLix.Core.MVVM;
using ObsaLix.Core.Devices;
using MvvmCross.Platform;
using System.Xml.Serialization;
using System.Xml.Linq;
using ObsaLix.Core.Devices.CustomTypeConverters;
using System.Text.RegularExpressions;

namespace ObsaLix.Core.Model
{
    public class CanvasWindowCollection : VersionedObservableNotifiableCollection<Window>
    {
        public Canvas Canvas { get; set; }
        /// <summary>
        /// Receives the owner and configuration that Canvas.Create passes in its anonymous object.
        /// Until this runs, Canvas is null and inserted windows get a null Canvas.
        /// </summary>
        public void Create(Canvas canvas, CORIOmaster configuration)
        {
            Canvas = canvas;
            Configuration = configuration;
        }

        protected override void OnInsertItem(int index, Window item)
        {
            item.Canvas = Canvas;
        }

        protected override void OnRemoveItem(int index)
        {
            this[index].Canvas = Canvas.NoCanvas;
        }

        /// <summary>
        /// Sorts from a snapshot taken before Clear, so no window is lost. Re-adding through Add
        /// runs OnInsertItem again, which re-stamps the owning canvas. OrderBy is stable, so
        /// windows with equal keys keep their previous relative order.
        /// </summary>
        public void Sort<TKey>(Func<Window, TKey> keySelector)
        {
            var items = this.OrderBy<Window, TKey>(keySelector).ToList();
            this.Clear();
            foreach (var item in items)
            {
                this.Add(item);
            }
        }
    }

    public class CanvasLayoutCollection : VersionedObservableNotifiableCollection<Layout>
    {
        public Canvas Canvas { get; set; }
        public void Create(Canvas canvas, CORIOmaster configuration)
        {
            Canvas = canvas;
            Configuration = configuration;
        }
        protected override void OnInsertItem(int index, Layout item)
        {
            item.Canvas = Canvas;
        }

        protected override void OnRemoveItem(int index)
        {
            this[index].Canvas = Core.Model.Canvas.NoCanvas;
        }
    }

    public class Canvas : DaltalinBase, IXmlableOverride
    {
        public static readonly string NameFormat = "Canvas{0}";
        public override string FullName
        {
            get { return string.Format(NameFormat, Number); }
            set
            {
                // Takes the first run of digits anywhere in the name, so "Canvas12" sets Number to
                // 12. A name with no digits leaves Number unchanged, and a digit run too long for
                // int makes int.Parse throw.
                var match = Regex.Match(value, string.Format("(?<NUMBER>\\d+)"));
                if (match.Success) { Number = int.Parse(match.Groups["NUMBER"].Value); }
            }
        }
        /// <summary>
        /// The setter raises FullName's change notification only when SetValue returns true, since
        /// FullName is derived from Number.
        /// </summary>
        [XmlIgnore]
        [InternalOnlyProperty]
        public int Number { get { return (int)GetValue(); } set { if (SetValue(value)) RaisePropertyChanged(() => FullName); } }

        [DeviceReadOnlyProperty]
        [PropertyTypeConverter(typeof(WindowListToStringListTypeConverter))]
        public CanvasWindowCollection WindowList { get; private set; }

        [DeviceReadOnlyProperty]
        [PropertyTypeConverter(typeof(LayoutListToStringListTypeConverter))]
        public CanvasLayoutCollection LayoutList { get; private set; }

        [PropertyTypeConverter(typeof(StbdNameToIntTypeConverter))]
        [DeviceReadOnlyProperty]
        public int StbdCurrent { get { return (int)GetValue(); } set { SetValue(value); } }

        [XmlIgnore]
        [InternalOnlyProperty]
        public CutToBlack CutToBlack { get { return (CutToBlack)GetValue(); } set { SetValue(value); } }

        public virtual CanvasAudioMode AudioMode { get { return (CanvasAudioMode)GetValue(); } set { SetValue(value); } }
        public virtual AudioMute AudioMute { get { return (AudioMute)GetValue(); } set { SetValue(value); } }
        public virtual int AudioVolume { get { return (int)GetValue(); } set { SetValue(value); } }
        [PropertyTypeConverter(typeof(ReferencedInputTypeConverter))]
        public virtual InputConnector AudioSource { get { return (InputConnector)GetValue(); } set { SetValue(value); } }
        [PropertyTypeConverter(typeof(WindowNameToIntTypeConverter))]
        public virtual int AudioFollowWindow { get { return (int)GetValue(); } set { SetValue(value); } }
        
        /// <summary>
        /// Registers starting values under Operation.DefaultValue: audio mode FromSource, unmuted,
        /// volume 100, no audio source connector, follow-window 0 and cut-to-black off.
        /// </summary>
        public Canvas()
        {
            SetValue(CanvasAudioMode.FromSource, "AudioMode", Operation.DefaultValue, true);
            SetValue(AudioMute.Off, "AudioMute", Operation.DefaultValue, true);
            SetValue(InputConnector.NoInputConnector, "AudioSource", Operation.DefaultValue, true);
            SetValue(100, "AudioVolume", Operation.DefaultValue, true);
            SetValue(0, "AudioFollowWindow", Operation.DefaultValue, true);
            SetValue(CutToBlack.Off, "CutToBlack", Operation.DefaultValue, true);
        }

        /// <summary>
        /// Must run before OnDeserialise. WindowList and LayoutList have private setters and are
        /// assigned only here, so adding to them earlier hits null.
        /// </summary>
        public void Create(CORIOmaster configuration, int number)
        {
            Configuration = configuration;
            Number = number;
            WindowList = Configuration.ModelBuilder.Create<CanvasWindowCollection>(new { canvas = this, configuration });
            LayoutList = Configuration.ModelBuilder.Create<CanvasLayoutCollection>(new { canvas = this, configuration });
           
        }

        public static readonly Canvas NoCanvas = new NoCanvas();

        public override void OnDeserialise(XElement node, ISerializeManager manager, params object[] parameters)
        {
            base.OnDeserialise(node, manager, parameters);
            // parameters[0] is expected to be the CORIOmaster. Anything else leaves configuration
            // null, and the lookup throws once either attribute is present.
            var configuration = parameters[0] as CORIOmaster;
            var windowlist = node.Attribute("WindowList");
            if (windowlist != null)
            {
                // The attribute is a comma-separated name list, trimmed per entry. Windows are
                // added in configuration.Windows order, not attribute order, and unknown names are
                // ignored. For example, "Window2, Window1, Bogus" adds Window1 then Window2 if
                // that is the order in which the configuration lists them.
                var windowNames = windowlist.Value.Split(',').Select(w => w.Trim());
                foreach (var window in configuration.Windows.Where(w => windowNames.Contains(w.FullName)))
                {
                    WindowList.Add(window);
                }
            }
            var layoutlist = node.Attribute("LayoutList");
            if (layoutlist != null)
            {
                var layoutNames = layoutlist.Value.Split(',').Select(w => w.Trim());
                // Layouts follow the same rule: they are matched by FullName and added in
                // configuration.Layouts order.
                foreach (var layout in configuration.Layouts.Where(l => layoutNames.Contains(l.FullName)))
                {
                    LayoutList.Add(layout);
                }
            }
        }

    }





}
