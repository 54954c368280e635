using ObsaLix.Core.ViewModels.Dialogs.Playlists.MediaBrowser.MediaItemViewModels;
using System.Windows;
using System.Windows.Controls;
using static ObsaLix.Core.ViewModels.Dialogs.Playlists.MediaBrowser.MediaItemViewModels.GroupDisplayNames;

namespace ObsaLix.WPF.Controls
{
	/// <summary>
	/// Picks a group header template by resource key: "GroupHeaderTemplate", then "Discovered" or
	/// "Saved" when the group's name equals the matching display name, then Suffix.
	/// </summary>
	public class GroupHeaderTemplateSelector : DataTemplateSelector
	{
		public string Suffix { get; set; }
		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			if (container is FrameworkElement element && item != null && item is System.Windows.Data.CollectionViewGroup)
			{
				System.Windows.Data.CollectionViewGroup collectionGroup = item as System.Windows.Data.CollectionViewGroup;

				string baseName = "GroupHeaderTemplate";
				// A group with any other name gets no middle part, so it resolves to
				// "GroupHeaderTemplate" plus Suffix; FindResource throws if that key is missing.
				string templateName = "";
				if ((string)collectionGroup.Name == DiscoveredGroupName)
				{
					templateName = GroupNamesEnum.Discovered.ToString();
				}
				else if ((string)collectionGroup.Name == SavedGroupName)
				{
					templateName = GroupNamesEnum.Saved.ToString();
				}
				string resourceName = baseName + templateName + Suffix;

				return element.FindResource(resourceName) as DataTemplate;
			}

			// Items that are not groups, or containers that are not FrameworkElements, get null.
			return null;
		}
	}
}
