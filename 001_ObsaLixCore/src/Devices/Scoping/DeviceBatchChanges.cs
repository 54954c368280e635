namespace ObsaLix.Core.Devices.Scoping
{
    using System;
    using ObsaLix.Core.Devices.Controllers;
    using MvvmCross.Platform;
    public class DeviceBatchChanges : IDisposable
    {
        private static int _counter = 0;

        private static Object _locker = new Object();

        public CORIOmasterController Device { get; private set; }
        public DeviceBatchChanges(CORIOmasterController device)
        {
            this.Device = device;
            #if !DEBUGX

            lock (_locker)
            {
                if (_counter++ == 0)
                {
                    Mvx.TaggedTrace("cc", $"BatchChanges Started (counter:{_counter}))");
                    this.Device.Controllers.Get<ISystemController>().StartBatchAsync(true);
                }
            }
            #endif
        }

        public void Dispose()
        {
            #if !DEBUGX
            lock (_locker)
            {
                if (--_counter == 0)
                {
                    Mvx.TaggedTrace("cc", $"BatchChanges Ended (counter:{_counter})");
                    this.Device.Controllers.Get<ISystemController>().EndBatchAsync();
                }
            }
            #endif
        }
    }
}
