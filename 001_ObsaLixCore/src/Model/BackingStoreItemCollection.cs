/*
 * Maps string keys to BackingStoreItem entries and adds nothing to Dictionary.
 */
using System.Collections.Generic;
using ObsaLix.Core.Devices;


namespace ObsaLix.Core.Model
{
    public class BackingStoreItemCollection : Dictionary<string, BackingStoreItem>
    {
       
    }
}
