/*
 * Models a device front panel. Its lock state and brightness live in the base class's value store
 * and get default values in the constructor. Its button collection is built only when Create
 * supplies the configuration, so Buttons returns null until Create has run.
 */
using System.Xml.Serialization;
using ObsaLix.Core.Devices;

namespace ObsaLix.Core.Model.FrontPanels
{
   public class FrontPanel : DaltalinBase
   {
      private ObservableNotifiableCollection<FrontPanelButton> _buttons;

      public FrontPanel()
      {
         // These defaults are registered under the same names as the Lock and Brightness
         // properties below, so their getters have a value before anything is set.
         SetValue(Lock.Off, "Lock", Operation.DefaultValue, true);
         SetValue(100, "Brightness", Operation.DefaultValue, true);
      }

      public void Create(CORIOmaster configuration)
      {
         Configuration = configuration;
         // The collection type is resolved through the configuration's model builder, so a mapping
         // registered there can substitute a different implementation.
         _buttons = Configuration.ModelBuilder.Create<ObservableNotifiableCollection<FrontPanelButton>>();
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
      public override string FullName
      {
         // The getter returns this fixed name whatever the setter stored in the base class.
         get { return "FrontPanel"; }
         set { base.FullName = value; }
      }

      public Lock Lock
      {
         get { return (Lock) GetValue(); }
         set { SetValueNoTrackUndo(value); }
      }

      public virtual int Brightness
      {
         get { return (int) GetValue(); }
         set { SetValueNoTrackUndo(value); }
      }
      [XmlIgnore]
      [InternalOnlyProperty]
      public ObservableNotifiableCollection<FrontPanelButton> Buttons
      {
         get { return _buttons; }
      }
   }
}
