/*
 * Adds no data beyond Exception, and its three constructors forward to the matching base overloads
 * for message and inner exception.
 */
using System;

namespace ObsaLix.Core.Devices.Controllers
{
	public class RemovePresetFilesFailedException
	 : Exception
	{
		public RemovePresetFilesFailedException() : base() {}
		public RemovePresetFilesFailedException(string message) : base(message) {
		}

		public RemovePresetFilesFailedException(string message, Exception innerException) : base(message, innerException) {
		}
	}
}
