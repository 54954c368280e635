/*
 * Pairs an input connector with a number; Create sets both, and the S/PDIF view matches Number
 * against its audio-follow setting.
 */
using MvvmCross.Core.ViewModels;
using ObsaLix.Core.Model;

namespace ObsaLix.Core.ViewModels.MWP.Dashboard
{
    public class MWPInputConnectorViewModel : BaseViewModel
    {
        public InputConnector Input { get; set; }
        public int Number { get; set; }

        public void Create(InputConnector input, int number)
        {
            Input = input;
            Number = number;
        }
    }
}
