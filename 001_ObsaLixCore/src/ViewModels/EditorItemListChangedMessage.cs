/*
 * Messenger message carrying its sender and a flag, true unless given otherwise, telling
 * subscribers whether to restore default values.
 */
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.ViewModels
{
    public class EditorItemListChangedMessage : MvxMessage
    {
        public EditorItemListChangedMessage(object sender, bool restoreDefaultValues = true) : base(sender)
        {
            RestoreDefalutValues = restoreDefaultValues;
        }

        public bool RestoreDefalutValues { get; set; }
    }
}
