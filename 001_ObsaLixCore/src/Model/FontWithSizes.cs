/*
 * Pairs a font name with a list of its sizes.
 */
using System.Collections.Generic;

namespace ObsaLix.Core.Model
{
    public class FontWithSizes
    {
        public string Name { get; set; }
        public List<int> Sizes { get; set; }

        public FontWithSizes(string name)
        {
            Name = name;
            // Sizes starts as an empty list rather than null.
            Sizes = new List<int>();
        }
    }
}
