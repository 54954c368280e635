using System.Runtime.CompilerServices;

using ObsaLix.Core.MVVM;
using ObsaLix.Core.Devices.Variants;
using ObsaLix.Core.Model;
using ObsaLix.Core.Model.Security;
using ObsaLix.Core.Model.WindowProviders;
using ObsaLix.Core.Providers;

using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;


#pragma warning disable 0649
#pragma warning disable 0169

namespace ObsaLix.Core.Devices
{

  /// <summary>
  /// Base class for all device types
  /// </summary>
  public abstract class CORIOmax : MvxModel
    {
        // Fields
        private bool _isRecording;
        private bool _isAnimating;
        private string _name = "NoName";
        private Operation _operation = Operation.BaseValue;


        #region Properties



        public string Name
        {
            get { return _name; }
            set { Set(ref _name, value); }
        }

        /// <summary>
        /// Der Betriebsmodus des Gerätes
        /// </summary>
        public Operation Operation
        {
            get { return _operation; }
            set
            {
                // The old value is captured before Set overwrites the field, so the message can
                // carry both the new and the previous mode.
                var oldOperation = _operation;
                // The message is published only when Set reports a real change; assigning the same
                // mode again sends nothing. Unlike IsRecording, this path does not guard against a
                // null Messenger.
                if (Set(ref _operation, value))
                    Messenger.Publish(new ConfigurationOperationChangedMesssage(this, _operation, oldOperation));
            }
        }



        public bool IsRecording
        {
            get { return _isRecording; }
            set
            {
                // Publishing only on an actual change keeps subscribers from reacting to repeated
                // assignments of the same state.
                if (Set(ref _isRecording, value))
                    Messenger?.Publish(new IsRecordingnChangedMesssage(this, _isRecording));
            }
        }


        /// <summary>
        /// Settings-Animation läuft gerade
        /// </summary>
        public bool IsAnimating
        {
            get { return _isAnimating; }
            set { Set(ref _isAnimating, value); }
        }

        #endregion

        /// <summary>
        /// Akzeptiert die letzten Änderungen in Settings und meldet sie per Nachricht
        /// </summary>
        public void AcceptChanges()
        {
            // The trace is tagged "CONFIG" and names the device through ToString, that is, through
            // Name.
            Mvx.TaggedTrace("CONFIG", $"AcceptChanges({this})");
            // No state is changed here; subscribers to ConfigurationAcceptChangesMesssage do the
            // work. With no Messenger, nothing is sent.
            Messenger?.Publish(new ConfigurationAcceptChangesMesssage(this));
        }

        /// <summary>
        /// Gibt den Namen des CORIOmaster zurück
        /// </summary>
        /// <returns>Name des CORIOmaster</returns>
        public override string ToString()
        {
            // Name defaults to "NoName", so this never returns null unless Name is set to null.
            return Name;
        }
    }


    /// <summary>
    /// Message class for a changed recording state
    /// </summary>
    public class IsRecordingnChangedMesssage : MvxMessage
    {
        public IsRecordingnChangedMesssage(object sender, bool state) : base(sender)
        {
            State = state;
        }

        public bool State { get; private set; }
    }

    /// <summary>
    /// Message class for an Operation Changed
    /// </summary>
    public class ConfigurationOperationChangedMesssage : MvxMessage
    {
        /// <summary>
        /// Both values are stored so receivers can react to the transition, not only the new mode.
        /// </summary>
        public ConfigurationOperationChangedMesssage(object sender, Operation newOperation,Operation oldOperation) : base(sender)
        {
            NewOperation = newOperation;
            OldOperation = oldOperation;
        }

        /// <summary>
        /// The Value of the new Operation
        /// </summary>
        public Operation NewOperation { get; private set; }

        /// <summary>
        /// The Value of the old Operation
        /// </summary>
        public Operation OldOperation { get; private set; }
    }

    /// <summary>
    /// Message class for an Accept Changes
    /// </summary>
    public class ConfigurationAcceptChangesMesssage : MvxMessage
    {
        public ConfigurationAcceptChangesMesssage(object sender) : base(sender)
        {
        }
    }
}
