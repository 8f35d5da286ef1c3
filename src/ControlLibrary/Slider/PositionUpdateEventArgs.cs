/*
 * Event data holding a single Increase flag, set once in the constructor.
 */
using System;

namespace ControlLibrary.Slider
{
    public class PositionUpdateEventArgs : EventArgs
    {
        public readonly bool Increase;

        public PositionUpdateEventArgs(bool increase)
        {
            this.Increase = increase;
        }
    }
}
