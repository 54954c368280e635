/*
 * Bit flags for overlapping sides, each its own bit, so Left | Top equals 6.
 */
using System;

namespace ObsaLix.Core.ViewModels.EdgeBlend
{
	[Flags]
	public enum EdgeBlendPairOverlapSide
    {
        None = 1 << 0,
        Left = 1 << 1,
        Top = 1 << 2,
        Right = 1 << 3,
        Bottom = 1 << 4
    }
}
