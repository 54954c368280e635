/*
 * Enables the standard Paste command on a ListBox whenever the list's own DataContext implements
 * IClipboardPastable, and starts its PasteFromClipboardAsync. No item has to be selected for this
 * to work.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;
using ObsaLix.Core.Behaviors;

namespace ObsaLix.WPF.Behaviors
{
	public class ListBoxItemClipboardPasteBehavior : Behavior<ListBox>
	{
		protected override void OnAttached()
		{
			base.OnAttached();
			var pasteable = new CommandBinding(ApplicationCommands.Paste, PasteCommandExecuted, PasteCommandCanExecute);
			AssociatedObject.CommandBindings.Add(pasteable);
			AssociatedObject.MouseDown += AssociatedObject_MouseDown;
		}

		private void AssociatedObject_MouseDown(object sender, MouseButtonEventArgs e)
		{
			// Focusing the list on a mouse press puts it on the route of Paste key gestures.
			AssociatedObject.Focus();
		}

		private void PasteCommandExecuted(object target, ExecutedRoutedEventArgs e)
	    {
			IClipboardPastable clipboardPastable = AssociatedObject.DataContext as IClipboardPastable;

			if (clipboardPastable != null)
			{
				// The task is started and not awaited, so the command completes before the paste
				// does.
				clipboardPastable?.PasteFromClipboardAsync();
				e.Handled = true;
			}
		}

	    private void PasteCommandCanExecute(object target, CanExecuteRoutedEventArgs e)
	    {
		    IClipboardPastable clipboardPastable = AssociatedObject.DataContext as IClipboardPastable;
		    // When the DataContext does not implement the interface, the query stays unhandled, so
		    // ancestor bindings can answer it.
		    if (clipboardPastable != null)
		    {
			    e.CanExecute = true;
			    e.Handled = true;
		    }
		}
	}
}
