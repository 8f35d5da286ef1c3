using System;
using System.ComponentModel;
using Foundation;
using MacPropertyGrid.VisualDesign.Wrappers;

namespace MacPropertyGrid
{
    public partial class VDPropertyGridView
    {
        private bool _showHelpPanel;
        private bool _enabled;
        private ObjectWrapper _selectedObject;
        private NSMutableArray<NSObject> _contents;
        private IDisposable nibContent;

        /// <summary>
        /// The site of the grid (its editors' service provider); the properties it shows take it on
        /// </summary>
        public ISite Site { get; set; }

        public partial class PropertyValueChangedEventArgs
        {
            /// <summary>The name of the changed property</summary>
            public string PropertyName { get; }

            /// <summary>The value before the change</summary>
            public object OldValue { get; }

            /// <summary>The changed property</summary>
            public VDPropertyWrapper ChangedItem { get; }
        }
    }
}
