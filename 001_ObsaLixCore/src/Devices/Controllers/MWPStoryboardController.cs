/*
 * Extends the storyboard controller so that a push ends by taking the first canvas's current
 * storyboard as a preset. Loading a storyboard also reads its regions: first the list of region
 * names, then one read per recognised name, each turned into a StoryboardRegion.
 */
using System;
using System.Threading.Tasks;
using ObsaLix.Core.Messaging;
using ObsaLix.Core.Messaging.Messages;
using ObsaLix.Core.Model;

namespace ObsaLix.Core.Devices.Controllers
{
    public class MWPStoryboardController : StoryboardController
    {
        protected override async Task OnPushAsync()
        {

        }

        protected override async Task OnAfterPushAsync()
        {
            await base.OnAfterPushAsync();
            // Runs only after the base after-push work has finished.
            await TakePreset(Device.Configuration.Canvases[0].StbdCurrent);
        }

        protected override async Task OnLoadStoryboardChildren(Storyboard item)
        {
            await base.OnLoadStoryboardChildren(item);
            await OnGetStoryBoardRegions(item);
        }

        protected async Task OnGetStoryBoardRegions(Storyboard storyBoard)
        {
            // Get all the regions for the stroyboard
            var response = await MessageProcessor.SendWaitResponseAsync(new ReadMessage
            {
                CommandText = $"Stbds.Stbd{storyBoard.Number}.Regions"
            }, true, false);
            foreach (var regionName in response.Response)
            {
                string number;
                // Names that TryGetRegionNumber rejects are skipped. Each accepted name is read in
                // turn and awaited, so regions are added in the order the device listed them.
                if (Device.TryGetRegionNumber(regionName, "Region", out number))
                {
                    storyBoard.Regions.Add(await OnGetStoryboardRegionAsync(storyBoard.Number, number));
                }
            }
        }

        protected async Task<StoryboardRegion> OnGetStoryboardRegionAsync(int storyboardNumber, string number)
        {
            var response = await MessageProcessor.SendWaitResponseAsync(new ReadMessage
            {
                CommandText = $"Stbds.Stbd{storyboardNumber}.Regions.Region{number}"
            }, true, false);
            // The model starts with the configuration and number, then gets its remaining fields
            // from the response wrapped as a StoryboardRegion element.
            var item = ModelBuilder.Create<StoryboardRegion>(
                new { Device.Configuration, Number = number }
            );
            var xItem = Device.MakeXElement("StoryboardRegion", response);
            item.Deserialise(xItem, Device, new object[] { Device.Configuration });
            return item;
        }
    }
}
