/*
 * Error with a settable description and numeric code.
 */
namespace ObsaLix.Core.Messaging.Errors
{
    public interface IError
    {
        string Description { get; set; }

        int Code { get; set; }
    }
}
