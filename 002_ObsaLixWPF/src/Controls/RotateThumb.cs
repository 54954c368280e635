/*
 * Declares a Thumb subtype that adds no members or behavior of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ObsaLix.WPF.Controls
{
    public class RotateThumb : Thumb
    {                                                    

    }
}
