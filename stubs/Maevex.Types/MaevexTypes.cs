// Stands in for Maevex.Types (the Encoder100 SDK's data types): unit context and settings, stream actions,
// encoder info, and the per-setting results of a controller call.
using System.Collections.Generic;
using System.Linq;

namespace Maevex.Types
{
    public class ContextData
    {
        public SettingsData Settings { get; set; }
    }

    public abstract class SettingsData
    {
        public virtual SettingsData DeepClone()
        {
            return (SettingsData)MemberwiseClone();
        }
    }

    public enum StreamAction
    {
        Stop,
        Start
    }

    public class EncoderSettingsData : SettingsData
    {
        public byte[] HdmiInEdid { get; set; }
        public StreamAction Action { get; set; }
        public string FriendlyName { get; set; }

        public override SettingsData DeepClone()
        {
            var clone = (EncoderSettingsData)base.DeepClone();
            clone.HdmiInEdid = (byte[])HdmiInEdid?.Clone();
            return clone;
        }
    }

    public enum DeviceType
    {
        Encoder
    }

    public class EncoderInfoData
    {
        public DeviceType DeviceType { get; set; }
        public string StreamAddress { get; set; }
    }

    /// <summary>
    /// The outcome of one part (Source) of a controller call.
    /// </summary>
    public class Result
    {
        public bool IsSuccess { get; set; }
        public string Source { get; set; }
        public string Value { get; set; }
    }

    public static class ResultExtensions
    {
        public static bool IsCompleteSuccess(this IEnumerable<Result> results)
        {
            return results.All(r => r.IsSuccess);
        }
    }
}
