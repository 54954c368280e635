/*
 * Decides which card categories a backplane slot accepts. Slots numbered up to AllowedInputs
 * accept input cards, and the last AllowedOutputs slots accept output cards. The matching flags
 * are OR-ed into the caller's value, so earlier flags are kept.
 */
using System.Diagnostics;
using ObsaLix.Core.Model;

namespace ObsaLix.Core.Configurations
{
    [DebuggerDisplay("{AllowedInputs} {AllowedOutputs}")]
    public class BackPlaneRule
    {
        public int AllowedInputs { get; set; }
        public int AllowedOutputs { get; set; }
        public int MaximumInputChannels { get; set; }
        public int MaximumOutputChannels { get; set; }

        public void ApplyRule(ref AllowedCardCategory allowed, int maxSlotNumber, int slotNumber)
        {
            if (slotNumber <= AllowedInputs)
            {
                allowed |= AllowedCardCategory.Input;
            }

            // Example: with 10 slots and AllowedOutputs 3, rangeStart is 8, so slots 8, 9 and 10
            // allow output cards.
            var rangeStart = maxSlotNumber - AllowedOutputs + 1; // slots start at 1

            if (slotNumber >= rangeStart)
            {
                allowed |= AllowedCardCategory.Output;
            }
        }
    }
}
