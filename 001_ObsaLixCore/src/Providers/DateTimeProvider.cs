using System;

namespace ObsaLix.Core.Providers
{
	/// <summary>
	/// The system clock, registered in App as IDateTimeProvider.
	/// </summary>
	public class DateTimeProvider : IDateTimeProvider
	{
		public DateTime Now => DateTime.Now;
	}
}
