/*
 * Turns a right-button release anywhere on the element into a Click on its child Button named
 * PART_DotMenu, found through UIHelper.FindChildByName, so right-clicking does what clicking that
 * button does.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Interactivity;
using ObsaLix.WPF.Helpers;


namespace ObsaLix.WPF.Behaviors
{
    public class RedirectRightClickToDotMenu : Behavior<FrameworkElement>
    {
        protected override void OnAttached()
        {
            base.OnAttached();

            // Passing true also receives releases that child elements have already handled.
            AssociatedObject.AddHandler(UIElement.MouseRightButtonUpEvent,
                                        new RoutedEventHandler(MouseRightButtonUp), true);

        }

        protected override void OnDetaching()
        {
            AssociatedObject.RemoveHandler(UIElement.MouseRightButtonUpEvent,
                                           new RoutedEventHandler(MouseRightButtonUp)); 
            
            base.OnDetaching();
        }

        private void MouseRightButtonUp(object s, RoutedEventArgs e)
        {
            var dotButton = UIHelper.FindChildByName<System.Windows.Controls.Button>(AssociatedObject, "PART_DotMenu");
            if (dotButton != null)
                dotButton.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent));
            // Handled is set even when no such button is found, so ancestors' ordinary handlers
            // never see the release.
            e.Handled = true;

        }
    }
}
