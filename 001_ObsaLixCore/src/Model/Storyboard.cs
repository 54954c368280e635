/*
 * Models a numbered storyboard with a name, a canvas, keyframe animations and regions, and drives
 * them from an animation clock. Create must run first: it sets Configuration, builds and
 * subscribes to the clock, reads the keyframe limits and builds the animation collection, and
 * until then Clock and Animations are null. A CurrentTime change on the clock runs Evaluate, which
 * evaluates the animations and then applies each region. Change tracking adds a CRC16 over the
 * name, canvas and keyframe text, stored by AcceptChanges and compared by HasChanges.
 * Serialisation writes animations as flat keyframe elements plus region elements, and
 * deserialisation rebuilds both.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using System.Xml.Serialization;
using ObsaLix.Core.Devices;
using ObsaLix.Core.Devices.CustomTypeConverters;
using ObsaLix.Core.Extensions;
using ObsaLix.Core.Model.Animations;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;

namespace ObsaLix.Core.Model
{
    [DebuggerDisplay("{FullName} {Name} {Animations.Count}/{MaxKeyframesPerStoryboard}")]
    public class Storyboard : DaltalinBase
    {
        /// <summary>
        /// Pattern behind FullName: Number 3 gives "Stbds.Stbd3".
        /// </summary>
        public static readonly string NameFormat = "Stbds.Stbd{0}";
        public static readonly string AliasNameFormat = "Stbd{0}";
        /// <summary>
        /// Shared instance, created once with FullName "NULL".
        /// </summary>
        public static readonly Storyboard NullStoryboard = new NullStoryboard() {FullName = "NULL"};
        private int _number;
        private string _name = string.Empty;
        /// <summary>
        /// Starts as Canvas.NoCanvas, and Clear restores that value.
        /// </summary>
        private Canvas _canvas = Canvas.NoCanvas;
        private StoryboardAnimationCollection _animations;

        private ObservableNotifiableCollection<StoryboardRegion> _regions =
            new ObservableNotifiableCollection<StoryboardRegion>();

        private int _keyframesMaximum;
        private int _maxKeyframesPerProperty;

        private AnimationClock _clock;
        /// <summary>
        /// Reused by every Evaluate call to time the run for the trace output.
        /// </summary>
        private Stopwatch _sw = new Stopwatch();

        #region Model Editor Selection

        /// <summary>
        /// selected keyframe animation.
        /// 
        /// This property is not serialised or persisted into a model file
        /// </summary>
        [XmlIgnore, InternalOnlyProperty]
        public IKeyFrameAnimation SelectedKeyframeAnimation { get; set; }

        /// <summary>
        /// selected keyframe
        /// 
        /// This property is not serialised or persisted into a model file
        /// </summary>
        [XmlIgnore, InternalOnlyProperty]
        public object SelectedKeyFrame { get; set; }

        #endregion Model Editor Selection

        /// <summary>
        /// Derived from Number, so 3 gives "Stbd3"; the empty setter drops assigned values so the
        /// alias cannot drift from Number.
        /// </summary>
        [XmlIgnore, InternalOnlyProperty]
        public override string Alias
        {
            get { return string.Format(AliasNameFormat, Number); }
            set { }
        }

        #region Properties

        [InternalOnlyProperty]
        public override string FullName
        {
            get { return string.Format(NameFormat, Number); }
            // Takes the first run of digits anywhere in the value, so "Stbds.Stbd12" sets Number
            // to 12; a value without digits leaves Number unchanged.
            set
            {
                var match = Regex.Match(value, string.Format(@"(?<NUMBER>\d+)"));

                if (match.Success)
                {
                    Number = int.Parse(match.Groups["NUMBER"].Value);
                }
            }
        }

        [XmlIgnore, InternalOnlyProperty]
        public int Number
        {
            get { return _number; }
            set
            {
                // FullName is computed from Number, so a change here is also announced as a
                // FullName change.
                if (Set(ref _number, value))
                {
                    RaisePropertyChanged("FullName");
                }
            }
        }

        [PropertyTypeConverter(typeof(QuoteStringTypeConverter))]
        public string Name
        {
            get { return _name; }
            set { Set(ref _name, value); }
        }

        [XmlIgnore, InternalOnlyProperty]
        public bool IsDefined
        {
            // True when Name is neither null nor empty.
            get { return !string.IsNullOrEmpty(Name); }
        }

        [PropertyTypeConverter(typeof(ReferencedCanvasTypeConverter))]
        public Canvas Canvas
        {
            get { return _canvas; }
            set { Set(ref _canvas, value); }
        }

        [XmlIgnore, InternalOnlyProperty]
        public StoryboardAnimationCollection Animations
        {
            get { return _animations; }
        }

        [XmlIgnore, InternalOnlyProperty]
        public ObservableNotifiableCollection<StoryboardRegion> Regions
        {
            get { return _regions; }
        }

        /// <summary>
        /// Filled from the system settings in Create; it is not serialised.
        /// </summary>
        [XmlIgnore, InternalOnlyProperty]
        public int MaxKeyframesPerStoryboard
        {
            get { return _keyframesMaximum; }
            private set { Set(ref _keyframesMaximum, value); }
        }

        [XmlIgnore, InternalOnlyProperty]
        public int MaxKeyframesPerProperty
        {
            get { return _maxKeyframesPerProperty; }
            private set { Set(ref _maxKeyframesPerProperty, value); }
        }

        [XmlIgnore, InternalOnlyProperty]
        public AnimationClock Clock
        {
            get { return _clock; }
            set { Set(ref _clock, value); }
        }

        #endregion Properties

        #region Constructor

        public Storyboard()
        {
        }

        /// <summary>
        /// Each enumeration builds new Keyframe objects, so edits made to them do not reach the
        /// animations. Target object and property come from the owning animation; key time, type
        /// and the value as text come from the keyframe.
        /// </summary>
        [XmlIgnore, InternalOnlyProperty]
        public IEnumerable<Keyframe> FlattenedKeyframes
        {
            get
            {
                foreach (var storyboardAnimation in Animations)
                {
                    foreach (IKeyFrame keyframeBase in storyboardAnimation.Keyframes)
                    {
                        var keyframe = this.Configuration.ModelBuilder.Create<Keyframe>(new { Configuration });
                        keyframe.TargetObject = storyboardAnimation.TargetObject;
                        keyframe.TargetProperty = storyboardAnimation.TargetProperty;
                        keyframe.KeyTime = keyframeBase.KeyTime;
                        keyframe.KeyFrameType = keyframeBase.KeyFrameType;
                        keyframe.Value = (keyframeBase as DaltalinBase).GetPropertyAsString("Value");

                        yield return keyframe;
                    }
                }
            }
        }

        /// <summary>
        /// Yields the keyframe objects themselves, not copies, in animation order and then keyframe
        /// order.
        /// </summary>
        [XmlIgnore, InternalOnlyProperty]
        public IEnumerable<IKeyFrame> FlattenedIKeyFrames
        {
            get
            {
                foreach (var storyboardAnimation in Animations)
                {
                    foreach (IKeyFrame keyframeBase in storyboardAnimation.Keyframes)
                    {
                        yield return keyframeBase;
                    }
                }
            }
        }

        /// <summary>
        /// Checksum recorded by AcceptChanges; HasChanges compares it with a freshly generated one.
        /// </summary>
        [XmlIgnore, InternalOnlyProperty]
        public int Hash { get; set; }

        /// <summary>
        /// Builds one string from the name, the canvas full name and, for each keyframe,
        /// "(target.property,keytime,value,type)", then takes a CRC16 of its UTF-8 bytes. Order
        /// matters: the same keyframes in another animation order give another string, so usually
        /// another hash. A null canvas appends nothing.
        /// </summary>
        public int GenerateHash()
        {
            var sb = new StringBuilder();
            sb.Append(Name);
            sb.Append(Canvas?.FullName);

            foreach (IKeyFrameAnimation animation in Animations)
            {
                // Animations that are not DaltalinBase give null here, and reading their target
                // properties fails once they have any keyframes.
                var daltalinSourceObj = animation as DaltalinBase;

                foreach (DaltalinBase keyframe in animation.Keyframes)
                {
                    var targetObject = daltalinSourceObj.GetPropertyAsString("TargetObject");
                    var targetProperty = daltalinSourceObj.GetPropertyAsString("TargetProperty");
                    var keyTime = keyframe.GetPropertyAsString("KeyTime");
                    var keyFrameType = keyframe.GetPropertyAsString("KeyFrameType");
                    var value = keyframe.GetPropertyAsString("Value");

                    var representation = string.Format("({0}.{1},{2},{3},{4})", targetObject, targetProperty, keyTime,
                        value, keyFrameType);
                    sb.Append(representation);
                }
            }

            var bytes = Encoding.UTF8.GetBytes(sb.ToString());
            return CRC16Hash.ComputeChecksum(bytes, 0, bytes.Length, 65535);
        }

        /// <summary>
        /// The hash is taken after the base and region changes are accepted, so HasChanges reports
        /// false until a name, canvas or keyframe edit alters the generated value.
        /// </summary>
        public override void AcceptChanges()
        {
            base.AcceptChanges();

            foreach (var storyboardRegion in Regions)
            {
                storyboardRegion.AcceptChanges();
            }
            
            Hash = GenerateHash();
        }

        /// <summary>
        /// Configuration is set first because each later ModelBuilder call and the settings reads
        /// go through it. The animation collection receives this storyboard as its owner.
        /// </summary>
        public void Create(CORIOmaster configuration)
        {
            this.Configuration = configuration;

            Clock = Configuration.ModelBuilder.Create<AnimationClock>(new { Configuration });
            Clock.PropertyChanged += Clock_PropertyChanged;

            MaxKeyframesPerStoryboard = Configuration.SystemSettings.MaxKeyframesPerStoryboard;
            MaxKeyframesPerProperty = Configuration.SystemSettings.MaxKeyframesPerProperty;
            _animations = Configuration.ModelBuilder.Create<StoryboardAnimationCollection>(new { Storyboard = this });
        }

        private void Clock_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only time changes trigger evaluation; other clock properties are ignored.
            if (e.PropertyName != "CurrentTime") return;

            this.Evaluate();
        }

        #endregion Constructor

        #region Evaluate

        /// <summary>
        /// Evaluate the Storyboard with the current time
        /// </summary>
        /// <param name="currentTime">Time to evaluate the storyboard with</param>
        public void Evaluate(TimeSpan currentTime)
        {
            // Stores the requested time on the shared clock before evaluating, so
            // Clock.CurrentTime holds the last time asked for.
            Clock.CurrentTime = currentTime;
            this.Evaluate();
        }

        /// <summary>
        /// Animations are evaluated before regions are applied, and Configuration.IsAnimating is
        /// true for the whole run. The stopwatch is reset each call, so the logged time covers only
        /// this run.
        /// </summary>
        public void Evaluate()
        {
            Mvx.TaggedTrace("sb", "Started Animating");
            _sw.Reset();
            _sw.Start();
            Configuration.IsAnimating = true;

            Animations.Evaluate();
            RegionsApply();

            Mvx.TaggedTrace("sb", "Finished Animating");

            _sw.Stop();
            Mvx.TaggedTrace("sb", "Animating took: " + _sw.Elapsed);
            Configuration.IsAnimating = false;
        }

        #endregion Evaluate

        /// <summary>
        /// Apply regions
        /// </summary>
        private void RegionsApply()
        {
            // Regions are applied in collection order.
            foreach (var region in Regions)
            {
                region.Apply();
            }
        }

        #region Other stuff

        /// <summary>
        /// Emptying Name makes IsDefined false. Number, Clock and Hash keep their values, so
        /// HasChanges reports a change if the hash differs.
        /// </summary>
        public void Clear()
        {
            this.Name = string.Empty;
            this.Canvas = Canvas.NoCanvas;

            Animations.Clear();

            this.Regions.Clear();
        }
        ~Storyboard()
        {
            if (Clock != null)
            {
                Clock.PropertyChanged -= Clock_PropertyChanged;
            }
        }

        /// <summary>
        /// Regenerates the checksum on every call, so its cost grows with the number of keyframes.
        /// </summary>
        public override bool HasChanges()
        {
            var generated = Hash != GenerateHash();
            return base.HasChanges() || generated;
        }
        #endregion Other stuff

        #region Overrides of DaltalinBase

        /// <summary>
        /// Keyframes are written in flattened form, one element per keyframe named after its
        /// runtime type. The Keyframes and Regions containers are added only when they hold at
        /// least one element.
        /// </summary>
        public override void OnSerialise(XElement node, ISerializeManager manager)
        {
            base.OnSerialise(node, manager);

            var keyframesNode = new XElement(node.PrefixWithParentNodeName("Keyframes"));
            foreach (var storyboardanimation in FlattenedKeyframes)
            {
                var animationNode = new XElement(storyboardanimation.GetType().Name);
                keyframesNode.Add(animationNode);

                storyboardanimation.OnSerialise(animationNode, manager);
            }
            if (keyframesNode.Elements().Any())
            {
                node.Add(keyframesNode);
            }

            var regionsNode = new XElement(node.PrefixWithParentNodeName("Regions"));
            foreach (var region in Regions)
            {
                var regionNode = new XElement("Region");
                regionsNode.Add(regionNode);
                region.OnSerialise(regionNode, manager);
            }
            if (regionsNode.Elements().Any())
            {
                node.Add(regionsNode);
            }
        }

        /// <summary>
        /// Existing animations and regions are cleared first, so the node fully replaces them
        /// rather than merging.
        /// </summary>
        public override void OnDeserialise(XElement node, ISerializeManager manager, params object[] parameters)
        {
            base.OnDeserialise(node, manager, parameters);

            // Without a Keyframes container the keyframe elements are read directly from the
            // storyboard node.
            var keyframesNode = node.Element(node.PrefixWithParentNodeName("Keyframes")) ?? node;

            Animations.Clear();
            // Children whose names start with the node name plus a dot are skipped, so for a node
            // "Storyboard" an element "Storyboard.Regions" is not read as a keyframe.
            foreach (var animationNode in keyframesNode.Elements().Where(x => !x.Name.ToString().StartsWith(node.Name + ".")))
            {
                var animation = Configuration.ModelBuilder.Create<Keyframe>(new { Configuration });
                
                animation.OnDeserialise(animationNode, manager, parameters);
                // A keyframe whose TargetObject is still null after reading is dropped.
                if (animation.TargetObject != null)
                    this.Animations.Add(animation);
            }

            // Regions are read only from their container; without it the collection stays empty.
            var regionsNode = node.Element(node.PrefixWithParentNodeName("Regions"));
            Regions.Clear();
            if (regionsNode != null)
                foreach (var regionNode in regionsNode.Elements().Where(x => !x.Name.ToString().StartsWith(node.Name + ".")))
                {
                    var region = Configuration.ModelBuilder.Create<StoryboardRegion>(new { Configuration });
                    region.OnDeserialise(regionNode, manager, parameters);
                    Regions.Add(region);
                }
        }
        #endregion

        #region methods
        /// <summary>
        /// The matching animations are first copied into a list, so removing them does not change
        /// the collection while it is enumerated. Matching uses Equals on each animation's
        /// TargetObject.
        /// </summary>
        public void RemoveAnimationsWith(Window window)
        {
            foreach (var animation in this.Animations.Where(a => a.TargetObject.Equals(window)).ToList())
            {
                this.Animations.Remove(animation);
            }
        }
        #endregion
    }
}
