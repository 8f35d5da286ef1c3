/*
 * Event data carrying a single flag, AimIsMoving, which is set in the constructor and read-only
 * afterward.
 */
using System;

namespace ControlLibrary.Sprite
{
    public class PositionChangedEventArgs : EventArgs
    {
        public readonly bool AimIsMoving;

        public PositionChangedEventArgs(bool aimIsMoving)
        {
            AimIsMoving = aimIsMoving;
        }
    }
}
