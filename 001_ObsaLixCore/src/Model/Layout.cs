/*
 * Layout models a numbered layout that belongs to a configuration, with a canvas, size and centre
 * values and a collection of outputs. Create must run before OutputList is used, because it sets
 * the configuration and number and then builds the collection through the configuration's
 * ModelBuilder. When saved, the output list is written as a comma-separated list of output names.
 * When loaded, those names are matched against the master's video outputs.
 */
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using System.Xml.Serialization;
using ObsaLix.Core.Devices;
using ObsaLix.Core.Devices.CustomTypeConverters;

namespace ObsaLix.Core.Model
{
	public class Layout : DaltalinBase
	{
		public static readonly string NameFormat = "Layout{0}";
		public static readonly Layout NoLayout = new NoLayout();

		private LayoutOutputCollection _outputList;

		public Layout()
		{
			SetValue(Canvas.NoCanvas, "Canvas", Operation.DefaultValue, true);
			// Width and height both default to 4096.
			SetValue(4096, "CanWidth4kUnit", Operation.DefaultValue, true);
			SetValue(4096, "CanHeight4kUnit", Operation.DefaultValue, true);
			SetValue(Mode.Normal, "Mode", Operation.DefaultValue, true);
		}

		public void Create(CORIOmaster configuration, int number)
		{
			Configuration = configuration;
			Number = number;
			// Configuration is assigned first because the builder is reached through it, and both
			// it and this layout are passed as constructor arguments.
			_outputList = Configuration.ModelBuilder.Create<LayoutOutputCollection>(new { layout = this, configuration });
		}

		public override string FullName {
			get { return string.Format(NameFormat, Number); }
			set {
				// Only the first run of digits is used, so "Layout12" gives 12. A value with no
				// digits leaves Number unchanged.
				var match = Regex.Match(value, string.Format("(?<NUMBER>\\d+)"));
				if (match.Success) {
					Number = int.Parse(match.Groups["NUMBER"].Value);
				}
			}
		}

		[XmlIgnore]
		[InternalOnlyProperty]
		public int Number {
			get { return (int)GetValue("Number"); }
			// SetValue reports whether the value changed, and only then is FullName raised, since
			// it is built from Number.
			set { if (SetValue(value, "Number")) RaisePropertyChanged("FullName"); }
		}

		[XmlIgnore]
		[DeviceWriteOnlyProperty]
		[PropertyTypeConverter(typeof(ReferencedCanvasTypeConverter))]
		public Canvas Canvas {
			get { return (Canvas)GetValue("Canvas"); }
			set { SetValue(value, "Canvas"); }
		}

		public int CanWidth4kUnit {
			get { return (int)GetValue("CanWidth4kUnit"); }
			set { SetValue(value, "CanWidth4kUnit"); }
		}

		public int CanHeight4kUnit {
			get { return (int)GetValue("CanHeight4kUnit"); }
			set { SetValue(value, "CanHeight4kUnit"); }
		}

		public int CanXCentre {
			get { return (int)GetValue("CanXCentre"); }
			set { SetValue(value, "CanXCentre"); }
		}

		public int CanYCentre {
			get { return (int)GetValue("CanYCentre"); }
			set { SetValue(value, "CanYCentre"); }
		}

		[DeviceReadOnlyProperty]
		public Mode Mode {
			get { return (Mode)GetValue("Mode"); }
			set { SetValue(value, "Mode"); }
		}

		[DeviceReadOnlyProperty]
		public LayoutOutputCollection OutputList {
			get { return _outputList; }
		}

		public override void OnSerialise(XElement node, ISerializeManager manager)
		{
			base.OnSerialise(node, manager);
			// The attribute is rewritten only if the base serialisation created it. Its value is
			// replaced with the outputs' full names, for example "Out1, Out2".
			if (node.Attribute("OutputList") != null) {
				var attVal = string.Join(", ", OutputList.Select(o => o.FullName));
				node.Attribute("OutputList").Value = attVal;
			}
		}

		public override void OnDeserialise(XElement node, ISerializeManager manager, params object[] parameters)
		{
			base.OnDeserialise(node, manager, parameters);

			if (node.Attribute("OutputList") != null) {
                // Each name is trimmed, so "A, B" yields "A" and "B".
                var outputNames = node.Attribute("OutputList").Value.Split(',').Select(w => w.Trim());
				// parameters[0] must be the CORIOmaster that holds the outputs.
				var master = parameters[0] as CORIOmaster;
				// An output matches by either its alias or its full name. Matches are added in the
				// order of AllVideoOutputs, on top of whatever OutputList already holds.
				foreach (var v in master.AllVideoOutputs.Where(o => 
                    outputNames.Contains(o.Alias) ||
                    outputNames.Contains(o.FullName))) {
					OutputList.Add(v);
				}
            }
		}
	}
}
