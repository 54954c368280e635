/*
 * Holds the display name and input connector shared by content providers.
 */
namespace ObsaLix.Core.Devices.Playlists.ContentProviders
{
    using Core.MVVM;
    using Model;
    public abstract class ContentProviderBase : MvxModel
    {
        public string Name { get; set; }

        public Media4KInputConnector Channel { get; set; }
    }
}
