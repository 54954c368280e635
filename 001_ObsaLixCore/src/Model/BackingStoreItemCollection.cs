using System.Collections.Generic;


namespace ObsaLix.Core.Model
{
    /// <summary>
    /// A name-keyed map of storage items; adding a duplicate key throws.
    /// </summary>
    public class BackingStoreItemCollection : Dictionary<string, BackingStoreItem>
    {
       
    }
}
