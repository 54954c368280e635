/*
 * Tracks a USB drive on a card. Its label, total size, free space and root path are values
 * reported by the device. The hot-plug methods fill in the label and sizes when a drive arrives
 * and clear them when it is removed. Its device name is derived from the owning card.
 */
using System.Xml.Serialization;
using ObsaLix.Core.Devices;

namespace ObsaLix.Core.Model.Storage
{
   public class USBStorage : DaltalinBase
   {
      public USBStorage()
      {
         // Name starts as null, the same state HotPlugRemoved restores, so "no drive present" is
         // the initial state.
         SetValue<string>(null, "Name", Operation.DefaultValue, true);
      }

      [XmlIgnore]
      [InternalOnlyProperty]
      public override string FullName
      {
         // Card must be set before this getter runs. For a card whose FullName is X, the result is
         // X.Storage.USB.
         get { return Card.FullName + ".Storage.USB"; }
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

      [SerializationOrder(10)]
      [DeviceReadOnlyProperty]
      public string Name
      {
         get { return (string) GetValue(); }
         set { SetValueNoTrackUndo(value); }
      }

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

      /// <summary>
      /// The parameter order puts free space before total size, so callers must not swap them. A
      /// call with label "DATA", 500 and 1000 sets Free to 500 and Size to 1000.
      /// </summary>
      public void HotPlugArrived(string label, long freeSpace, long totalSize)
      {
         Name = label;
         Free = freeSpace;
         Size = totalSize;
      }

      /// <summary>
      /// Returns Name, Free and Size to the no-drive state: a null name and zero sizes.
      /// </summary>
      public void HotPlugRemoved()
      {
         Name = null;
         Free = 0;
         Size = 0;
      }
   }
}
