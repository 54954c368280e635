/*
 * Supplies the current time through a read-only DateTime property named Now.
 */
using System;

namespace ObsaLix.Core.Providers
{

	public interface IDateTimeProvider
	{
		DateTime Now { get; }
	}
}
