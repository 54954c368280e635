/*
 * Subscribes to and unsubscribes from event categories named by plain strings, each call returning
 * a Task.
 */
using System.Threading.Tasks;
using System;

namespace ObsaLix.Core.Devices.Controllers
{
    public interface IEventsController : IController
    {

        Task SubscribeToEventCategoryAsync(String category);

        Task UnsubscribeToEventCategoryAsync(String category);
    }

}
