using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ObsaLix.Core.Model;

namespace ObsaLix.Core.Devices
{
    public class BackingStoreItem
    {
        /// <summary>
        /// A value stating how far we are back in the undo stack.  Users always start as at the top, Rev = 0.
        /// It is incremented by (when) things like text value changes (keyboard input).  It keeps a list of undo
        /// values so that a user can undo multiple times.
        /// </summary>
        public int Revision { get; set; } = 0;

        /// <summary>
        /// Base values keyed by revision.
        /// </summary>
        public Dictionary<int, object> BaseValueHistory { get; set; } = new Dictionary<int, object>();


        /// <summary>
        /// Reflected info
        /// </summary>
        public PropertyInfo PropertyInfo { get; set; }

        /// <summary>
        /// Reflected info
        /// </summary>
        public Type PropertyType { get; set; }

        /// <summary>
        /// Reflected info
        /// </summary>
        public TypeInfo TypeInfo { get; set; }

        /// <summary>
        /// DALTALIN values can be updated.  This is the last updated value
        /// </summary>
        public object OriginalValue { get; set; }

        /// <summary>
        /// Base allows division from animation/graphic updates
        /// </summary>
        public object BaseValue
        {
            get
            {
                // Throws KeyNotFoundException when no value is stored for the current Revision.
                return this.BaseValueHistory[this.Revision];
            }
            set
            {
                this.BaseValueHistory[this.Revision] = value;
            }
        }

        /// <summary>
        /// Animation value
        /// </summary>
        public object AnimationValue { get; set; }

        /// <summary>
        /// Default value (from attribute, or OriginalValue if null)
        /// </summary>
        public object DefaultValue { get; set; }

        /// <summary>
        /// A helper because this will be called a few times
        /// </summary>
        public bool HasChanged { get => this.HasChange(this.BaseValue); }

        /// <summary>
        /// If passed value is differant than Original
        /// </summary>
        /// <param name="value"></param>
        /// <returns>True if has changed</returns>
        public bool HasChange(object value)
        {
            // With a null OriginalValue, a change means value is not null; otherwise Equals
            // decides.
            return !this.OriginalValue?.Equals(value) ?? value != null;
        }

        /// <summary>
        /// Get value from operation
        /// </summary>
        /// <param name="operation"></param>
        /// <returns></returns>
        public object GetValue(Operation operation)
        {
            object obj = null;

            switch (operation)
            {
                case Operation.OriginalValue:
                    obj = this.OriginalValue;
                    break;
                case Operation.DefaultValue:
                    obj = this.DefaultValue;
                    break;
                case Operation.BaseValue:
                    obj = this.BaseValue;
                    break;
                case Operation.AnimationValue:
                    obj = this.AnimationValue;
                    break;
            }
            return obj;
        }

        /// <summary>
        /// Set & initialize values from operation
        /// </summary>
        /// <param name="newValue"></param>
        /// <param name="operation"></param>
        public void SetValue(object newValue, Operation operation)
        {
            switch (operation)
            {
                // Unknown operations are ignored and store nothing.
                default:
                    return;
                case Operation.OriginalValue:

                    // Setting the original also resets the base and animation values, so the
                    // layers underneath follow it.
                    this.OriginalValue = newValue;
                    this.BaseValue = newValue;
                    this.AnimationValue = newValue;
                    return;
                // A default sets all four layers, so a new object starts with no change.
                case Operation.DefaultValue:
                    this.DefaultValue = newValue;
                    this.OriginalValue = newValue;
                    this.BaseValue = newValue;
                    this.AnimationValue = newValue;
                    return;
                case Operation.BaseValue:
                    // A base edit overwrites the animation value, but an animation edit never
                    // reaches the base.
                    this.BaseValue = newValue;
                    this.AnimationValue = newValue;
                    return;
                case Operation.AnimationValue:
                    this.AnimationValue = newValue;
                    return;
            }
        }

        public void ClearRedo()
        {
            // Keys above Revision are redo entries, for example Revision 2 drops keys 3 and 4.
            // ToList copies them first because the dictionary is changed inside the loop.
            var items = this.BaseValueHistory.Where(b => b.Key > this.Revision).ToList();
            foreach (var item in items)
            {
                this.BaseValueHistory.Remove(item.Key);
                MvvmCross.Platform.Mvx.TaggedTrace("rev", $"Removed {this.PropertyInfo.Name} Revision {item.Key}");
            }
        }
    }
}
