/*
 * Factories return this view of a built configuration: its model builder, name, system settings,
 * slots, input connectors and front panel.
 */
using ObsaLix.Core.Devices;
using ObsaLix.Core.Model;
using ObsaLix.Core.Model.FrontPanels;
using System.Collections.Generic;

namespace ObsaLix.Core.Configurations
{
    public interface IConfiguration
    {
        IModelBuilder ModelBuilder { get; }
        string Name { get; set; }
        SystemSettings SystemSettings { get; }
        ObservableNotifiableCollection<Slot> Slots { get; }
        IEnumerable<InputConnector> AllInputs { get; }
        IEnumerable<VideoInputConnector> AllVideoInputs { get; }
        FrontPanel FrontPanel { get; }
    }
}
