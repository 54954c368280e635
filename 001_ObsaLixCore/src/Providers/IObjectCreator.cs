/*
 * Creates instances either from a runtime Type, returning object, or from a generic type argument.
 */
using System;

namespace ObsaLix.Core.Providers
{
    public interface IObjectCreator
    {
        object Create(Type type);

        T Create<T>();
    }
}
