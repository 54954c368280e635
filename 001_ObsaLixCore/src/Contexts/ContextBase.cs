using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using MvvmCross.Platform;
using ObsaLix.Core.Extensions;

namespace ObsaLix.Core.Contexts
{
    /// <summary>
    /// Holds the current state of a state machine. A change leaves the current state, makes the new
    /// one current (raising PropertyChanged for every property) and then enters it.
    /// </summary>
    public abstract class ContextBase<TState> : INotifyPropertyChanged where TState : StateBase
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public string Name { get; set; }

        public TState State { get; private set; }

        /// <summary>
        /// Starts the change without waiting for it; used from within a state's own work.
        /// </summary>
        public void ChangeState<T>(T state, [CallerMemberName] string methodName = null) where T : TState
        {
            this.ChangeStateAsync(state, methodName).Forget();
        }

        /// <summary>
        /// Completes once the new state has been entered; an exception from entering reaches the
        /// caller.
        /// </summary>
        public async Task ChangeStateAsync<T>(T state, [CallerMemberName] string methodName = null) where T : TState
        {
            var previous = this.State;
            Mvx.TaggedTrace("state", $"{this.Name}: {previous} -> {state} ({methodName})");

            if (previous != null)
                await previous.ExitAsync();

            this.State = state;
            // The flags a context forwards all depend on the state, so every property is reported.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(string.Empty));

            await state.StateChangedAsync();
        }
    }
}
