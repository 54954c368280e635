using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.MVVM
{
    /// <summary>
    /// Published by a model whenever one of its stored values changes; the sender is the model.
    /// </summary>
    public class PropertyChangedMessage : MvxMessage
    {
        public PropertyChangedMessage(object sender, string propertyName, object newValue, bool isAnimating) : base(sender)
        {
            PropertyName = propertyName;
            NewValue = newValue;
            IsAnimating = isAnimating;
        }

        public string PropertyName { get; private set; }

        public object NewValue { get; private set; }

        /// <summary>
        /// The change came from playing a storyboard, not from an edit.
        /// </summary>
        public bool IsAnimating { get; private set; }

        public string Trace()
        {
            return $"{Sender}.{PropertyName} = {NewValue}";
        }
    }

    /// <summary>
    /// Published by a model when a change of one of its values is accepted, so it no longer needs sending.
    /// </summary>
    public class PropertyAcceptedChangeMessage : MvxMessage
    {
        public PropertyAcceptedChangeMessage(object sender, string propertyName) : base(sender)
        {
            PropertyName = propertyName;
        }

        public string PropertyName { get; private set; }
    }
}
