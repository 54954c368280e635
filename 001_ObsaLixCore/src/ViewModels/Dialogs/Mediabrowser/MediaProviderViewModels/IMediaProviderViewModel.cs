/*
 * A disposable page view model that exposes its content provider through a read-only property.
 */
using ObsaLix.Core.Devices.Playlists.ContentProviders;
using MvvmCross.Core.ViewModels;
using System;

namespace ObsaLix.Core.ViewModels.Dialogs.Mediabrowser.MediaProviderViewModels
{
    public interface IMediaProviderViewModel : IMvxPageViewModel, IDisposable
    {
		ContentProviderBase Provider { get; }
    }
}
