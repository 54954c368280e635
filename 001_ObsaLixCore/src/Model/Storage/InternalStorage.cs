/*
 * Holds the size, free space and root path that the device reports for a card's local storage. Its
 * device name is derived from the owning card. Size and Free are serialized in orders 20 and 30,
 * and RootPath is excluded from XML.
 */
using System.Xml.Serialization;
using ObsaLix.Core.Devices;

namespace ObsaLix.Core.Model.Storage
{
   public class InternalStorage : DaltalinBase
   {
      [XmlIgnore]
      [InternalOnlyProperty]
      public override string FullName
      {
         // Card must be set before this getter runs, or it throws. For a card whose FullName is X,
         // the result is X.Storage.Local.
         get { return Card.FullName + ".Storage.Local"; }
         set { base.FullName = value; }
      }

      [XmlIgnore]
      [InternalOnlyProperty]
      public override string Alias
      {
         get { return base.Alias; }
         set { base.Alias = value; }
      }

      [XmlIgnore]
      [InternalOnlyProperty]
      public Card Card { get; set; }

      [SerializationOrder(20)]
      [DeviceReadOnlyProperty]
      public long Size
      {
         get { return (long) GetValue(); }
         set { SetValueNoTrackUndo(value); }
      }

      [SerializationOrder(30)]
      [DeviceReadOnlyProperty]
      public long Free
      {
         get { return (long) GetValue(); }
         set { SetValueNoTrackUndo(value); }
      }

      [XmlIgnore]
      [DeviceReadOnlyProperty]
      public string RootPath
      {
         get { return (string) GetValue(); }
         set { SetValueNoTrackUndo(value); }
      }
   }
}
