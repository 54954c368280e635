/*
 * Defines MvvmCross messenger messages that editor components publish to tell each other about
 * changes in the editor. Each message carries its sender, and some carry a payload that the
 * constructor sets. Messages without a payload only signal that the event happened.
 */
using ObsaLix.Core.Model;
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.ViewModels
{
    public class MovementIncrementChangedMessage : MvxMessage
    {
        public MovementIncrementChangedMessage(object sender, double newValue)
            : base(sender)
        {
            NewValue = newValue;
        }

        public double NewValue { get; private set; }
    }

    public class EditorItemSizeChangeCompletedMessage : MvxMessage
    {
        public EditorItemSizeChangeCompletedMessage(object sender)
            : base(sender)
        {        }
    }

    public class EditorPixelModeChangedMessage : MvxMessage
    {
        public EditorPixelModeChangedMessage(object sender)
            : base(sender)
        { }
    }

    public class EditorItemSnapChangedMessage : MvxMessage
    {
        public EditorItemSnapChangedMessage(object sender, PortableRect rect, EditorItemSnapChangedAction action)
            : base(sender)
        {
            this.Rect = rect;
            Action = action;
        }

        public PortableRect Rect { get; private set; }
        /// <summary>
        /// Unlike Rect, Action has a public setter, so a subscriber can change it after the message
        /// is published.
        /// </summary>
        public EditorItemSnapChangedAction Action { get; set; }
    }

    public class EditorItemDoubleClickMessage : MvxMessage
    {
        public EditorItemDoubleClickMessage(object sender) : base(sender)
        { }
    }
}
