/*
 * Flag bits; Input | Output gives 3, None gives 0.
 */
using System;

namespace ObsaLix.Core.Model
{
    [Flags]
    public enum AllowedCardCategory
    {
        None = 0x00,
        Input = 0x01,
        Output = 0x02,
    }
}
