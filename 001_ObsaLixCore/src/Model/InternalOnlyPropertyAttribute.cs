/*
 * Marker for properties such as Connector's computed names; repeatable and inherited, with no
 * members of its own.
 */
using System;

namespace ObsaLix.Core.Model
{
    [AttributeUsage(
    AttributeTargets.Property,
    Inherited = true,
    AllowMultiple = true)]
    public class InternalOnlyPropertyAttribute : Attribute
    {
       
    }
}
