using System.ComponentModel;

namespace PhotoTestTool2.Properties
{
    /// <summary>
    /// Settings that hold for the running session only and are never saved, beside <see cref="Settings"/>.
    /// </summary>
    public sealed class SessionSettings : INotifyPropertyChanged
    {
        /// <summary>
        /// One shared instance for the whole process; nothing here is saved, so every session
        /// starts with the test host switched off.
        /// </summary>
        public static SessionSettings Default { get; } = new SessionSettings();

        private bool useTestProcessingHost;

        /// <summary>Process on the test processing host of <see cref="Settings.TestProcessingHost"/>.</summary>
        public bool UseTestProcessingHost
        {
            get => useTestProcessingHost;
            set
            {
                // Assigning the current value raises no PropertyChanged, so listeners hear only
                // real changes.
                if (useTestProcessingHost == value)
                {
                    return;
                }

                useTestProcessingHost = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(UseTestProcessingHost)));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
