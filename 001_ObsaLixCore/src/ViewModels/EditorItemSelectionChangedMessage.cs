/*
 * Messenger message for an editor selection change, carrying the action plus the previous and new
 * lists of selected items. The lists are stored as passed, not copied, and either may be null.
 */
using System;
using System.Collections.Generic;
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.ViewModels
{
    public class EditorItemSelectionChangedMessage : MvxMessage
    {
        public EditorItemSelectionChangedMessage(object sender, SelectionChangedAction action, List<EditorItem> oldItems, List<EditorItem> newItems) : base(sender)
        {
            OldItems = oldItems;
            NewItems = newItems;
            Action = action;
        }

        public List<EditorItem> OldItems { get; set; }

        public List<EditorItem> NewItems { get; set; }

        public SelectionChangedAction Action { get; set; }        
    }
}
