/*
 * Canvas variant whose five audio properties are overridden only to add InternalOnlyProperty and
 * XmlIgnore. Every getter and setter passes straight through to Canvas, so behaviour is unchanged
 * while XML serialization skips these members.
 */
using System.Xml.Serialization;

namespace ObsaLix.Core.Model
{
    public class MWPCanvas : Canvas
    {
        [InternalOnlyProperty]
        [XmlIgnore]
        public override CanvasAudioMode AudioMode
        {
            get { return base.AudioMode; }
            set { base.AudioMode = value; }
        }

        [InternalOnlyProperty]
        [XmlIgnore]
        public override AudioMute AudioMute
        {
            get { return base.AudioMute; }
            set { base.AudioMute = value; }
        }

        [InternalOnlyProperty]
        [XmlIgnore]
        public override int AudioVolume
        {
            get { return base.AudioVolume; }
            set { base.AudioVolume = value; }
        }

        [InternalOnlyProperty]
        [XmlIgnore]
        public override InputConnector AudioSource
        {
            get { return base.AudioSource; }
            set { base.AudioSource = value; }
        }

        [InternalOnlyProperty]
        [XmlIgnore]
        public override int AudioFollowWindow
        {
            get { return base.AudioFollowWindow; }
            set { base.AudioFollowWindow = value; }
        }
    }
}
