using ObsaLix.Core.Model;

namespace ObsaLix.Core.Providers
{
    /// <summary>
    /// An init object for ObjectCreator whose values count by position and type, not by name. The
    /// wrappers below are this one idea under the names their callers use; their type arguments are the
    /// types of the values, in order.
    /// </summary>
    public abstract class Arguments
    {
        protected Arguments(params object[] values)
        {
            Values = values;
        }

        public object[] Values { get; private set; }
    }

    public class Parameter<T> : Arguments
    {
        public Parameter(T value) : base(value) { }
    }

    public class ViewModelParameter<T> : Arguments
    {
        public ViewModelParameter(T value) : base(value) { }
    }

    public class DialogParameter<T> : Arguments
    {
        public DialogParameter(T value) : base(value) { }
    }

    public class ah<T> : Arguments
    {
        public ah(T value) : base(value) { }
    }

    public class FromIndexType<T> : Arguments
    {
        public FromIndexType(T value) : base(value) { }
    }

    public class FromIndexType<T1, T2> : Arguments
    {
        public FromIndexType(T1 isEditMode, T2 index) : base(isEditMode, index) { }
    }

    public class Pair<T1, T2> : Arguments
    {
        public Pair(T1 first, T2 second) : base(first, second) { }
    }
}
