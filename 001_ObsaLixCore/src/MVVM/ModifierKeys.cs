/*
 * Flag bits that combine, e.g. Control | Shift is 2 + 4 = 6.
 */
using System;

namespace ObsaLix.Core.MVVM
{
    [Flags]
    public enum ModifierKeys
    {
        None = 0,
        Alt = 1,
        Control = 2,
        Shift = 4,
        Windows = 8
    }
}
