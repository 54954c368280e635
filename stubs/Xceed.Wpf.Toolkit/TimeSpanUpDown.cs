// Stand-in for Xceed.Wpf.Toolkit.TimeSpanUpDown and DateTimePart: a text box showing Value as hh:mm:ss,
// whose Up and Down keys step the field under the caret, kept between zero and Maximum. Written from the calls in ObsaLix.WPF
// (CustomTimeSpanUpDown, EditQueueItemDialogView).
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Xceed.Wpf.Toolkit
{
    public enum DateTimePart
    {
        Hour24,
        Minute,
        Second,
        Other
    }

    public class TimeSpanUpDown : TextBox
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(nameof(Value), typeof(TimeSpan?),
            typeof(TimeSpanUpDown), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged, CoerceValue));

        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(nameof(Maximum), typeof(TimeSpan?),
            typeof(TimeSpanUpDown), new PropertyMetadata(null, (d, e) => d.CoerceValue(ValueProperty)));

        public TimeSpan? Maximum
        {
            get { return (TimeSpan?)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        public TimeSpan? Value
        {
            get { return (TimeSpan?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// The field holding the character at the caret (the last one when the caret is at the end);
        /// Other on a separator.
        /// </summary>
        public DateTimePart CurrentDateTimePart
        {
            get
            {
                var index = Math.Min(CaretIndex, Text.Length - 1);
                if (index < 0 || !char.IsDigit(Text[index]))
                    return DateTimePart.Other;
                var separators = Text.Take(index).Count(c => c == ':');
                return separators < 3 ? (DateTimePart)separators : DateTimePart.Other;
            }
        }

        private static object CoerceValue(DependencyObject d, object value)
        {
            var maximum = ((TimeSpanUpDown)d).Maximum;
            return value != null && maximum.HasValue && (TimeSpan)value > maximum.Value ? maximum : value;
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (TimeSpanUpDown)d;
            var value = (TimeSpan?)e.NewValue;
            if (control.ParseText() == value)
                return;
            var caret = control.CaretIndex;
            control.Text = value.HasValue ? $"{(int)value.Value.TotalHours:00}:{value.Value.Minutes:00}:{value.Value.Seconds:00}" : string.Empty;
            control.CaretIndex = Math.Min(caret, control.Text.Length);
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            var value = ParseText();
            if (value.HasValue || Text.Length == 0)
                Value = value;
        }

        /// <summary>
        /// Only the Up and Down keys step the value here, unlike the toolkit's control, which also
        /// steps with its spinner buttons and the mouse wheel.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (!IsReadOnly && (e.Key == Key.Up || e.Key == Key.Down))
            {
                if (e.Key == Key.Up)
                    OnIncrement();
                else
                    OnDecrement();
                e.Handled = true;
                return;
            }
            base.OnPreviewKeyDown(e);
        }

        protected virtual void OnIncrement()
        {
            Step(1);
        }

        protected virtual void OnDecrement()
        {
            Step(-1);
        }

        private void Step(int sign)
        {
            TimeSpan unit;
            switch (CurrentDateTimePart)
            {
                case DateTimePart.Hour24: unit = TimeSpan.FromHours(1); break;
                case DateTimePart.Minute: unit = TimeSpan.FromMinutes(1); break;
                case DateTimePart.Second: unit = TimeSpan.FromSeconds(1); break;
                default: return;
            }
            var value = (Value ?? TimeSpan.Zero) + TimeSpan.FromTicks(unit.Ticks * sign);
            Value = value < TimeSpan.Zero ? TimeSpan.Zero : value;
        }

        /// <summary>
        /// Reads "h:m:s" with any number of hours; null for anything else.
        /// </summary>
        private TimeSpan? ParseText()
        {
            var parts = Text.Split(':');
            if (parts.Length != 3
                || !int.TryParse(parts[0], out var hours) || !int.TryParse(parts[1], out var minutes) || !int.TryParse(parts[2], out var seconds)
                || hours < 0 || minutes < 0 || minutes > 59 || seconds < 0 || seconds > 59)
                return null;
            return new TimeSpan(hours, minutes, seconds);
        }
    }
}
