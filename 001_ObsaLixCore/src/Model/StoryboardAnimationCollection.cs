/*
 * Holds a storyboard's keyframe animations, one per target object and property when they are added
 * through Add(Keyframe). Add(Keyframe) resolves the property's type, finds or creates the matching
 * typed animation and re-sorts the list. It then builds a typed keyframe and merges it by key
 * time. Each animation's keyframe list is watched, so FlatternedKeyframesCount raises change
 * notification whenever any of them changes. Evaluate reads each target's base value, gets the
 * animation's value at the storyboard clock and writes it back through reflection. Storyboard must
 * be set before Add or Evaluate.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Xml.Serialization;
using System.Linq;
using ObsaLix.Core.Model.Animations;
using ObsaLix.Core.Helpers;
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;
using System;

namespace ObsaLix.Core.Model
{
	public class StoryboardAnimationCollection : ObservableNotifiableCollection<IKeyFrameAnimation>
	{
        [XmlIgnore, InternalOnlyProperty]
        public int FlatternedKeyframesCount
        {
            get {
                int count = 0;
                foreach (var item in this)
                {
                    count += item.Keyframes.Count;
                }
                return count;
            }
        }
        public Storyboard Storyboard { get; set; }
        protected override void InsertItem(int index, IKeyFrameAnimation item)
        {
            // The subscription is paired with the unsubscription in RemoveItem. Sort clears and
            // re-adds items, and Clear does not go through RemoveItem, so Sort unsubscribes first.
            item.Keyframes.CollectionChanged += Keyframes_CollectionChanged;
            base.InsertItem(index, item);
        }

        private void Keyframes_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged(new PropertyChangedEventArgs("FlatternedKeyframesCount"));
        }

        /// <summary>
        /// Unsubscribes while this[index] still refers to the item; after base.RemoveItem that
        /// index would point elsewhere.
        /// </summary>
        protected override void RemoveItem(int index)
        {
            this[index].Keyframes.CollectionChanged -= Keyframes_CollectionChanged;
            base.RemoveItem(index);
        }

        /// <summary>
        /// Orders by OrderIndex, then TargetProperty, so attributed properties come first and
        /// unattributed ones (OrderIndex int.MaxValue) come last. Add re-subscribes each animation
        /// through InsertItem, leaving one handler per animation.
        /// </summary>
        public void Sort()
        {
            var keyframeanims = this.OrderBy(k => k.OrderIndex).ThenBy(k => k.TargetProperty).ToList();
            foreach (var keyframeanim in keyframeanims)
            {
                keyframeanim.Keyframes.CollectionChanged -= Keyframes_CollectionChanged;
            }
            Clear();
            foreach (var keyframeanim in keyframeanims)
            {
                Add(keyframeanim);
            }
        }

        /// <summary>
        /// Reset at the start of each Add but started only after the keyframe is built, so the
        /// traced time covers only the key-time merge.
        /// </summary>
        private Stopwatch _sw = new Stopwatch();

        public void Add(Keyframe item)
        {
            var builder = Storyboard.Configuration.ModelBuilder;
            _sw.Reset();
            var propertyType = item.TargetObject.PropertyType(item.TargetProperty);
            // If the target cannot resolve the property type, the keyframe is dropped.
            if (propertyType == null) return;
            // Reuses the animation already bound to the same target object and property.
            var animation = this.FirstOrDefault(a => a.TargetObject == item.TargetObject && a.TargetProperty == item.TargetProperty);
            if (animation == null)
            {
                // The animation class follows the property type: int, InputConnector subclasses,
                // PortableColor, then enums. Any other type leaves animation null, and the method
                // returns below.
                if (propertyType == typeof(int)) animation = builder.Create<Int32AnimationUsingKeyFrames>(new { configuration = this.Storyboard.Configuration, storyboard = this.Storyboard });
                else if (propertyType.GetTypeInfo().IsSubclassOf(typeof(InputConnector))) animation = builder.Create<InputAnimationUsingKeyFrames>(new { configuration = this.Storyboard.Configuration, storyboard = this.Storyboard });
                else if (propertyType == typeof(PortableColor)) animation = builder.Create<PortableColorAnimationUsingKeyFrames>(new { configuration = this.Storyboard.Configuration, storyboard = this.Storyboard });
                else if (propertyType.GetTypeInfo().IsEnum) animation = builder.Create<EnumAnimationUsingKeyFrames>(new { configuration = this.Storyboard.Configuration, storyboard = this.Storyboard });
                if (animation == null) return;
                animation.TargetObject = item.TargetObject;
                animation.TargetProperty = item.TargetProperty;
                // Takes OrderNumber from a KeyFrameOrderAttribute on the property. Without the
                // property or the attribute it falls back to int.MaxValue, which places the
                // animation last after Sort.
                animation.OrderIndex = (item.TargetObject.PropertyInfo(item.TargetProperty)?.GetCustomAttribute<KeyFrameOrderAttribute>()?.OrderNumber) ?? int.MaxValue;
                // This is the collection's own Add overload, so InsertItem subscribes to the
                // keyframes; Sort then moves the new animation into place.
                Add(animation);
                Sort();
            }
            IKeyFrame keyframe = null;
            if (propertyType == typeof(int))
            {
                // Only int properties honour KeyFrameType: Linear gives an easing keyframe and any
                // other type a discrete one. Colours always ease, while inputs and enums are
                // always discrete.
                if (item.KeyFrameType == KeyFrameType.Linear)
                {
                    keyframe = builder.Create<EasingIntKeyFrame>(new { configuration = this.Storyboard.Configuration });
                    ((keyframe as DaltalinBase)).SetPropertyFromString("Value", item.Value);
                }
                else
                {
                    keyframe = builder.Create<DiscreteInt32KeyFrame>(new { configuration = this.Storyboard.Configuration });
                    ((keyframe as DaltalinBase)).SetPropertyFromString("Value", item.Value);
                }
            }
            else if (propertyType == typeof(PortableColor)) {
                keyframe = builder.Create<EasingPortableColorKeyFrame>(new { configuration = this.Storyboard.Configuration });
                ((keyframe as DaltalinBase)).SetPropertyFromString("Value", item.Value);
            }
            else if (propertyType.GetTypeInfo().IsSubclassOf(typeof(InputConnector))) {
                keyframe = builder.Create<DiscreteInputKeyFrame>(new { configuration = this.Storyboard.Configuration });
                ((keyframe as DaltalinBase)).SetPropertyFromString("Value", item.Value);
            }
            else if(propertyType.GetTypeInfo().IsEnum) {
                keyframe = builder.Create<DiscreteEnumKeyFrame>(new { configuration = this.Storyboard.Configuration });
                // Parsed case-insensitively, so "on" matches a member named On; a name that
                // matches no member makes Enum.Parse throw.
                var evalue = (Enum.Parse(propertyType,item.Value,true));
                keyframe.Value = evalue;
            }
            _sw.Start();
            if (keyframe != null)
            {
                keyframe.KeyTime = item.KeyTime;
                IKeyFrame fndkeyframe = null;
                // An existing keyframe at the same KeyTime only takes the new Value, and the new
                // keyframe object is discarded. An existing discrete int keyframe therefore stays
                // discrete even when a Linear one arrives.
                foreach (IKeyFrame existkeyframe in animation.Keyframes)
                {
                    if (existkeyframe.KeyTime == item.KeyTime)
                    {
                        fndkeyframe = existkeyframe;
                        break;
                    }
                }
                if (fndkeyframe != null)
                {
                    fndkeyframe.Value = keyframe.Value;
                }
                else
                {
                    animation.Keyframes.Add(keyframe);
                }
            }
            _sw.Stop();
            Mvx.Trace(MvxTraceLevel.Diagnostic, "Add Keyframe took: " + _sw.Elapsed);
        }

        /// <summary>
        /// Starts from Operation.BaseValue for each animation. Animations whose base value is null,
        /// or whose property cannot be found, are skipped. Each animation must be an
        /// AnimationTimeline and each target a DaltalinBase, or the as-casts yield null and the
        /// call throws.
        /// </summary>
        public void Evaluate()
        {
            foreach (var animation in this)
            {
                var original = (animation.TargetObject as DaltalinBase).GetValue(animation.TargetProperty, Operation.BaseValue);
                if (original != null)
                {
                    var value = (animation as AnimationTimeline).GetCurrentValue(original, this.Storyboard.Clock);
                    var propertyInfo = animation.TargetObject.PropertyInfo(animation.TargetProperty);
                    if (propertyInfo != null)
                    {
                        propertyInfo.SetValue(animation.TargetObject, value);
                    }
                }
            }
        }
    }
}
