/*
 * Event data carrying the SliderState after a change; the reference is fixed at construction.
 */
using System;

namespace ControlLibrary.Slider
{
    public class SliderStateChangedEventArgs : EventArgs
    {
        public readonly SliderState State;

        public SliderStateChangedEventArgs(SliderState state)
        {
            this.State = state;
        }
    }
}
