/*
 * Holds a project's animation output settings as XML attributes. Each property setter goes through
 * UpdateValue, which stores the value and raises PropertyChanged only when the new value differs
 * from the stored one, so assigning an unchanged value produces no notification.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace PhotoTestTool2.Project.Xml
{
    [Serializable]
    public class AnimationInfo : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            // The handler is copied to a local so an unsubscribe between the null check and the
            // call cannot make the invocation fail.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Object.Equals compares boxed enums and other value types by value, so the same setting
        /// assigned twice leaves the field alone and raises nothing.
        /// </summary>
        protected void UpdateValue<T>(ref T variable, T value, string name)
        {
            if (!Object.Equals(variable, value))
            {
                variable = value;
                OnPropertyChanged(name);
            }
        }

        /// <summary>
        /// XmlSerializer builds the object with the parameterless constructor, so these
        /// initializers remain in effect for any attribute missing from the file.
        /// </summary>
        private int globalPaletteFrameIndex = 0;

        [XmlAttribute("globalPaletteFrameIndex")]
        public int GlobalPaletteFrameIndex
        {
            get { return globalPaletteFrameIndex; }
            set { UpdateValue(ref globalPaletteFrameIndex, value, nameof(GlobalPaletteFrameIndex)); }
        }

        private bool useSymmetricCycling = false;

        [XmlAttribute("useSymmetricCycling")]
        public bool UseSymmetricCycling
        {
            get { return useSymmetricCycling; }
            set { UpdateValue(ref useSymmetricCycling, value, nameof(UseSymmetricCycling)); }
        }

        private bool useGlobalPalette = false;

        [XmlAttribute("useGlobalPalette")]
        public bool UseGlobalPalette
        {
            get { return useGlobalPalette; }
            set { UpdateValue(ref useGlobalPalette, value, nameof(UseGlobalPalette)); }
        }

        private AnimationResultType resultType = AnimationResultType.Mp4;

        [XmlAttribute("resultType")]
        public AnimationResultType ResultType
        {
            get => resultType;
            set => UpdateValue(ref resultType, value, nameof(ResultType));
        }

        private bool enabled = false;

        /// <summary>
        /// Ptt2Project.IsAnimated reads this flag directly.
        /// </summary>
        [XmlAttribute("enabled")]
        public bool Enabled
        {
            get { return enabled; }
            set { UpdateValue(ref enabled, value, nameof(Enabled)); }
        }
    } // end of class AnimationInfo
}
