using System.Threading.Tasks;

namespace ObsaLix.Core.Contexts
{
    /// <summary>
    /// One state of a <see cref="ContextBase{TState}"/>. The context calls StateChangedAsync once
    /// this state has become its current state, and the state it replaces is left first.
    /// </summary>
    public abstract class StateBase
    {
        /// <summary>
        /// Work done on entering the state; a state may change the context's state again from here.
        /// </summary>
        protected virtual Task OnEnterAsync()
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// Work done when the context leaves this state for another one.
        /// </summary>
        protected virtual Task OnExitAsync()
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// Called by the context after this state has become current; enters the state.
        /// </summary>
        public virtual Task StateChangedAsync()
        {
            return OnEnterAsync();
        }

        internal Task ExitAsync()
        {
            return OnExitAsync();
        }

        public override string ToString()
        {
            return GetType().Name;
        }
    }
}
