/*
 * Sets up a C3-503 configuration on top of the base factory. It sets identity strings, the API
 * version, and two canvases and layouts, and it builds a front panel of eight buttons. Mapping
 * video inputs to those buttons is deferred to Complete, so it uses whatever inputs the
 * configuration has at that call.
 */
using ObsaLix.Core.Model;
using ObsaLix.Core.Model.FrontPanels;
using System;

namespace ObsaLix.Core.Configurations
{
    public class C3503ConfigurationFactory : BaseConfigurationFactory
    {
        protected override void OnConfigure()
        {
            Configuration.SystemSettings.Model_Number = "C3-503";
            Configuration.SystemSettings.Model_Name = Configuration.Variant.Name;
            Configuration.SystemSettings.Software_Name = Configuration.Variant.Name;
            Configuration.SystemSettings.Software_Version = "V1.406_0M.P4 CORIOmaster micro C3-503";
            Configuration.SystemSettings.Software_Date = "Feb 13 2019 14:35:45";
            Configuration.SystemSettings.API_Version = Version.Parse("4.6.11285");
            // OnCreateLayoutsAndCanvases reads MaxCanvases, so this yields two canvases, each
            // holding one layout.
            Configuration.SystemSettings.MaxCanvases = 2;
            Configuration.SystemSettings.MaxLayouts = 2;
        }

        protected override void OnCreateFrontPanel()
        {
            Configuration.FrontPanel = Configuration.ModelBuilder.Create<FrontPanel>(new { Configuration });

            // For n from 1 to 8, button n starts with preset n and window n.
            for (int i = 1, len = 8; i <= len; i++)
            {
                var btn = Configuration.ModelBuilder.Create<FrontPanelButton>(new { Configuration });
                btn.Number = i;
                btn.Preset = i;
                btn.Window = i;
                Configuration.FrontPanel.Buttons.Add(btn);
            }
        }
        protected override void OnComplete()
        {
            AssignDefaultInputsForFrontPanelButtonMapping();
        }

        /// <summary>
        /// Walks inputs and buttons in parallel and stops at the shorter list; with three inputs,
        /// only buttons 1 to 3 are given an input and the rest keep theirs.
        /// </summary>
        private void AssignDefaultInputsForFrontPanelButtonMapping()
        {
            var inputEnumerator = Configuration.AllVideoInputs.GetEnumerator();
            var buttonEnumerator = Configuration.FrontPanel.Buttons.GetEnumerator();
            while (inputEnumerator.MoveNext() && buttonEnumerator.MoveNext())
            {
                buttonEnumerator.Current.Input = inputEnumerator.Current;
            }
        }
    }
}
