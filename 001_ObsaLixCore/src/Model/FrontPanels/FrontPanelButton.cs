/*
 * Represents one front-panel button. Its number, preset, input and window are held in the base
 * value store, and its full name is built from its number.
 */
using System.Xml.Serialization;
using ObsaLix.Core.Devices;
using ObsaLix.Core.Devices.CustomTypeConverters;

namespace ObsaLix.Core.Model.FrontPanels
{
  public class FrontPanelButton : DaltalinBase
  {
    /// <summary>
    /// For example, Number 3 gives the name FrontPanel.Buttons.Button3.
    /// </summary>
    public static readonly string NameFormat = "FrontPanel.Buttons.Button{0}";

    public FrontPanelButton()
    {
      // Preset starts at 0 and Input starts at the NoInputConnector value, both registered under
      // the names of the properties below.
      SetValue(0, "Preset", Operation.DefaultValue, true);
      SetValue<NoInputConnector>(InputConnector.NoInputConnector, "Input", Operation.DefaultValue, true);
    }

    [XmlIgnore]
    [InternalOnlyProperty]
    public override string Alias {
      get { return base.Alias; }
      set { base.Alias = value; }
    }

    [XmlIgnore]
    [InternalOnlyProperty]
    public override string FullName { get { return string.Format(NameFormat, Number); } }

    [InternalOnlyProperty]
    [DoNotResetProperty]
    [SerializationOrder( 1 )]
    public int Number {
      get { return (int) GetValue(); }
      set { SetValueNoTrackUndo(value); }
    }

    public int Preset {
      get { return (int) GetValue(); }
      set { SetValueNoTrackUndo(value); }
    }

    [PropertyTypeConverter(typeof(ReferencedInputTypeConverter))]
    public VideoInputConnector Input {
      get { return (VideoInputConnector) GetValue(); }
      set { SetValueNoTrackUndo(value); }
    }

    public int Window {
      get { return (int) GetValue(); }
      set { SetValueNoTrackUndo(value);}
    }
  }
}
