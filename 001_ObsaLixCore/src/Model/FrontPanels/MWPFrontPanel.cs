/*
 * Front-panel variant whose Brightness is excluded from XML serialization and marked
 * internal-only, while the value is still read from and written to the same store.
 */
using ObsaLix.Core.Devices;
using System.Xml.Serialization;

namespace ObsaLix.Core.Model.FrontPanels
{
   public class MWPFrontPanel : FrontPanel
   {
      [XmlIgnore]
      [InternalOnlyProperty]
      public override int Brightness {
         get { return (int)GetValue(); }
         set { SetValueNoTrackUndo(value); }
      }

   }
}
