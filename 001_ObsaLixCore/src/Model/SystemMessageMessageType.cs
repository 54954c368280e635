/*
 * Four message kinds: Normal (the zero default), Info, Error and Timeout.
 */
namespace ObsaLix.Core.Model
{
    public enum SystemMessageMessageType
    {
        Normal,
        Info,
        Error,
        Timeout
    }
}
