/*
 * Lets a FrameworkElement's own KeyBindings fire during the tunnelling PreviewKeyDown, before
 * child controls such as text boxes can consume the keys.
 */
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace ObsaLix.WPF.Behaviors
{
	public class InputBindingsBehavior : Behavior<FrameworkElement>
	{
		protected override void OnAttached()
		{
			AssociatedObject.PreviewKeyDown += InputBindingsBehavior_PreviewKeyDown;
			base.OnAttached();
		}

		protected override void OnDetaching()
		{
			AssociatedObject.PreviewKeyDown -= InputBindingsBehavior_PreviewKeyDown;
			base.OnDetaching();
		}

		private void InputBindingsBehavior_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			// Only the first binding whose Key matches and whose Modifiers equal the held
			// modifiers exactly is used, so a Ctrl+S binding does not match Ctrl+Shift+S.
			KeyBinding keyBinding = AssociatedObject.InputBindings.OfType<KeyBinding>()
				.FirstOrDefault(kb => kb.Key == e.Key && kb.Modifiers == e.KeyboardDevice.Modifiers);

			if (keyBinding != null)
			{
				// The key is consumed even when CanExecute then returns false.
				e.Handled = true;
				if (keyBinding.Command.CanExecute(keyBinding.CommandParameter))
					keyBinding.Command.Execute(keyBinding.CommandParameter);
			}
		}
	}
}
