using System.Collections.Generic;
using System.Threading.Tasks;
using ObsaLix.Core.Model;
using ObsaLix.Core.Services;
using MvvmCross.Core.ViewModels;
using Maevex.Types;
using SV2Client;

namespace ObsaLix.WPF.Services
{
    public class FakeEncoder100Service : MvxNotifyPropertyChanged, IEncoder100Service
    {
        private List<Encoder100> _allEncoders;

        public FakeEncoder100Service()
        {
        }

        public List<Encoder100> AllEncoders => _allEncoders;

        public async Task<Encoder100Result> StopEncoding(Encoder100 encoder)
        {
            return null;
        }

        public async Task<Encoder100Result> StartEncoding(Encoder100 encoder)
        {
            return null;
        }

        public async Task<Encoder100Result> UpdateEncoderSettings(Encoder100 encoder)
        {
            return null;
        }

        public async Task RemoveDevice(Encoder100 encoder)
        {
            return;
        }

        public async Task<bool> RebootDevice(Encoder100 encoder)
        {
            return false;
        }

        public async Task<bool> Initialise()
        {
            AddFakeEncodersToDeviceList();
            // After Initialise, AllEncoders is an empty list. Before Initialise, and after
            // Terminate, it is null.
            _allEncoders = new List<Encoder100>(); //our decoupled model is separate from this.
            return true;
        }

        //Add some test Encoder/Decoder definitions for saved devices to the list so we can test the Add Device function once we have written that code.
        private void AddFakeEncodersToDeviceList()
        {
            // Builds objects that are never stored, so this method adds nothing to AllEncoders.
            var device = new EncoderInfoData();
            device.DeviceType = DeviceType.Encoder;
            device.StreamAddress = "rtsp://192.168.0.151/";

            var deviceSettings = new EncoderSettingsData();
            deviceSettings.FriendlyName = "My Encoder";

            //Could set all UUIDs to test string here if we wanted. Note that UUID setting - needs a certificate implementation
        }

        public async Task Terminate()
        {
            _allEncoders = null;
        }

        public async Task<bool> RefreshMonitorService()
        {
            return false;
        }

        public async Task<bool> FindByIpAddress(string ipAddress)
        {
            return true;
        }

        public async Task StopMonitorService()
        {

        }

        public async Task ResumeMonitorService()
        {

        }

        public void PreviewStream(string streamAddress, string encoderName)
        {

        }
    }
}
