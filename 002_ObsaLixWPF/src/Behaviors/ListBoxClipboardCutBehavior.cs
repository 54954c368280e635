/*
 * Binds the standard Cut command on a ListBox. The selected item's CanCutToClipboard decides
 * whether cutting is available, and the list's DataContext performs the cut through
 * CutToClipboard.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;
using ObsaLix.Core.Behaviors;

namespace ObsaLix.WPF.Behaviors
{
	public class ListBoxClipboardCutBehavior : Behavior<ListBox>
	{
		protected override void OnAttached()
		{
			base.OnAttached();
			AssociatedObject.CommandBindings.Add(new CommandBinding(ApplicationCommands.Cut,
			    CutCommandExecuted, CutCommandCanExecute));
		}

		private void CutCommandExecuted(object target, ExecutedRoutedEventArgs e)
	    {
			IClipboardItemCutable clipboardItemCutable = AssociatedObject.SelectedItem as IClipboardItemCutable;
			IClipboardCutable clipboardCutable = AssociatedObject.DataContext as IClipboardCutable;

			if (clipboardItemCutable != null && clipboardItemCutable.CanCutToClipboard)
			{
				clipboardCutable?.CutToClipboard();
				e.Handled = true;
			}
		}

	    private void CutCommandCanExecute(object target, CanExecuteRoutedEventArgs e)
	    {
		    IClipboardItemCutable clipboardItemCutable = AssociatedObject.SelectedItem as IClipboardItemCutable;
		    // If the selection does not implement IClipboardItemCutable, CanExecute is left
		    // unanswered and unhandled, so ancestors' bindings for Cut may decide instead.
		    if (clipboardItemCutable != null)
		    {
			    e.CanExecute = clipboardItemCutable.CanCutToClipboard;
			    e.Handled = true;
		    }
		}
	}
}
