/*
 * Declares an Expander subtype that adds no members or behavior of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace ObsaLix.WPF.Controls
{
    public class PropertyExpander : Expander
    {
    }
}
