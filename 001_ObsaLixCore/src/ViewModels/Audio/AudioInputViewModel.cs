/*
 * Models the entries of a canvas's audio-source list. Each entry's Selected checks whether the
 * canvas's current audio settings match that entry. Each entry's Apply publishes a messenger
 * request to switch the canvas to that entry, and does not change the canvas itself. Separator and
 * blank entries are placeholders that are never selected and do nothing. Canvas must be set before
 * Selected or Apply is called, since both read it.
 */
using ObsaLix.Core.Extensions;
using ObsaLix.Core.MVVM;
using ObsaLix.Core.Model;
using ObsaLix.Core.Providers;
using ObsaLix.Core.Services;
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.ViewModels.Audio
{
    public abstract class AudioInputViewModel : BaseViewModel
    {
        public string Group { get; set; }
        /// <summary>
        /// The audio mode this entry stands for. Subclasses set it in their constructors, and
        /// Selected compares the canvas's AudioMode against it.
        /// </summary>
        public CanvasAudioMode CavnasAudioMode { get; set; }
        /// <summary>
        /// Defaults to true. Separator and blank entries turn it off.
        /// </summary>
        public bool IsSelectable { get; set; } = true;

        public Canvas Canvas { get; set; }

        /// <summary>
        /// Implementations publish a request through Messenger rather than writing to Canvas.
        /// </summary>
        public abstract void Apply();
        /// <summary>
        /// True when the canvas's current audio settings already correspond to this entry.
        /// </summary>
        public abstract bool Selected();

        protected AudioInputViewModel()
        {

        }
    }

    public class SeparatorAudioInputViewModel : AudioInputViewModel
    {
        public string GroupName { get; set; }

        public SeparatorAudioInputViewModel()
        {
            IsSelectable = false;
        }

        public override bool Selected()
        {
            return false;
        }

        public override void Apply()
        {
            return;
        }
    }

    /// <summary>
    /// Inherits the FromSource behaviour, so Apply requests listening to NoInputConnector.
    /// </summary>
    public class NoneAudioInputViewModel : FromSourceAudioInputViewModel
    {
        public NoneAudioInputViewModel()
        {
            Channel = InputConnector.NoInputConnector;
        }

        /// <summary>
        /// Counts as selected in either mode when nothing is chosen: FromSource with
        /// NoInputConnector as the source, or FollowWindow with window number 0.
        /// </summary>
        public override bool Selected()
        {
            return (Canvas.AudioMode == CanvasAudioMode.FromSource && Canvas.AudioSource == InputConnector.NoInputConnector) ||
                   (Canvas.AudioMode == CanvasAudioMode.FollowWindow && Canvas.AudioFollowWindow == 0);
        }
    }

    public class FromSourceAudioInputViewModel : AudioInputViewModel
    {
        public InputConnector Channel { get; set; }

        public FromSourceAudioInputViewModel()
        {
            CavnasAudioMode = CanvasAudioMode.FromSource;
        }

        public override void Apply()
        {
            Messenger.Publish(new RequestSelectListenToSourceMessage(this, Canvas, Channel));
        }

        public override bool Selected()
        {
            // Mode and channel must both match, so a canvas in FollowWindow mode never selects a
            // source entry, even if its AudioSource still equals Channel.
            return Canvas.AudioMode == CavnasAudioMode && Canvas.AudioSource == Channel;
        }
    }

    public class FollowWindowAudioInputViewModel : AudioInputViewModel
    {
        public Window Window { get; set; }

        public FollowWindowAudioInputViewModel()
        {
            CavnasAudioMode = CanvasAudioMode.FollowWindow;
        }

        public override void Apply()
        {
            Messenger.Publish(new RequestSelectWindowToFollowMessage(this, Canvas, Window));
        }

        public override bool Selected()
        {
            // Window must be non-null here. It is matched by Window.Number against
            // Canvas.AudioFollowWindow.
            return Canvas.AudioMode == CavnasAudioMode && Canvas.AudioFollowWindow == Window.Number;
        }
    }

    /// <summary>
    /// Keeps the FollowWindow mode from its base, but opts out of both selection and Apply.
    /// </summary>
    public class BlankFollowWindowAudioInputViewModel : FollowWindowAudioInputViewModel
    {
        public BlankFollowWindowAudioInputViewModel()
        {
            IsSelectable = false;
        }

        public override bool Selected()
        {
            return false;
        }

        public override void Apply()
        {
            return;
        }
    }
}
