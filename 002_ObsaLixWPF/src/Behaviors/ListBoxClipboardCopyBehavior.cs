/*
 * Binds the standard Copy command on a ListBox. The selected item decides whether copying is
 * allowed through CanCopyToClipboard, and the copy itself is done by the list's DataContext
 * through CopyToClipboard.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;
using ObsaLix.Core.Behaviors;

namespace ObsaLix.WPF.Behaviors
{
	public class ListBoxClipboardCopyBehavior : Behavior<ListBox>
	{
		protected override void OnAttached()
		{
			base.OnAttached();
			AssociatedObject.CommandBindings.Add(new CommandBinding(ApplicationCommands.Copy,
			    CopyCommandExecuted, CopyCommandCanExecute));
		}

		private void CopyCommandExecuted(object target, ExecutedRoutedEventArgs e)
	    {
			IClipboardItemCopyable clipboardItemCopyable = AssociatedObject.SelectedItem as IClipboardItemCopyable;
			IClipboardCopyable clipboardCopyable = AssociatedObject.DataContext as IClipboardCopyable;

			// If the selection does not implement IClipboardItemCopyable, the event stays
			// unhandled and keeps routing to ancestors. If the DataContext does not implement
			// IClipboardCopyable, the command is still marked handled but nothing is copied.
			if (clipboardItemCopyable != null && clipboardItemCopyable.CanCopyToClipboard)
			{
				clipboardCopyable?.CopyToClipboard();
				e.Handled = true;
			}
		}

	    private void CopyCommandCanExecute(object target, CanExecuteRoutedEventArgs e)
	    {
		    IClipboardItemCopyable clipboardItemCopyable = AssociatedObject.SelectedItem as IClipboardItemCopyable;
		    if (clipboardItemCopyable != null)
		    {
			    e.CanExecute = clipboardItemCopyable.CanCopyToClipboard;
			    e.Handled = true;
		    }
		}
	}
}
