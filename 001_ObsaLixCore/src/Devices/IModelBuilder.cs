/*
 * Creates model objects by runtime type or generic type, with an optional initialising object
 * defaulting to null.
 */
using System;

namespace ObsaLix.Core.Devices
{
    public interface IModelBuilder
    {
        object Create(Type type, object initObject = null);

        T Create<T>(object initObject = null);
    }
}
