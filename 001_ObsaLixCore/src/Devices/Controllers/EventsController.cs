/*
 * Subscribes to or unsubscribes from an event category by sending an AddEvents or RemoveEvents
 * command through the inherited message processor and returning its task.
 */
using System.Threading.Tasks;
using ObsaLix.Core.Messaging.Messages;

namespace ObsaLix.Core.Devices.Controllers
{
    public class EventsController : ControllerBase, IEventsController
    {
        public Task SubscribeToEventCategoryAsync(string category)
        {
            // The category is inserted as is, so "X" becomes AddEvents(X). The first flag is true
            // here, unlike the console command.
            return MessageProcessor.SendWaitResponseAsync(new CommandMessage { CommandText = "AddEvents(" + category +")"}, true, false);
        }

        public Task UnsubscribeToEventCategoryAsync(string category)
        {
            return MessageProcessor.SendWaitResponseAsync(new CommandMessage { CommandText = "RemoveEvents(" + category + ")" }, true, false);
        }
    }
}
