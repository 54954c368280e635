/*
 * Turns a right-button release anywhere over a Grid into a Click on the Button held in
 * ButtonToClick, so the right mouse button does what clicking that button does.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interactivity;


namespace ObsaLix.WPF.Behaviors
{
    public class ClickButtonOnRightClick : Behavior<Grid>
    {
        #region Button Dependecy Property

        public static readonly DependencyProperty ButtonToClickProperty =
              DependencyProperty.Register("ButtonToClick", typeof(Button), typeof(ClickButtonOnRightClick), new UIPropertyMetadata());

        public Button ButtonToClick
        {
            get { return (Button)this.GetValue(ButtonToClickProperty); }
            set { this.SetValue(ButtonToClickProperty, value); }
        }

        #endregion



        protected override void OnAttached()
        {
            base.OnAttached();
            // Passing true registers for events already marked handled, so a right-click still
            // reaches this handler when a child inside the grid has handled it.
            AssociatedObject.AddHandler(UIElement.MouseRightButtonUpEvent, new RoutedEventHandler(MouseRightButtonUp), true);
        }

        protected override void OnDetaching()
        {
            AssociatedObject.RemoveHandler(UIElement.MouseRightButtonUpEvent, new RoutedEventHandler(MouseRightButtonUp));
            base.OnDetaching();
        }

        private void MouseRightButtonUp(object sender, RoutedEventArgs e)
        {
            ButtonToClick.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent));
            // Marking the release handled keeps outer elements' ordinary handlers from also acting
            // on it.
            e.Handled = true;
        }


    }
}
