/*
 * Selects the ListBox item whose button was clicked, so pressing a button inside an item template
 * also makes that item the selection.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interactivity;

namespace ObsaLix.WPF.Behaviors
{
	public class SelectItemOnButtonClick : Behavior<ListBox>
	{
		protected override void OnAttached()
		{
			base.OnAttached();

			// Passing true lets it see clicks that the buttons have already handled.
			AssociatedObject.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(ButtonClicked), true);
		}

		protected override void OnDetaching()
		{
			AssociatedObject.RemoveHandler(ButtonBase.ClickEvent, new RoutedEventHandler(ButtonClicked));

			base.OnDetaching();
		}

		private void ButtonClicked(object s, RoutedEventArgs e)
		{
			// exclude Checkbox clicks
			if (e.OriginalSource is CheckBox)
				return;

			object dataContextClicked = (e.OriginalSource as FrameworkElement).DataContext;
			// The clicked element's DataContext is mapped back to its container. When that
			// DataContext is not an item of this list, ContainerFromItem returns null and nothing
			// is selected.
			ListBoxItem container = AssociatedObject.ItemContainerGenerator.ContainerFromItem(dataContextClicked) as ListBoxItem;
			if (container != null)
				container.IsSelected = true;
		}
	}
}
