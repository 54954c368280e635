/*
 * Wraps one value as a positional init object for ObjectCreator, through With.Parameters.Create
 * for any type or ModelBuilderArgs for a configuration. When the value is null, ObjectCreator
 * takes its type from the wrapper's type argument.
 */
using ObsaLix.Core.Devices;
using ObsaLix.Core.Providers;

namespace ObsaLix.Core.Model
{
    /// <summary>
    /// A single value as an init object for ObjectCreator (see Arguments).
    /// </summary>
    public class TypedArgument<T> : Arguments
    {
        public TypedArgument(T value) : base(value) { }
    }

    public static class With
    {
        public static class Parameters
        {
            public static TypedArgument<T> Create<T>(T value)
            {
                return new TypedArgument<T>(value);
            }
        }
    }

    public static class ModelBuilderArgs
    {
        public static TypedArgument<CORIOmaster> ForCORIOmasterConfiguration(CORIOmaster configuration)
        {
            return new TypedArgument<CORIOmaster>(configuration);
        }
    }
}
