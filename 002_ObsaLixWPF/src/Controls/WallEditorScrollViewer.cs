/*
 * Extends ScrollViewer with two groups of values. The first is a margin per scrollbar held both as
 * four separate doubles and as one combined Thickness. The second is a pair of settable offset
 * properties that scroll the viewer when they change. Any change to one of the four horizontal or
 * vertical doubles rebuilds the matching Thickness from all four. Setting CurrentHorizontalOffset
 * or CurrentVerticalOffset calls the matching ScrollTo method, which gives bindings and animations
 * a settable route, since ScrollViewer's own offset properties are read-only. IsMouseWheelZoom is
 * a plain flag that nothing here reads.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ObsaLix.WPF.Controls
{
    public class WallEditorScrollViewer : ScrollViewer
    {
        /// <summary>
        /// Can be set directly, but the next change to any of the four horizontal parts overwrites
        /// it with their combined value.
        /// </summary>
        public Thickness HorizontalScrollbarMargin
        {
            get { return (Thickness)GetValue(HorizontalScrollbarMarginProperty); }
            set { SetValue(HorizontalScrollbarMarginProperty, value); }
        }

        /// <summary>
        /// Each of these four parts feeds HorizontalScrollbarMargin through
        /// OnHorizontalMarginChanged.
        /// </summary>
        public double HorizontalMarginLeft
        {
            get { return (double)GetValue(HorizontalMarginLeftProperty); }
            set { SetValue(HorizontalMarginLeftProperty, value); }
        }

        public double HorizontalMarginRight
        {
            get { return (double)GetValue(HorizontalMarginRightProperty); }
            set { SetValue(HorizontalMarginRightProperty, value); }
        }

        public double HorizontalMarginTop
        {
            get { return (double)GetValue(HorizontalMarginTopProperty); }
            set { SetValue(HorizontalMarginTopProperty, value); }
        }

        public double HorizontalMarginBottom
        {
            get { return (double)GetValue(HorizontalMarginBottomProperty); }
            set { SetValue(HorizontalMarginBottomProperty, value); }
        }

        /// <summary>
        /// Like its horizontal counterpart, a direct value lasts only until one of the four
        /// vertical parts changes.
        /// </summary>
        public Thickness VerticalScrollbarMargin
        {
            get { return (Thickness)GetValue(VerticalScrollbarMarginProperty); }
            set { SetValue(VerticalScrollbarMarginProperty, value); }
        }

        public double VerticalMarginLeft
        {
            get { return (double)GetValue(VerticalMarginLeftProperty); }
            set { SetValue(VerticalMarginLeftProperty, value); }
        }

        public double VerticalMarginRight
        {
            get { return (double)GetValue(VerticalMarginRightProperty); }
            set { SetValue(VerticalMarginRightProperty, value); }
        }

        public double VerticalMarginTop
        {
            get { return (double)GetValue(VerticalMarginTopProperty); }
            set { SetValue(VerticalMarginTopProperty, value); }
        }

        public double VerticalMarginBottom
        {
            get { return (double)GetValue(VerticalMarginBottomProperty); }
            set { SetValue(VerticalMarginBottomProperty, value); }
        }

        /// <summary>
        /// Starts as a zero Thickness and has no callback; it changes only when set directly or
        /// rebuilt from its parts.
        /// </summary>
        public static readonly DependencyProperty HorizontalScrollbarMarginProperty = DependencyProperty.Register("HorizontalScrollbarMargin", typeof(Thickness), typeof(WallEditorScrollViewer), new PropertyMetadata(new Thickness(0, 0, 0, 0)));

        /// <summary>
        /// All four horizontal parts share one callback, which rereads every part rather than using
        /// only the changed one.
        /// </summary>
        public static readonly DependencyProperty HorizontalMarginLeftProperty = DependencyProperty.Register("HorizontalMarginLeft", typeof(double), typeof(WallEditorScrollViewer), new PropertyMetadata(0.0, OnHorizontalMarginChanged));

        public static readonly DependencyProperty HorizontalMarginRightProperty = DependencyProperty.Register("HorizontalMarginRight", typeof(double), typeof(WallEditorScrollViewer), new PropertyMetadata(0.0, OnHorizontalMarginChanged));

        public static readonly DependencyProperty HorizontalMarginTopProperty = DependencyProperty.Register("HorizontalMarginTop", typeof(double), typeof(WallEditorScrollViewer), new PropertyMetadata(0.0, OnHorizontalMarginChanged));

        public static readonly DependencyProperty HorizontalMarginBottomProperty = DependencyProperty.Register("HorizontalMarginBottom", typeof(double), typeof(WallEditorScrollViewer), new PropertyMetadata(0.0, OnHorizontalMarginChanged));

        public static readonly DependencyProperty VerticalScrollbarMarginProperty = DependencyProperty.Register("VerticalScrollbarMargin", typeof(Thickness), typeof(WallEditorScrollViewer), new PropertyMetadata(new Thickness(0, 0, 0, 0)));

        /// <summary>
        /// All four vertical parts share OnVerticalMarginChanged in the same way.
        /// </summary>
        public static readonly DependencyProperty VerticalMarginLeftProperty = DependencyProperty.Register("VerticalMarginLeft", typeof(double), typeof(WallEditorScrollViewer), new PropertyMetadata(0.0, OnVerticalMarginChanged));

        public static readonly DependencyProperty VerticalMarginRightProperty = DependencyProperty.Register("VerticalMarginRight", typeof(double), typeof(WallEditorScrollViewer), new PropertyMetadata(0.0, OnVerticalMarginChanged));

        public static readonly DependencyProperty VerticalMarginTopProperty = DependencyProperty.Register("VerticalMarginTop", typeof(double), typeof(WallEditorScrollViewer), new PropertyMetadata(0.0, OnVerticalMarginChanged));

        public static readonly DependencyProperty VerticalMarginBottomProperty = DependencyProperty.Register("VerticalMarginBottom", typeof(double), typeof(WallEditorScrollViewer), new PropertyMetadata(0.0, OnVerticalMarginChanged));

        /// <summary>
        /// Left 10, Top 0, Right 18, Bottom 0 give Thickness(10, 0, 18, 0), because the constructor
        /// takes left, top, right, bottom in that order.
        /// </summary>
        private static void OnHorizontalMarginChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as WallEditorScrollViewer;
            if (control != null)
            {
                control.HorizontalScrollbarMargin = new Thickness(control.HorizontalMarginLeft, control.HorizontalMarginTop,
                    control.HorizontalMarginRight, control.HorizontalMarginBottom);
            }
        }

        /// <summary>
        /// Rebuilds the vertical Thickness from all four current vertical parts, in the same left,
        /// top, right, bottom order.
        /// </summary>
        private static void OnVerticalMarginChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as WallEditorScrollViewer;
            if (control != null)
            {
                control.VerticalScrollbarMargin = new Thickness(control.VerticalMarginLeft, control.VerticalMarginTop,
                    control.VerticalMarginRight, control.VerticalMarginBottom);
            }
        }

        /// <summary>
        /// With no default given, the value starts at 0.0. The callback fires only on an actual
        /// change, so setting the same offset twice does not scroll back after the user has moved
        /// the view.
        /// </summary>
        public static DependencyProperty CurrentVerticalOffsetProperty = DependencyProperty.Register("CurrentVerticalOffset", typeof(Double), typeof(WallEditorScrollViewer), new PropertyMetadata(OnVerticalChanged));

        public static DependencyProperty CurrentHorizontalOffsetProperty = DependencyProperty.Register("CurrentHorizontalOffset", typeof(Double), typeof(WallEditorScrollViewer), new PropertyMetadata(OnHorizontalChanged));

        /// <summary>
        /// Nothing in this class writes the user's scrolling back into CurrentVerticalOffset, so it
        /// keeps the last value set rather than the live offset.
        /// </summary>
        private static void OnVerticalChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as WallEditorScrollViewer).ScrollToVerticalOffset((Double)e.NewValue);
        }

        /// <summary>
        /// Same as the vertical case: the value is passed straight to ScrollToHorizontalOffset and
        /// is not updated when the user scrolls.
        /// </summary>
        private static void OnHorizontalChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as WallEditorScrollViewer).ScrollToHorizontalOffset((Double)e.NewValue);
        }

        public double CurrentHorizontalOffset
        {
            get { return (double)GetValue(CurrentHorizontalOffsetProperty); }
            set { SetValue(CurrentHorizontalOffsetProperty, value); }
        }

        public double CurrentVerticalOffset
        {
            get { return (double)GetValue(CurrentVerticalOffsetProperty); }
            set { SetValue(CurrentVerticalOffsetProperty, value); }
        }


        /// <summary>
        /// A plain auto-property rather than a dependency property, so it cannot be a binding
        /// target or style setter target.
        /// </summary>
        public bool IsMouseWheelZoom { get; set; }


    }
}
