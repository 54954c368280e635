/*
 * Encoder states numbered 0 to 4, Initializing first and the default.
 */
namespace ObsaLix.Core.Model
{
    public enum Encoder100EncoderState
    {
        Initializing = 0,
        Ready = 1,
        AwaitingConnection = 2,
        Encoding = 3,
        Recording = 4
    }


}
