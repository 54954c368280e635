using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using ObsaLix.Core.Services;
using ObsaLix.Core.ViewModels;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform.IoC;
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.ViewModels
{
    /// <summary>
    /// Base for all view models. Services are set by property injection after the constructor runs,
    /// so they cannot be used inside constructors.
    /// </summary>
    public abstract class BaseViewModel : MvxViewModel, IDisposable, INotifyDataErrorInfo
    {
        #region Injection

        [MvxInject]
        public IProductService ProductService { get; set; }
        [MvxInject]
        public IUsageReportingService UsageReporting { get; set; }
        [MvxInject]
        public IApplicationService Application { get; set; }
        [MvxInject]
        public IMvxMessenger Messenger { get; set; }
        [MvxInject]
        public IInteractionService InteractionService { get; set; }
        [MvxInject]
        public IConfigurationService ConfigurationService { get; set; }
        [MvxInject]
        public IEquipmentManagerService EquipmentManagerService { get; set; }
        [MvxInject]
        public IDeviceManagerService DeviceManagerService { get; set; }
        [MvxInject]
        public ISnapManagerService SnapManagerService { get; set; }
        [MvxInject]
        public ICORIOdiscoverService CORIOdiscoverService { get; set; }
        [MvxInject]
        public IClipboardService ClipboardService { get; set; }
        [MvxInject]
        public IEncoder100Service Encoder100Service { get; set; }
        #endregion

        #region Commands
        /// <summary>
        /// Gets Commands available.  Changes to this instance will trigger the Commands update event.
        /// See https://github.com/slodge/MvvmCross/wiki/Commands#a-quick-aside-to-explain-mvxcommandcollection-etc-and-mvxasynccommandcollection.
        /// </summary>
        public IMvxCommandCollection Commands { get; private set; }
        #endregion

        #region Construct/Destruct

        public BaseViewModel()
        {
            // Collects the [MvxCommand] methods of the runtime type, so commands declared in
            // derived classes are included.
            Commands = new Cirrious.MvvmCross.ViewModels.MvxAsyncCommandCollectionBuilder().BuildCollectionFor(this);
        }
        // Use C# destructor syntax for finalization code.
        // This destructor will run only if the Dispose method
        // does not get called.
        // It gives your base class the opportunity to finalize.
        // Do not provide destructors in types derived from this class.
        ~BaseViewModel()
        {
            // Do not re-create Dispose clean-up code here.
            // Calling Dispose(false) is optimal in terms of
            // readability and maintainability.
            Dispose(false);
        }

        private bool _disposed = false;

        [MvxCommand("Exit")]
        public void Exit()
        {
            // Asks the presenter to close the view for this view model.
            ChangePresentation(new MvvmCross.Core.ViewModels.MvxClosePresentationHint(this));
        }

        // The Dispose method is called by the user to 
        // release unmanaged resources along with managed ones.
        public void Dispose()
        {
            Dispose(true);
            // Use SupressFinalize in case a subclass 
            // of this type implements a finalizer.
            GC.SuppressFinalize(this);
        }

        // If disposing equals true, dispose all managed 
        // and unmanaged resources.
        protected virtual void Dispose(bool disposing)
        {
            // This guard makes disposal run at most once, even when both Dispose and the finalizer
            // reach it.
            if (_disposed) return;

            // Check to see if Dispose has already been called.
            if (disposing)
                OnDisposeManaged();

            // Call the appropriate methods to clean up 
            // unmanaged resources here.
            // If disposing is false, 
            // only the following code is executed.
            OnDisposeUnmanaged();

            // Note disposing has been done.
            _disposed = true;
        }

        protected virtual void OnDisposeUnmanaged()
        {
        }

        protected virtual void OnDisposeManaged()
        {
        }
        #endregion

        #region INotifyDataErrorInfo

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public IEnumerable GetErrors(string propertyName)
        {
            // A property with no errors returns null rather than an empty list.
            if (this._errors.ContainsKey(propertyName))
            {
                return this._errors[propertyName];
            }
            return null;
        }

        public bool HasErrors { get { return this._errors.Count > 0; } }

        private Dictionary<string, List<string>> _errors = new Dictionary<string, List<string>>();

        /// <summary>
        /// propertyName defaults to the calling member, so calling from a property setter files the
        /// error under that property.
        /// </summary>
        protected void AddError(string error,
            [CallerMemberName]string propertyName = "")
        {
            // Replaces any earlier errors for the property; only the latest message is kept.
            this._errors[propertyName] = new List<string> { error };
            this.NotifyErrorsChanged(propertyName);
        }

        protected void RemoveError([CallerMemberName]string propertyName = "")
        {
            if (this._errors.ContainsKey(propertyName))
                this._errors.Remove(propertyName);
            // ErrorsChanged fires even when the property had no errors to remove.
            this.NotifyErrorsChanged(propertyName);
        }
        private void NotifyErrorsChanged(string propertyName)
        {
            this.ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }
        #endregion
    }
}
