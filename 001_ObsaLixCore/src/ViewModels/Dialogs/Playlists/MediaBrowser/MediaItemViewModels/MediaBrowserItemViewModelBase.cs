/*
 * Generic base for media browser item view models. Create stores the model item and then calls the
 * OnCreate hook. Boolean flags, all defaulting to true, control which item actions are shown.
 */
using System.Collections.Generic;
using System.Linq;
using ObsaLix.Core.Model.Playlists;
using ObsaLix.Core.Model.Playlists.MediaBrowser;

namespace ObsaLix.Core.ViewModels.Dialogs.Playlists.MediaBrowser.MediaItemViewModels
{
    public class MediaBrowserItemViewModelBase<T> : BaseViewModel, IMediaBrowserItemViewModel, IPlaylistDroppableItem
        where T : MediaBrowserItem
    {
        public T Item { get; private set; }
        
        /// <summary>
        /// Exposes the typed item through the non-generic interface.
        /// </summary>
        MediaBrowserItem IMediaBrowserItemViewModel.Item => Item;

        public virtual GroupNamesEnum Group { get; }
        public virtual string GroupName { get; }

        /// <summary>
        /// Builds a new list of the enum member names on each read.
        /// </summary>
        public List<string> GroupNames => System.Enum.GetNames(typeof(GroupNamesEnum)).ToList();

        public void Create(T item)
        {
            Item = item;
            OnCreate();
        }

        protected virtual void OnCreate()
        {
        }
        
        public bool ShowCopyToInternal { get; set; } = true;
        
        public bool ShowCopyItemToClipboard { get; set; } = true;

        public bool ShowCutItemToClipboard { get; set; } = true;
        
        public bool ShowRenameItem { get; set; } = true;
        
        public bool ShowDeleteItem { get; set; } = true;
    }
    
    public class GroupDisplayNames
    {
        /// <summary>
        /// Static and writable, so any assignment changes the text for all readers.
        /// </summary>
        public static string DiscoveredGroupName = "Discovered encoders";
        public static string SavedGroupName = "Saved IP streams";
    }
}
