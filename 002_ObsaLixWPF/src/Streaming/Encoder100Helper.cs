using Maevex.Types;
using ObsaLix.Core.Model;
using SV2Client;

namespace ObsaLix.Streaming.Core
{
    /// <summary>
    /// Copies between the Encoder100 model and the unit's settings in the Encoder100 SDK.
    /// </summary>
    public static class Encoder100Helper
    {
        /// <summary>
        /// The unit's address, name and stream action become the model's values from the device.
        /// </summary>
        public static void UpdateEncoder(UnitSnapshot snapshot, Encoder100 encoder)
        {
            var settings = (EncoderSettingsData)((ContextData)snapshot.Context).Settings;
            encoder.IPAddress = snapshot.Uri.Host;
            encoder.Name = settings.FriendlyName;
            encoder.IsAccessible = true;
            encoder.State = settings.Action == StreamAction.Start ? Encoder100EncoderState.Encoding : Encoder100EncoderState.Ready;
            foreach (var name in new[] { nameof(encoder.IPAddress), nameof(encoder.Name), nameof(encoder.IsAccessible), nameof(encoder.State) })
                encoder.AcceptUpdateFromDevice(name);
        }

        /// <summary>
        /// The model's settings that the unit's settings carry (its name) go to the unit.
        /// </summary>
        public static void UpdateMaevexEncoderSettings(EncoderSettingsData settings, Encoder100 encoder)
        {
            settings.FriendlyName = encoder.Name;
        }
    }
}
