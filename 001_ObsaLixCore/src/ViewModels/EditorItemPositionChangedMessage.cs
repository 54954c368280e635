/*
 * Messenger message describing an editor item move: the action plus current and initial X and Y
 * coordinates. All five values are set once by the constructor but remain publicly settable.
 */
using System;
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.ViewModels
{
    public class EditorItemPositionChangedMessage : MvxMessage
    {
        /// <summary>
        /// Argument order is current X, current Y, then initial X, initial Y, so swapping pairs
        /// silently inverts the move.
        /// </summary>
        public EditorItemPositionChangedMessage(object sender, PositionChangedAction action, double currentPosX, double currentPosY, double initialX, double initialY)
            : base(sender)
        {
            CurrentPosX = currentPosX;
            CurrentPosY = currentPosY;
            InitialPosX = initialX;
            InitialPosY = initialY;
            Action = action;
        }    
        
        public double CurrentPosX { get; set; }
        public double CurrentPosY { get; set; }

        public double InitialPosX { get; set; }
        public double InitialPosY { get; set; }

        public PositionChangedAction Action { get; set; }
    }

}
