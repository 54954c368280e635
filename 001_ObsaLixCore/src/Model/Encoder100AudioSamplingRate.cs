/*
 * Not in rate order: At48000HZ is 0, At32000HZ 1, At44100HZ 2.
 */
namespace ObsaLix.Core.Model
{
    public enum Encoder100AudioSamplingRate
    {
        At48000HZ = 0,
        At32000HZ = 1,
        At44100HZ = 2
    }


}
