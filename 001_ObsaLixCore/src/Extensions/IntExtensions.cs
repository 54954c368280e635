using System;

namespace ObsaLix.Core.Extensions
{
    public static class IntExtensions
    {
        /// <summary>
        /// Modifies integers that are out of an min and max range, to a value that is within the range.
        /// </summary>
        /// <param name="min">minimum - lower limit in range</param>
        /// <param name="max">maximum - upper limit in range</param>
        public static int LimitToRange(this Int32 value, int min, int max)
        {
            // min is tested first, so min should not exceed max.
            if (value < min)
            {
                return min;
            }
            else if (value > max)
            {
                return max;
            }

            return value;
        }
		
		public static Int32 MakeEven(this int number, bool up = true)
		{
			// Negative odd numbers give a remainder of -1, so they are adjusted too: -3 becomes
			// -2.
			if (number % 2 != 0)
			{
				number = number + ((up) ? 1 : -1);
			}
			return number;
		}
    }
}
