/*
 * Property-changed arguments that also carry the item whose property changed, set once in the
 * constructor and read-only after that.
 */
using System.ComponentModel;

namespace ObsaLix.Core.Model
{
    public class ItemPropertyChangedEventArgs : PropertyChangedEventArgs
    {
        private object _item;

        public ItemPropertyChangedEventArgs(object item, string propertyName)
            : base(propertyName)
        {
            _item = item;
        }

        public object Item
        {
            get { return _item; }
        }
    }
}
