/*
 * Scope object for a using block that switches the configuration's operation to base value and on
 * Dispose restores the saved operation.
 */
namespace ObsaLix.Core.Devices.Scoping
{
    using System;
    using MvvmCross.Platform;
    public class UpdateConfigurationBaseValues : IDisposable
    {
        public CORIOmaster Configuration { get; private set; }

        public Model.Operation CurrentOperation { get; private set; }
        public UpdateConfigurationBaseValues(CORIOmaster configuration)
        {
            this.Configuration = configuration;
            CurrentOperation = this.Configuration.Operation;
            // If the operation already is base value, nothing is changed or logged.
            if (Configuration.Operation != Model.Operation.BaseValue)
            {
                Mvx.TaggedTrace("rev",$"UpdateBaseValues SUPPENDED was {CurrentOperation}");
                this.Configuration.Operation = Model.Operation.BaseValue;
            }
        }

        public void Dispose()
        {
            // Compared with the saved value rather than base value, so an operation changed inside
            // the scope is also reverted.
            if (Configuration.Operation != CurrentOperation)
            {
                Mvx.TaggedTrace("rev", $"UpdateBaseValues RESTORED from {Configuration.Operation} to {CurrentOperation}");
                this.Configuration.Operation = CurrentOperation;
            }
        }
    }
}
