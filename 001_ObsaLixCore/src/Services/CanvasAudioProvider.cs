/*
 * Keeps each canvas's audio choice and the windows' audio-followed flags in step by reacting to
 * messenger requests and property-change messages, and builds the list of audio choices offered
 * for a canvas. Initialise subscribes three handlers and CleanUp removes them through the stored
 * tokens. A canvas either listens to an input connector (FromSource) or follows a window by its
 * number (FollowWindow). Each selection first clears the flag on the window the canvas was
 * following, then records the new choice on the canvas.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObsaLix.Core.Model;
using ObsaLix.Core.Providers;
using ObsaLix.Core.ViewModels.Audio;
using MvvmCross.Platform.IoC;
using ObsaLix.Core.MVVM;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.Services
{
    public class CanvasAudioProvider : MvxNotifyPropertyChanged, IAudioProvider
    {
        [MvxInject]
        public IDeviceManagerService DeviceManagerService { get; set; }

        [MvxInject]
        public IConfigurationService ConfigurationService { get; set; }

        [MvxInject]
        public IMvxMessenger Messenger { get; set; }

        [MvxInject]
        public IUsageReportingService UsageReporting { get; set; }

        /// <summary>
        /// The tokens are kept so CleanUp can unsubscribe. MvvmCross messenger subscriptions are
        /// weakly held by default and end once their token is collected.
        /// </summary>
        private MvxSubscriptionToken _selectListenToSourceMessageToken;
        private MvxSubscriptionToken _selectWindowToFollowMessageToken;
        private MvxSubscriptionToken _propertyChangedMessageToken;

        public CanvasAudioProvider(IDeviceManagerService deviceManagerService, IConfigurationService configurationService, IMvxMessenger messenger,
            IInteractionService interactionService, IUsageReportingService usageReporting)
        {
            DeviceManagerService = deviceManagerService;
            ConfigurationService = configurationService;
            Messenger = messenger;
            UsageReporting = usageReporting;

            Initialise();
        }

        public void Initialise()
        {
            // When Messenger is null, no subscription is made and the tokens stay null.
            _selectListenToSourceMessageToken = Messenger?.Subscribe<RequestSelectListenToSourceMessage>(OnRequestSelectListenToSourceMessage);
            _selectWindowToFollowMessageToken = Messenger?.Subscribe<RequestSelectWindowToFollowMessage>(OnRequestSelectWindowToFollowMessage);
            _propertyChangedMessageToken = Messenger?.Subscribe<PropertyChangedMessage>(OnPropertyChangedMessage);
        }

        private void OnRequestSelectListenToSourceMessage(RequestSelectListenToSourceMessage obj)
        {
            var canvas = obj.Canvas;
            // Clears the old window's flag while canvas.AudioFollowWindow still holds its number;
            // the number itself is left unchanged here.
            ClearSelectedFollowedWindow(canvas);
            canvas.AudioSource = obj.Channel;
            canvas.AudioMode = CanvasAudioMode.FromSource;
        }

        private void ClearSelectedFollowedWindow(Canvas canvas)
        {
            // Looks the window up by number across the whole configuration. If no window has that
            // number, nothing changes.
            var previousWindow = ConfigurationService.Configuration.Windows.FirstOrDefault(w => w.Number == canvas.AudioFollowWindow); 
            if (previousWindow != null)
                previousWindow.IsAudioFollowed = false;
        }

        private void OnRequestSelectWindowToFollowMessage(RequestSelectWindowToFollowMessage obj)
        {
            var canvas = obj.Canvas;
            ClearSelectedFollowedWindow(canvas);

            SetSelectedFollowedWindow(canvas, obj.Window);

            canvas.AudioMode = CanvasAudioMode.FollowWindow;

        }

        private static void SetSelectedFollowedWindow(Canvas canvas, Window window)
        {
            if (window != null)
                window.IsAudioFollowed = true;

            // A null window clears the selection by storing 0 as the followed number.
            canvas.AudioFollowWindow = window?.Number ?? 0;
        }

        public void CleanUp()
        {
            Messenger?.Unsubscribe<RequestSelectListenToSourceMessage>(_selectListenToSourceMessageToken);
            Messenger?.Unsubscribe<RequestSelectWindowToFollowMessage>(_selectWindowToFollowMessageToken);
            Messenger?.Unsubscribe<PropertyChangedMessage>(_propertyChangedMessageToken);
        }

        private void OnConfiguartionChanged(ConfigurationChangedMesssage obj)
        {
            Initialise();
        }

        private void OnPropertyChangedMessage(PropertyChangedMessage obj)
        {
            var window = obj.Sender as Window;
            if (window != null)
            {
                if (obj.PropertyName == nameof(Window.Canvas))
                {
                    var canvas = window.Canvas;

                    // Recomputes the flag against the canvas the window now sits on. For example,
                    // moving window 3 onto a canvas in FollowWindow mode with AudioFollowWindow 3
                    // sets it true; any other case sets it false.
                    window.IsAudioFollowed = canvas.AudioMode == CanvasAudioMode.FollowWindow && canvas.AudioFollowWindow == window.Number;
                }
            }
            else
            {
                var canvas = obj.Sender as Canvas;
                if (canvas != null)
                {
                    // A new audio source replaces window following, so the followed window loses
                    // its flag.
                    if (obj.PropertyName == nameof(Canvas.AudioSource))
                    {
                        ClearSelectedFollowedWindow(canvas);
                    }
                }
            }
        }

        /// <summary>
        /// Lazy iterator that yields the menu in this order: a none entry, the source separator,
        /// one entry per audio-capable input, a blank follow entry, the window separator, one entry
        /// per window on this canvas, and a placeholder when there are none. View models are
        /// created anew on each enumeration.
        /// </summary>
        public IEnumerable<AudioInputViewModel> GetAudioInputViewModelSourcesFor(Canvas canvas)
        {
            yield return ObjectCreator.CreateAndStart<NoneAudioInputViewModel>(new { canvas });
            yield return ObjectCreator.CreateAndStart<SeparatorAudioInputViewModel>(new { Name = "Listen to a source", Mode = CanvasAudioMode.FromSource });

            foreach (var connector in canvas.Configuration.AllInputsAudioSupport)
            {
                yield return ObjectCreator.CreateAndStart<FromSourceAudioInputViewModel>(new { Canvas = canvas, Connector = connector });
            }

            yield return ObjectCreator.CreateAndStart<BlankFollowWindowAudioInputViewModel>(null);
            yield return ObjectCreator.CreateAndStart<SeparatorAudioInputViewModel>(new { Name = "Listen to a window", Mode = CanvasAudioMode.FollowWindow });

            // This is a deferred query, so the Any() check below runs it again.
            var windows = canvas.Configuration.Windows.Where(w => w.Canvas.Number == canvas.Number);
            foreach (var window in windows)
            {
                yield return ObjectCreator.CreateAndStart<FollowWindowAudioInputViewModel>(new { Canvas = canvas, Window = window });
            }

            if (!windows.Any())
                yield return ObjectCreator.CreateAndStart<SeparatorAudioInputViewModel>(new { Name = "          No windows added to this canvas." });
        }


    }
}
