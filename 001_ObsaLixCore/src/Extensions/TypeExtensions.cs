using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ObsaLix.Core.Extensions
{
    public static class TypeExtensions
    {
        public static IEnumerable<Type> DoesNotImplement<TInterface>(this IEnumerable<Type> types)
        {
            var typeInfo =
#if NETFX_CORE
typeof(TInterface).GetTypeInfo();
#else
typeof(TInterface);
#endif

            return types.Where(t => !typeInfo.IsAssignableFrom
#if NETFX_CORE
(t.GetTypeInfo())
#else
(t)
#endif
);
        }
    }
}
