using System.Collections.Generic;

namespace ObsaLix.WPF.Controls
{
    /// <summary>
    /// Remembers an open or closed flag per key, with "Common" starting open; keys never set read
    /// as closed.
    /// </summary>
    public class PropertyExpanderGroup
    {
        public Dictionary<object, bool> expandStates = new Dictionary<object, bool>();

        public PropertyExpanderGroup()
        {
            this["Common"] = true;
        }

        public bool this[object key]
        {
            get
            {
                if (expandStates.ContainsKey(key))
                    return expandStates[key];
                else
                    return false;

            }
            set
            {
                // Setting adds an unknown key or overwrites a known one; a null key throws from
                // the dictionary.
                if (!expandStates.ContainsKey(key))
                    expandStates.Add(key, value);

                expandStates[key] = value;
            }
        }
    }
}
