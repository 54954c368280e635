/*
 * Shared base for playlist dialog view models, holding the channel, drag-and-drop type filters, a
 * loading flag and a drop-preview command. Views bind to these, and each previewed drop is passed
 * to OnPreviewDrop, which does nothing here and is left for subclasses to override.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using ObsaLix.Core.MVVM;
using ObsaLix.Core.Services;
using MvvmCross.Platform;
using ObsaLix.Core.Model;
using MvvmCross.Core.ViewModels;
using ObsaLix.Core.Resources;
using System.Linq;
using System.Collections.Async;
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.ViewModels.Dialogs.Playlists
{
    public class PlaylistBaseViewModel : BaseViewModel
    {
        public PlaylistBaseViewModel() 
        {
        }

        private bool _showDropTagets;
        private MvxCommand<object> _PreviewDropCommand;

        public Media4KInputConnector Channel { get; protected set; }

        public List<Type> DragSupportedItemTypes { get; set; } = new List<Type>();
        /// <summary>
        /// A drop type is rejected only by exact match against this list, so an empty list accepts
        /// every type.
        /// </summary>
        public List<Type> DropUnSupportedItemTypes { get; set; } = new List<Type>();

        public int MaxPlayQueueItemsCount
        {
            get { return 20; }
        }

        public bool ShowDropTagets
        {
            get { return _showDropTagets; }
            set
            {
                _showDropTagets = value;
                RaisePropertyChanged("ShowDropTagets");
            }
        }

        /// <summary>
        /// Starts true, and setting it raises change notification for every property, so all
        /// bindings re-read and not just this one.
        /// </summary>
        private bool _isLoading = true;

        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                _isLoading = value;
                this.RaiseAllPropertiesChanged();
            }
        }


        public virtual bool CanInsertItems
        {
            get { return true; }
        }

        public bool CanSupportDrop(Type dropItemType)
        {
            return !DropUnSupportedItemTypes.Contains(dropItemType);
        }

        public ICommand PreviewDropCommand
        {
            // Created on first read. A setter value that is not an MvxCommand<object> is stored as
            // null, so the next read builds the default command bound to OnPreviewDrop again.
            get { return _PreviewDropCommand ?? (_PreviewDropCommand = new MvxCommand<object>(OnPreviewDrop)); }
            set
            {
                _PreviewDropCommand = value as MvxCommand<object>;
                RaisePropertyChanged("PreviewDropCommand");
            }
        }


        protected virtual async void OnPreviewDrop(object dropItem)
        {
        }
    }
}
