/*
 * Button whose integer CurrentState picks a visual state: 1 Active, 0 Pending, -1 Static. The
 * change callback switches state as the value changes, and OnApplyTemplate reapplies the current
 * value once the template's states exist.
 */
using System.Windows;
using System.Windows.Controls;

namespace ObsaLix.WPF.Controls
{
    public class InputButton : Button
    {
        public InputButton() : base()
        {
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The state may have been set before the template existed, so it is reapplied here;
            // 0 shows Pending and any value other than 1 or 0 shows Static at this point.
            if (this.CurrentState == 1)
            {
                VisualStateManager.GoToState(this, "Active", false);
            }
            else if (this.CurrentState == 0)
            {
                VisualStateManager.GoToState(this, "Pending", false);
            }
            else
            {
                VisualStateManager.GoToState(this, "Static", false);
            }
        }

        public int CurrentState
        {
            get { return (int)GetValue(CurrentStateProperty); }
            set { SetValue(CurrentStateProperty, value); }
        }

        /// <summary>
        /// The default -1 matches Static, so a button never given a state shows Static after its
        /// template loads.
        /// </summary>
        public static readonly DependencyProperty CurrentStateProperty =
                DependencyProperty.Register(
                    "CurrentState",
                    typeof(int),
                    typeof(InputButton),
                    new PropertyMetadata(-1, OnCurrentStateChanged));


        /// <summary>
        /// Values other than 1, 0 and -1 leave the visual state unchanged here, whereas
        /// OnApplyTemplate maps them to Static.
        /// </summary>
        private static void OnCurrentStateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if ((int)e.NewValue == 1)
            {
                VisualStateManager.GoToState((d as InputButton), "Active", false);
            }
            else if ((int)e.NewValue == 0)
            {
                VisualStateManager.GoToState((d as InputButton), "Pending", false);
            }
            else if ((int)e.NewValue == -1)
            {
                VisualStateManager.GoToState((d as InputButton), "Static", false);
            }
        }
    }
}
