using ObsaLix.Core.Model;
using ObsaLix.Core.Providers;
using SV2Client;

namespace ObsaLix.Streaming.Core
{
    /// <summary>
    /// Builds the Encoder100 model of a unit the Encoder100 monitor reports; the unit's Uuid
    /// becomes the serial number the service matches encoders by.
    /// </summary>
    public class Encoder100ModelFactory
    {
        public Encoder100 Create(UnitSnapshot snapshot)
        {
            var encoder = ObjectCreator.Create<Encoder100>();
            encoder.SetValueNoTrackUndo(snapshot.Uuid, nameof(Encoder100.SerialNumber));
            Encoder100Helper.UpdateEncoder(snapshot, encoder);
            return encoder;
        }
    }
}
