/*
 * Contracts for easing and keyframe animation: an easing function maps a normalized time to a
 * double, an animation targets a named property with ordered keyframes, and a keyframe pairs a
 * time with an untyped value.
 */
using System.ComponentModel;
namespace ObsaLix.Core.Model.Animations
{
    public interface IEasingFunction
    {
        double Ease(double normalizedTime);
    }
    public interface IKeyFrameAnimation : INotifyPropertyChanged
    {
        object TargetObject { get; set; }

        string TargetProperty { get; set; }

        IObsersableCollection Keyframes { get; set; }

        int OrderIndex { get; set; }
    }

    public interface IKeyFrame
    {
        System.TimeSpan KeyTime { get; set; }

        object Value { get; set; }

        KeyFrameType KeyFrameType { get; set; }

    }
}
