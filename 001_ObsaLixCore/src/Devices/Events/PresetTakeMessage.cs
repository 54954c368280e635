/*
 * Carries a preset take on the messenger. PresetEvents fills CanvasNumber from the layout number
 * field of the event.
 */
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.Devices.Events
{
    public class PresetTakeMessage : MvxMessage
    {
        public int Number { get; protected set; }

        public string Name { get; protected set; }

        /// <summary>
        /// Comes from the second event field, which PresetEvents reads as a layout number.
        /// </summary>
        public int CanvasNumber { get; protected set; }

        public PresetTakeMessage(object sender, int number, string name, int canvasNumber) : base(sender)
        {
            this.Number = number;
            this.Name = name;
            this.CanvasNumber = canvasNumber;
        }
    }
}
