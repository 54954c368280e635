/*
 * Declares an item property change handler delegate and small device setting enums, most with Off
 * at 0 so an unset setting reads Off.
 */
using ObsaLix.Core.Devices;

namespace ObsaLix.Core.Model
{
    public delegate void ItemPropertyChangedEventHandler(object sender, ItemPropertyChangedEventArgs args);

    public enum SCHShrink
    {
        Off = 0, On
    }
    public enum SCVShrink
    {
        Off = 0, On
    }

    public enum SCFTB
    {
        Off = 0, On
    }
    public enum HDCP_Active
    {
        Off = 0, Active
    }
    public enum HDCP_Required
    {
        Off = 0, Required
    }

    /// <summary>
    /// Three options; HoldOn is 0 and the default.
    /// </summary>
    public enum HDCP_Downstream
    {
        HoldOn = 0, KeepOff, FollowSources
    }

    public enum HDCP_Enabled
    {
        Off=0, Supported
    }

    /// <summary>
    /// UserCertificate_Enabled and Secure_Mode put On at 0, so their default is On.
    /// </summary>
    public enum UserCertificate_Enabled
    {
        On = 0, Off
    }

    public enum Secure_Mode
    {
        On=0, Off
    }

    public enum VFlip
    {
        Off = 0, On
    }

    public enum HFlip
    {
        Off = 0, On
    }

    /// <summary>
    /// p is 0 and i is 1.
    /// </summary>
    public enum ScanType
    {
        p = 0,
        i
    }
    public enum CutToBlack
    {
        Off, On
    }
    public enum Encoder100FrameSizeOrigin
    {
        UseInputFrame = 0,
        UseExplicit
    }
}
