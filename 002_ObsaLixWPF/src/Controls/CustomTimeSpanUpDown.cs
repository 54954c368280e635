/*
 * Increment and decrement change the value only when the current part is a recognised time part;
 * on DateTimePart.Other both are ignored.
 */
using Xceed.Wpf.Toolkit;

namespace ObsaLix.WPF.Controls
{
    public class CustomTimeSpanUpDown : TimeSpanUpDown
    {
        protected override void OnIncrement()
        {
            if (CurrentDateTimePart != DateTimePart.Other)
                base.OnIncrement();
        }

        protected override void OnDecrement()
        {
            if (CurrentDateTimePart != DateTimePart.Other)
                base.OnDecrement();
        }
    }
}
