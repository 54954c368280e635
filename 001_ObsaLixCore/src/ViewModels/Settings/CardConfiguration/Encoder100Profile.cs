/*
 * Holds an encoder profile as a target bitrate, a bitrate encoding type and a profile name. Value
 * equality uses only the bitrate and encoding type. Two profiles that differ only in name are
 * therefore equal and hash alike, so collections and lookups treat them as one entry.
 */
using ObsaLix.Core.Model;

namespace ObsaLix.Core.ViewModels.Settings.CardConfiguration
{
    public class Encoder100Profile
    {
        public Encoder100Profile(int targetBitrate, BitrateEncodingType bitrateEncoding, Encoder100Profiles encoderProfileName)
        {
            TargetBitrate = targetBitrate;
            BitrateEncoding = bitrateEncoding;
            EncoderProfileName = encoderProfileName;
        }

        public int TargetBitrate { get; set; }

        public BitrateEncodingType BitrateEncoding { get; set; }

        public Encoder100Profiles EncoderProfileName { get; set; }

        public override bool Equals(object obj)
        {
            // The exact runtime types must match, so an instance of a derived class never equals a
            // base instance, even when the values are identical.
            if ((obj == null) || !this.GetType().Equals(obj.GetType()))
            {
                return false;
            }
            else
            {
                Encoder100Profile p = obj as Encoder100Profile;
                // EncoderProfileName is ignored, so (5000, same encoding, name A) equals (5000,
                // same encoding, name B).
                return (this.TargetBitrate == p.TargetBitrate) && (this.BitrateEncoding == p.BitrateEncoding);
            }
        }

        public override int GetHashCode()
        {
            // The hash uses the same two fields as Equals, so equal profiles always hash alike,
            // whatever their names.
            return TargetBitrate.GetHashCode() ^ BitrateEncoding.GetHashCode();
        }
    }
}
