/*
 * Describes a font by name and size, which are stored in the base value store, and derives its
 * FullName from both.
 */
using System;
using System.Xml.Serialization;

namespace ObsaLix.Core.Model
{
    public class Font : DaltalinBase
    {
        [InternalOnlyProperty]
        [XmlIgnore]
        public override string Alias { get { return base.Alias; } set { base.Alias = value; } }

        /// <summary>
        /// Getter only. For example, Name "Sans" with FontSize 12 gives "Sans_12".
        /// </summary>
        [InternalOnlyProperty]
        [XmlIgnore]
        public override string FullName { get { return String.Format("{0}_{1}", Name, FontSize); } }

        public string Name
        {
            get { return (string)GetValue("Name"); }
            set { SetValueNoTrackUndo( value, "Name"); }
        }

        public int FontSize
        {
            // Unboxing throws if no int is stored under "FontSize".
            get { return (int)GetValue("FontSize"); }
            set { SetValueNoTrackUndo(value, "FontSize"); }
        }

        /// <summary>
        /// Sets Name first and then FontSize, so FullName is complete only after both assignments.
        /// </summary>
        public void Create(string name, int fontSize)
        {
            Name = name;
            FontSize = fontSize;
        }
    }
}
