/*
 * Analog audio input connector type. It adds nothing to AudioInputConnector beyond an empty
 * constructor.
 */
namespace ObsaLix.Core.Model
{
    public class AnalogAudioInputConnector : AudioInputConnector
    {
        public AnalogAudioInputConnector()
        {

        }
    }
}
