using ObsaLix.Core.Providers;

namespace ObsaLix.Core.Data
{
    /// <summary>
    /// Init objects for ObjectCreator whose values count by position and type (see Arguments).
    /// </summary>
    public class CustomTypeArguments<T> : Arguments
    {
        public CustomTypeArguments(T value) : base(value) { }
    }

    public class CustomTypeArguments<T1, T2> : Arguments
    {
        public CustomTypeArguments(T1 first, T2 second) : base(first, second) { }
    }
}
