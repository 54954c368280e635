using ObsaLix.Core.ViewModels.Dialogs.Playlists.MediaBrowser.MediaItemViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ObsaLix.WPF.Controls
{
	/// <summary>
	/// Returns the "PlaylistItemsDataTemplate" resource for PlaylistMediaBrowserItemViewModel
	/// items; anything else, including null, gets "NullPlaylistItemsDataTemplate" when that
	/// resource is a DataTemplate, otherwise null.
	/// </summary>
	public class PlaylistItemsTemplateSelector : DataTemplateSelector
    {
		public string Suffix { get; set; }
		public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
			var element = container as FrameworkElement;
			if(element != null && item != null && item is PlaylistMediaBrowserItemViewModel)
            {
				return element.FindResource("PlaylistItemsDataTemplate") as DataTemplate;
            }
            else
            {
                // FindResource throws rather than returning null when the key is absent, so this
                // null check only catches a resource of another type.
                var dataTemplate = element.FindResource("NullPlaylistItemsDataTemplate") as DataTemplate;
                if(dataTemplate != null)
                {
                    return dataTemplate;
                }
            }

			return null;
        }
    }
}
