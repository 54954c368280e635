/*
 * Abstract base for IError implementations that holds a numeric error code and a description,
 * which defaults to empty.
 */
namespace ObsaLix.Core.Messaging.Errors
{
    public abstract class ErrorBase : IError
    {
        public int Code { get; set; }
        public string Description { get; set; }
        public ErrorBase(int code, string description = "")
        {
            Code = code;
            Description = description;
        }

    }
}
