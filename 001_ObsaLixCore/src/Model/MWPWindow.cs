/*
 * Window variant that changes metadata rather than behaviour. It defaults LabelFormat to
 * SourceAlias and narrows the supported label formats to four. Geometry, border, canvas, input,
 * WDPQ and Zorder properties are overridden only to mark them DeviceReadOnlyProperty. Bezel,
 * physical size and label placement properties instead get InternalOnlyProperty and XmlIgnore.
 * Every override delegates its get and set unchanged to Window.
 */
using System.Xml.Serialization;

namespace ObsaLix.Core.Model
{
    public class MWPWindow : Window
    {
        public MWPWindow()
        {
            // Stored as a default value. The default, SourceAlias, is one of the four formats that
            // SupportedLabelFormats lists.
            SetValue(LabelFormat.SourceAlias, "LabelFormat", Operation.DefaultValue);
        }

        /// <summary>
        /// Returns a new array on each read, so a caller that changes the result does not affect
        /// later reads.
        /// </summary>
        public override LabelFormat[] SupportedLabelFormats
        {
            get{return new[]{LabelFormat.CustomText, LabelFormat.SourceAlias, LabelFormat.CustomTextSourceAlias, LabelFormat.SourceAliasCustomText};}
        }

        /// <summary>
        /// From here through Zorder the overrides only add DeviceReadOnlyProperty. The setters
        /// still assign through to the base.
        /// </summary>
        [DeviceReadOnlyProperty]
        public override int BdrPixWidth
        {
            get{return base.BdrPixWidth;}
            set{base.BdrPixWidth = value;}
        }

        [DeviceReadOnlyProperty]
        public override PortableColor BdrRGB
        {
            get{return base.BdrRGB;}
            set{base.BdrRGB = value;}
        }

        [DeviceReadOnlyProperty]
        public override int CanWidth
        {
            get{return base.CanWidth;}
            set{base.CanWidth = value;}
        }

        [DeviceReadOnlyProperty]
        public override int CanHeight
        {
            get{return base.CanHeight;}
            set{base.CanHeight = value;}
        }

        [DeviceReadOnlyProperty]
        public override int CanXCentre
        {
            get{return base.CanXCentre;}
            set{base.CanXCentre = value;}
        }

        [DeviceReadOnlyProperty]
        public override int CanYCentre
        {
            get{return base.CanYCentre;}
            set{base.CanYCentre = value;}
        }

        /// <summary>
        /// Canvas and Input are object references, and like the numeric overrides they forward
        /// straight to Window.
        /// </summary>
        [DeviceReadOnlyProperty]
        public override Canvas Canvas
        {
            get{return base.Canvas;}
            set{base.Canvas = value;}
        }

        [DeviceReadOnlyProperty]
        public override VideoInputConnector Input
        {
            get{return base.Input;}
            set{base.Input = value;}
        }

        [DeviceReadOnlyProperty]
        public override int WDPQ
        {
            get{return base.WDPQ;}
            set{base.WDPQ = value;}
        }

        [DeviceReadOnlyProperty]
        public override int Zorder
        {
            get{return base.Zorder;}
            set{base.Zorder = value;}
        }

        /// <summary>
        /// From here to the end the overrides add InternalOnlyProperty and XmlIgnore, so
        /// XmlSerializer leaves them out of the XML.
        /// </summary>
        [InternalOnlyProperty]
        [XmlIgnore]
        public override AccountForBezel AccountForBezel
        {
            get{return base.AccountForBezel;}
            set{base.AccountForBezel = value;}
        }

        /// <summary>
        /// Physical centre and size are excluded together with the bezel setting, so a serialized
        /// window carries none of them.
        /// </summary>
        [InternalOnlyProperty]
        [XmlIgnore]
        public override int PhysicalCenterX
        {
            get{return base.PhysicalCenterX;}
            set{base.PhysicalCenterX = value;}
        }

        [InternalOnlyProperty]
        [XmlIgnore]
        public override int PhysicalCenterY
        {
            get{return base.PhysicalCenterY;}
            set{base.PhysicalCenterY = value;}
        }

        [InternalOnlyProperty]
        [XmlIgnore]
        public override int PhysicalHeight
        {
            get{return base.PhysicalHeight;}
            set{base.PhysicalHeight = value;}
        }

        [InternalOnlyProperty]
        [XmlIgnore]
        public override int PhysicalWidth
        {
            get{return base.PhysicalWidth;}
            set{base.PhysicalWidth = value;}
        }

        /// <summary>
        /// Label offsets and text size are excluded as well; LabelFormat itself is not overridden
        /// here.
        /// </summary>
        [InternalOnlyProperty]
        [XmlIgnore]
        public override int LabelXOffset
        {
            get{return base.LabelXOffset;}
            set{base.LabelXOffset = value;}
        }

        [InternalOnlyProperty]
        [XmlIgnore]
        public override int LabelYOffset
        {
            get{return base.LabelYOffset;}
            set{base.LabelYOffset = value;}
        }

        [InternalOnlyProperty]
        [XmlIgnore]
        public override int LabelTextSize
        {
            get{return base.LabelTextSize;}
            set{base.LabelTextSize = value;}
        }
    }
}
