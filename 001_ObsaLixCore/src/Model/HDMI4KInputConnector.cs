/*
 * Describes a 4K HDMI video input connector that extends the common video input. It adds two
 * HDMI-only property IDs to the set the base class polls for. The constructor defaults TypeChoice
 * to HDMI and sets both window quality values to 4096. Its analogue offsets and type choice are
 * all stored through the base GetValue and SetValue.
 */
using ObsaLix.Core.Devices;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace ObsaLix.Core.Model
{
    public class HDMI4KInputConnector : VideoInputConnector
    {
        /// <summary>
        /// This function returns the property IDs this object wants to populate itself with.
        /// </summary>
        /// <returns>Enumerable of UpdatePropertyItems (ID and Operation)</returns>
        public override IEnumerable<UpdatePropertyItem> GetUpdatePollingProperties()
        {
            // The base polling items are yielded first; the two HDMI-only IDs are added after
            // them, so the base order is kept.
            foreach (var u in base.GetUpdatePollingProperties())
                yield return u;

            // 4K HDMI only opperation supports these commands
            yield return new UpdatePropertyItem(this, "HDMI");
            yield return new UpdatePropertyItem(this, "HDCP_Required");
        }

        [InternalOnlyProperty]
        [XmlIgnore]
        public override string DefaultEquipmentName { get; } = "Default 4K 16:9 Source";

        public HDMI4KInputConnector() : base()
        {
            // The stored default is an HDMI4KTypeChoice, which is what the cast in the TypeChoice
            // getter expects.
            this.SetValue(HDMI4KTypeChoice.HDMI, nameof(TypeChoice), Operation.DefaultValue, true);
            // Desired and best window quality are both 4096 here, while the non-HDMI media
            // connector asks for 2048 and allows up to 4096.
            this.DesiredWindowQuality = 4096;
            this.BestWindowQuality = 4096;
        }

        public int AnH_Offset
        {
            get => (int)this.GetValue(nameof(AnH_Offset));
            set => this.SetValue(value, nameof(AnH_Offset));
        }
        public int AnV_Offset
        {
            get
            {
                return (int)this.GetValue(nameof(AnV_Offset));
            }
            set => this.SetValue(value, nameof(AnV_Offset));
        }

        /// <summary>
        /// TypeChoice is marked both internal-only and XmlIgnore, so it is left out of XML
        /// serialisation.
        /// </summary>
        [InternalOnlyProperty]
        [XmlIgnore]
        public HDMI4KTypeChoice TypeChoice { get => (HDMI4KTypeChoice)this.GetValue(nameof(TypeChoice)); set => this.SetValue(value, nameof(TypeChoice)); }
    }
}
