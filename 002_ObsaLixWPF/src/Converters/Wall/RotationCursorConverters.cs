/*
 * Picks one of four resize cursors so that a resize thumb's arrow follows its item's rotation.
 * Each subclass fixes the arrow shown at zero rotation by its index into the shared cursor array.
 * Convert counts whole 45-degree steps and moves that many places round the array. Conversion back
 * is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Input;

namespace ObsaLix.WPF.Converters.Wall
{
    /// <summary>
    /// Rotation in degrees → the resize cursor of a thumb whose unrotated cursor is given by the
    /// subclass. Each 45 degrees clockwise turns the arrow one step: NS → NESW → WE → NWSE → NS.
    /// </summary>
    public abstract class RotationCursorConverter : IValueConverter
    {
        private static readonly Cursor[] ResizeCursors = { Cursors.SizeNS, Cursors.SizeNESW, Cursors.SizeWE, Cursors.SizeNWSE };

        private readonly int _unrotatedIndex;

        protected RotationCursorConverter(int unrotatedIndex)
        {
            _unrotatedIndex = unrotatedIndex;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Math.Round rounds halves to even, so 22.5 degrees gives 0 steps and 67.5 gives 2.
            var steps = (int)Math.Round(System.Convert.ToDouble(value, culture) / 45);
            // Adding 4 after the first modulo keeps negative angles in range, e.g. NS at -50
            // degrees: -1 step, (0 - 1) % 4 = -1, (-1 + 4) % 4 = 3, which gives SizeNWSE.
            return ResizeCursors[(((_unrotatedIndex + steps) % 4) + 4) % 4];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public class RotationNSCursorConverter : RotationCursorConverter
    {
        public RotationNSCursorConverter() : base(0) { }
    }

    public class RotationNESWCursorConverter : RotationCursorConverter
    {
        public RotationNESWCursorConverter() : base(1) { }
    }

    public class RotationWECursorConverter : RotationCursorConverter
    {
        public RotationWECursorConverter() : base(2) { }
    }

    public class RotationNWSECursorConverter : RotationCursorConverter
    {
        public RotationNWSECursorConverter() : base(3) { }
    }
}
