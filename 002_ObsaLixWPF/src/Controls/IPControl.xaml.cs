/*
 * Keeps an IP address string in sync with four numeric section controls, IPSection1 to IPSection4,
 * in both directions. An IP change is parsed and split into bytes that are pushed into the
 * sections, and a section value change rebuilds the dotted string and writes it back to IP. The
 * setFromCode flag marks a write that started from the sections, so the IP callback does not copy
 * that value back into them. IsReadOnly is mirrored onto all four sections.
 */
using System.Net;
using System.Windows;

namespace ObsaLix.WPF.Controls
{
    /// <summary>
    /// Interaction logic for IPControl.xaml
    /// </summary>
    public partial class IPControl
    {
        /// <summary>
        /// Set just before this control writes IP from the section values, so OnIPChanged skips
        /// copying the same address back into the sections. It is cleared once that write returns.
        /// </summary>
        private bool setFromCode = false;

        #region Construction and Initialization

        public IPControl()
        {
            InitializeComponent();
            IPAddress address;

            if (IPAddress.TryParse(IP, out address))
            {
                IPSection1.Value = address.GetAddressBytes()[0];
                IPSection2.Value = address.GetAddressBytes()[1];
                IPSection3.Value = address.GetAddressBytes()[2];
                IPSection4.Value = address.GetAddressBytes()[3];
            }

            if (IsReadOnly)
            {
                IPSection1.IsReadOnly = true;
                IPSection2.IsReadOnly = true;
                IPSection3.IsReadOnly = true;
                IPSection4.IsReadOnly = true;
            }
            else
            {
                IPSection1.IsReadOnly = false;
                IPSection2.IsReadOnly = false;
                IPSection3.IsReadOnly = false;
                IPSection4.IsReadOnly = false;
            }
        }

        #endregion

        #region Properties

        public string IP
        {
            get { return (string)GetValue(IPProperty); }
            set { SetValue(IPProperty, value); }
        }

        public static readonly DependencyProperty IPProperty =
            DependencyProperty.Register("IP", typeof(string), typeof(IPControl),
            new FrameworkPropertyMetadata("0.0.0.0", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIPChanged));

        private static void OnIPChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as IPControl;

            if (control != null)
            {
                // The value came from OnValueChanged, so the sections already hold it; clear the
                // flag and stop.
                if (control.setFromCode)
                {
                    control.setFromCode = false;
                    return;
                }

                IPAddress address;
                // An IPv6 string also parses, but only the first four of its address bytes reach
                // the sections.
                if (e.NewValue != null && IPAddress.TryParse(e.NewValue.ToString(), out address))
                {
                    // Replaces the text with the parsed address's ToString form; if that differs,
                    // this callback runs once more with the rewritten value.
                    control.IP = address.ToString();

                    control.IPSection1.Value = address.GetAddressBytes()[0];
                    control.IPSection2.Value = address.GetAddressBytes()[1];
                    control.IPSection3.Value = address.GetAddressBytes()[2];
                    control.IPSection4.Value = address.GetAddressBytes()[3];
                }
                else if (e.OldValue != null)
                {
                    // Unparseable input is undone by restoring the previous string, which
                    // re-enters this callback and reloads the sections from it.
                    control.IP = (string)e.OldValue;
                }
            }
        }

        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        /// <summary>
        /// Changes are copied onto each section; the constructor does the same for the value
        /// present at construction.
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(IPControl), new PropertyMetadata(false, OnReadOnlyChanged));

        private static void OnReadOnlyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as IPControl;

            if (control != null)
            {
                if ((bool)e.NewValue)
                {
                    control.IPSection1.IsReadOnly = true;
                    control.IPSection2.IsReadOnly = true;
                    control.IPSection3.IsReadOnly = true;
                    control.IPSection4.IsReadOnly = true;
                }
                else
                {
                    control.IPSection1.IsReadOnly = false;
                    control.IPSection2.IsReadOnly = false;
                    control.IPSection3.IsReadOnly = false;
                    control.IPSection4.IsReadOnly = false;
                }
            }
        }

        #endregion

        #region Event Handlers

        private void OnValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            setFromCode = true;
            this.IP = string.Format("{0}.{1}.{2}.{3}", IPSection1.Value, IPSection2.Value, IPSection3.Value, IPSection4.Value);
            setFromCode = false;
        }

        #endregion

    }
}
