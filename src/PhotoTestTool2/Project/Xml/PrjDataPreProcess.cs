/*
 * Holds the preprocessing settings, the IN_IMAGE rule list and the lacking-images strategy, and
 * notifies listeners of changes. Any change to the Rules collection is raised as a PropertyChanged
 * for "Rules", and the strategy setter raises an event only when the value actually changes.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using PhotoTestTool2.TemplateExport.Xml;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace PhotoTestTool2.Project.Xml
{
    public class PrjDataPreProcess : INotifyPropertyChanged
    {
        [XmlElement("IN_IMAGE")]
        public ObservableCollection<InImage> Rules { get; } = new ObservableCollection<InImage>();

        [XmlAttribute("lacking_images_strategy")]
        public LackingImageRandomizationMode LackingImagesStrategy { get => lackingImagesStrategy; set => SetField(ref lackingImagesStrategy, value); }

        LackingImageRandomizationMode lackingImagesStrategy;

        public PrjDataPreProcess()
        {
            Rules.CollectionChanged += Rules_CollectionChanged;
        }

        private void Rules_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            this.OnPropertyChanged(nameof(Rules));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Returns false and raises nothing when the value is equal. Otherwise it stores the value
        /// and raises the caller's name, for example "LackingImagesStrategy".
        /// </summary>
        protected bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }
    }
}
