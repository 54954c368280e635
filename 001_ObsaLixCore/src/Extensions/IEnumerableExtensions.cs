namespace ObsaLix.Core.Extensions
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Reflection;
	using System.Threading.Tasks;
	using Core.Devices;

	public static class IEnumerableExtensions
	{
		public static void ForEach<T>(this IEnumerable<T> enumeration, Action<T> action)
		{
			foreach (T item in enumeration)
			{
				action(item);
			}
		}

		public static async Task ForEachAsync<T>(this IEnumerable<T> list, Func<T, Task> func)
		{
			using (var enumerator = list.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					await func(enumerator.Current);
				}
			}
		}

		public static void RemoveAll<T>(this ICollection<T> collection, Predicate<T> match)
		{
			if (match == null)
				throw new ArgumentNullException("match");

			collection.Where(entity => match(entity)).ToList().ForEach(entity => collection.Remove(entity));
		}
		public static IEnumerable<TResult> OfType<TResult>(this IEnumerable<TResult> enumeration, Type type)
		{
			var typeInfo =
#if NETFX_CORE
type.GetTypeInfo();
#else
type;
#endif

			foreach (TResult value in enumeration)
			{
				if (typeInfo.IsAssignableFrom
#if NETFX_CORE
(value.GetType().GetTypeInfo())
#else
(value.GetType())
#endif
)
				{
					yield return value;
				}
			}
		}
	}
}
