/*
 * Decodes the three-letter manufacturer ID from a raw EDID block into a new Edid object.
 */
using System.Diagnostics;
using System.Dynamic;
using System.IO;
using System.Xml.Serialization;
using ObsaLix.Core.Devices;
using ObsaLix.Core.Providers;
using Conditional = System.Diagnostics.ConditionalAttribute;

namespace ObsaLix.Core.Model
{
    public class Edid
    {
        public string ManfacturerID { get; set; }

        /// <summary>
        /// Reads only bytes 8 and 9, so the array must hold at least 10 bytes or indexing throws.
        /// </summary>
        public static Edid FromByteArray(byte[] edidArray)
        {
            var output = ObjectCreator.Create<Edid>();

            var new_manfacturer_id = new char[3];
            // The two bytes form a big-endian 16-bit value packing three 5-bit letters, where 1 is
            // 'A' and 26 is 'Z'. With bytes 0x04 and 0x21, id0 is 1, id1 is (0x20 & 0x18) | 1 = 1,
            // and id2 is 1, which gives "AAA". A field of 0 yields '@'.
            var id0_val = edidArray[8] >> 2 & 0x1F;
            var id1_val = edidArray[8] << 3 & 0x18 | edidArray[9] >> 5 & 0x07;
            var id2_val = edidArray[9] & 0x1F;
            new_manfacturer_id[0] = (char)('A' + id0_val - 1);
            new_manfacturer_id[1] = (char)('A' + id1_val - 1);
            new_manfacturer_id[2] = (char)('A' + id2_val - 1);

            output.ManfacturerID = new string(new_manfacturer_id);
            return output;
        }
    }
}
