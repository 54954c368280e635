/*
 * Gives pull and push controllers a shared set of steps: each public step method calls a protected
 * virtual hook, and each hook by default does nothing and returns a completed task. Subclasses
 * override only the hooks they need; CanvasController, for example, overrides OnPullAsync,
 * OnPushAsync and both order values.
 */
using System.Threading.Tasks;

namespace ObsaLix.Core.Devices.Controllers
{
    public abstract class PushPullController : ControllerBase, IPullable, IPushable
    {
        #region IPullable implementation

        /// <summary>
        /// The default of int.MaxValue applies to any subclass that does not override it;
        /// CanvasController sets 900 instead.
        /// </summary>
        public virtual int PullOrder => int.MaxValue;


        public Task BeforePullAsync()
        {
            return this.OnBeforePullAsync();
        }

        protected virtual Task OnBeforePullAsync()
        {
            // Task.FromResult gives an already-completed task, so an awaiting caller goes on at
            // once; the true value cannot be seen through the plain Task return type.
            return Task.FromResult(true);
        }



        public Task PullAsync()
        {
            return this.OnPullAsync();
        }

        protected virtual Task OnPullAsync()
        {
            return Task.FromResult(true);
        }



        public Task AfterPullAsync()
        {
            return OnAfterPullAsync();
        }

        protected virtual Task OnAfterPullAsync()
        {
            return Task.FromResult(true);
        }



        public Task AfterPullAcceptAsync()
        {
            return this.OnAfterPullAcceptAsync();
        }

        protected virtual Task OnAfterPullAcceptAsync()
        {
            return Task.FromResult(true);
        }

        #endregion

        #region IPushable implementation

        public virtual int PushOrder => int.MaxValue;


        public Task BeforePushAsync()
        {
            return this.OnBeforePushAsync();
        }

        protected virtual Task OnBeforePushAsync()
        {
            return Task.FromResult(true);
        }



        public Task PushAsync()
        {
            return this.OnPushAsync();
        }

        protected virtual Task OnPushAsync()
        {
            return Task.FromResult(true);
        }



        public Task AfterPushAsync()
        {
            return OnAfterPushAsync();
        }

        protected virtual Task OnAfterPushAsync()
        {
            return Task.FromResult(true);
        }



        public Task AfterPushAccept()
        {
            return this.OnAfterPushAccept();
        }

        protected virtual Task OnAfterPushAccept()
        {
            return Task.FromResult(true);
        }
        #endregion
    }
}
