/*
 * Attached properties that let a Grid RowDefinition be switched between a stored height and zero
 * height. CollapseRow drives the resize, and DesiredRowHeight only supplies the pixel height it
 * uses. The change callback runs only when the value actually changes, so the default false never
 * zeroes a row: a row keeps its declared height until CollapseRow is first set to true.
 */
using System.Windows;
using System.Windows.Controls;

namespace ObsaLix.WPF.Controls
{
    public class CollapsibleGridRowProperty : DependencyObject
    {   
        public static readonly DependencyProperty CollapseRowProperty =
            DependencyProperty.RegisterAttached("CollapseRow", typeof(bool), typeof(CollapsibleGridRowProperty),new UIPropertyMetadata(false, OnCollapseRowChanged));


        public static bool GetCollapseRow(DependencyObject obj)
        {
            return (bool)obj.GetValue(CollapseRowProperty);
        }

        public static void SetCollapseRow(DependencyObject obj, bool value)
        {
            obj.SetValue(CollapseRowProperty, value);
        }

        private static void OnCollapseRowChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only RowDefinition targets are resized; on any other object the value is stored but
            // has no effect.
            if (d is RowDefinition)
            {
                if ((bool)e.NewValue == true)
                {
                    double desiredRowHeight = GetDesiredRowHeight(d);

                    // A stored DesiredRowHeight of 120 gives a fixed 120-pixel row, while the
                    // default 0.0 falls back to 200 pixels.
                    if (desiredRowHeight != 0.0)
                    {
                        (d as RowDefinition).Height = new GridLength(desiredRowHeight);
                    }
                    else
                    {
                        (d as RowDefinition).Height = new GridLength(200.0);
                    }
                }
                else
                {
                    (d as RowDefinition).Height = new GridLength(0.0);
                }
            }
        }

        /// <summary>
        /// Has no change callback, so changing it alone does not resize a row; it is read only when
        /// CollapseRow changes, so set it first.
        /// </summary>
        public static readonly DependencyProperty DesiredRowHeightProperty =
            DependencyProperty.RegisterAttached("DesiredRowHeight", typeof(double), typeof(CollapsibleGridRowProperty), new UIPropertyMetadata(0.0));

        public static double GetDesiredRowHeight(DependencyObject obj)
        {
            return (double)obj.GetValue(DesiredRowHeightProperty);
        }

        public static void SetDesiredRowHeight(DependencyObject obj, double value)
        {
            obj.SetValue(DesiredRowHeightProperty, value);
        }
    }
}
