/*
 * Saves and loads application settings as IApplicationSettings objects through a matched pair of
 * calls.
 */
using ObsaLix.Core.Model;
using ObsaLix.Core.Stores.IO;
using MvvmCross.Platform;
using ObsaLix.Core.Services;
using System.Xml.Serialization;

namespace ObsaLix.Core.Stores
{
	public interface IApplicationSettingsStore
	{
		void SaveSettings(IApplicationSettings appSettings);

		IApplicationSettings LoadSettings();
	}
}
