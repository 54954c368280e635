/*
 * Values do not follow rate order: At192K is 0 while At96K is 1.
 */
namespace ObsaLix.Core.Model
{
    public enum Encoder100AudioBitrate
    {
        At192K = 0,
        At96K = 1,
        At128K = 2,
        At256K = 3
    }




}
