/*
 * Configures a model builder so requests for Canvas, Window and FrontPanel produce their MWP
 * subclasses.
 */
using ObsaLix.Core.Model;
using ObsaLix.Core.Model.FrontPanels;

namespace ObsaLix.Core.Devices
{
   public class MWPModelBuilder : ModelBuilder
   {
      public MWPModelBuilder()
      {
         Add<Canvas, MWPCanvas>();
        Add<Window, MWPWindow>();
        Add<FrontPanel, MWPFrontPanel>();
      }
   }
}
