/*
 * Binds the standard Paste command on a ListBox to its selected item. When that item implements
 * IClipboardPastable, the command is enabled and its PasteFromClipboardAsync is started.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;
using ObsaLix.Core.Behaviors;

namespace ObsaLix.WPF.Behaviors
{
	public class ListBoxClipboardPasteBehavior : Behavior<ListBox>
	{
		protected override void OnAttached()
		{
			base.OnAttached();
			AssociatedObject.CommandBindings.Add(new CommandBinding(ApplicationCommands.Paste,
			    PasteCommandExecuted, PasteCommandCanExecute));

			AssociatedObject.MouseDown += AssociatedObject_MouseDown;
		}

		private void AssociatedObject_MouseDown(object sender, MouseButtonEventArgs e)
		{
			// Focusing the list on any mouse press makes Paste key gestures route through this
			// list, so its command binding is reached.
			AssociatedObject.Focus();
		}

		private void PasteCommandExecuted(object target, ExecutedRoutedEventArgs e)
	    {
			IClipboardPastable clipboardPastable = AssociatedObject.SelectedItem as IClipboardPastable;

			if (clipboardPastable != null)
			{
				// The returned task is not awaited, so the handler returns before the paste
				// completes.
				clipboardPastable?.PasteFromClipboardAsync();
				e.Handled = true;
			}
		}

	    private void PasteCommandCanExecute(object target, CanExecuteRoutedEventArgs e)
	    {
		    IClipboardPastable clipboardPastable = AssociatedObject.SelectedItem as IClipboardPastable;
		    if (clipboardPastable != null)
		    {
			    e.CanExecute = true;
			    e.Handled = true;
		    }
		}
	}
}
