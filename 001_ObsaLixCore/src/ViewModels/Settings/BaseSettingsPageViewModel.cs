/*
 * Base class for settings pages, providing bindable busy, save-result and message properties,
 * overridable save and cancel hooks, and a reflection helper that copies settings between two
 * objects. Start subscribes to ConfigurationSystemSettingsChangedMesssage and to the device
 * context's PropertyChanged. Both handlers raise change for every property, so derived flags such
 * as CanExecuteSave are re-read by the view. OnDisposeManaged removes both subscriptions, so a
 * started page keeps receiving events until it is disposed.
 */
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using System.ComponentModel;
using System.Reflection;
using System.Threading.Tasks;

namespace ObsaLix.Core.ViewModels.Settings
{
    public class BaseSettingsPageViewModel : BasePageViewModel
    {
        #region Fields
        /// <summary>
        /// Token from Messenger.Subscribe, needed to unsubscribe; holding it also keeps the
        /// MvvmCross subscription from being collected.
        /// </summary>
        private MvxSubscriptionToken _wallPixelSizeChangedMessageToken;
        private bool _isBusy;
        private bool? _saveSucceed;
        private string _actionResultContents;
        #endregion

        #region Properties
        public bool CanExecuteSave
        {
            get
            {
                return DeviceManagerService.DeviceContext.CanPushSettingsAsync;
            }
        }

        /// <summary>
        /// Both button flags are false unless a derived page overrides them.
        /// </summary>
        public virtual bool ShowSaveButton { get; }

        public virtual bool ShowApplyButton { get; }

        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value;
                RaisePropertyChanged(nameof(IsBusy));
            }
        }

        public bool? SaveSucceed
        {
            get { return _saveSucceed; }
            set
            {
                _saveSucceed = value;
                RaisePropertyChanged(nameof(SaveSucceed));
            }
        }

        /// <summary>
        /// Backed by _actionResultContents.
        /// </summary>
        public string SuccessContents
        {
            get { return _actionResultContents; }
            set
            {
                _actionResultContents = value;
                RaisePropertyChanged(nameof(SuccessContents));
            }
        }

        public virtual string ApplyButtonText { get; } = "Apply";
        #endregion

        public override void Start()
        {
            _wallPixelSizeChangedMessageToken = Messenger.Subscribe<ConfigurationSystemSettingsChangedMesssage>(OnConfigurationSystemSettingsChanged);
            DeviceManagerService.DeviceContext.PropertyChanged += DeviceContext_PropertyChanged; 
        }

        private void OnConfigurationSystemSettingsChanged(ConfigurationSystemSettingsChangedMesssage obj)
        {
            RaiseAllPropertiesChanged();
        }

        private void DeviceContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RaiseAllPropertiesChanged();
        }

        protected override void OnDisposeManaged()
        {
            this.Messenger?.Unsubscribe<ConfigurationSystemSettingsChangedMesssage>(_wallPixelSizeChangedMessageToken);
            DeviceManagerService.DeviceContext.PropertyChanged -= DeviceContext_PropertyChanged;
        }

        #region Methods
        /// <summary>
        /// Default save finishes at once with a completed task, so pages that have nothing to push
        /// can simply not override it.
        /// </summary>
        public virtual Task SaveSettings()
        {
            return Task.FromResult<object>(null);
        }

        public virtual void CancelSettings()
        { }

        #endregion

        /// <summary>
        /// Uses the runtime type of fromObject, not T, so toObject must have the same properties or
        /// SetValue throws. The copy is one level deep: reference-typed values are assigned, not
        /// cloned, and nested objects are not walked.
        /// </summary>
        protected void UpdateSettingsValues<T>(T fromObject, T toObject)
        {
            foreach (var fromPropertyInfo in fromObject.GetType().GetRuntimeProperties())
            {
                var declareTypeInfo = fromPropertyInfo.DeclaringType.GetTypeInfo();
                // Only writable properties declared on a type that implements Devices.IXmlable are
                // copied; properties declared on a base type outside that interface are skipped.
                if (fromPropertyInfo.CanWrite && typeof(Devices.IXmlable).GetTypeInfo().IsAssignableFrom(declareTypeInfo))
                {
                    var hasInternalOnlyAttribute = false;
                    // Inherited attributes are included; a matching InternalOnlyPropertyAttribute
                    // keeps the target's value untouched.
                    foreach (var attr in fromPropertyInfo.GetCustomAttributes(true))
                    {
                        if (attr.GetType().IsAssignableFrom(typeof(ObsaLix.Core.Model.InternalOnlyPropertyAttribute)))
                        {
                            hasInternalOnlyAttribute = true;
                            break;
                        }
                    }
                    if (!hasInternalOnlyAttribute)
                    {
                        fromPropertyInfo.SetValue(toObject, fromPropertyInfo.GetValue(fromObject));
                    }
                }
            }
        }
    }
}
