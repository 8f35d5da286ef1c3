/*
 * Edits the lighting settings of an SQMethodLightArtist in a modal window. Init validates the
 * value and the context instance and keeps a Clone of the light data. WindowDidLoad copies that
 * data into Key-Value-Observing properties and a list of NSLightSource wrappers that the window's
 * controls bind to. Selecting a light builds a LightSourceViewModel, which the per-light
 * properties read and write. The add/remove control edits the list, and OkClick writes the list
 * and ambient values back into MethodData before closing. ShowWindow blocks in a modal loop until
 * the window delegate's Closed handler calls StopModal.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using AppKit;
using CocoaUtils;
using Foundation;
using PhotoTestTool2.CustomUI.LightArtistEditorInternals;
using PhotoTestTool2.Methods;
using SystemDialogs;
using ObjCRuntime;
using TestToolMac.CocoaUtils;
using TestToolMac.CustomUI;
using TestToolMac.CustomUI.VDDropdownListInternals;
using TestToolMac.CustomUI.ModalTypeEditor;
using MacPropertyGrid;

namespace TestToolMac.LightArtistEditor
{
    /// <summary>
    /// The window is loaded from "LightArtistEditor". Init must run before the window loads,
    /// because InitMethodData dereferences method with the null-forgiving operator.
    /// </summary>
    [Register("LightArtistEditorController")]
    public class LightArtistEditorController : NSModalEditorWindowController
    {
        /// <summary>
        /// Typed view of the base Value. Init replaces it with a clone of the incoming data, and
        /// OkClick writes the edited fields into that clone.
        /// </summary>
        public PhotoTestTool2.Methods.LightArtistData MethodData
        {
            get => (PhotoTestTool2.Methods.LightArtistData)Value;
            private set => Value = value;
        }
        /// <summary>
        /// Maps the LightSourceTypeId index to a type: 0 is Omni, 1 is Spot and 2 is Parallel. The
        /// order must match the items of the type selector bound to lightSourceTypeId.
        /// </summary>
        private static readonly List<LightSourceType> orderedLightTypes = new List<LightSourceType> { LightSourceType.Omni, LightSourceType.Spot, LightSourceType.Parallel } ;

        private SQMethodLightArtist? method;
        private readonly NSWinDelegate winDelegate = new NSWinDelegate();
        /// <summary>
        /// Starts at 1 and only ever goes up, so removing a light never frees its number for reuse.
        /// </summary>
        private int lightsSourceCounter = 1;
        
        /// <summary>
        /// The ambient, reflection and landscape values are kept as ints and exposed to bindings as
        /// NSNumber through the exported properties below.
        /// </summary>
        private int ambientIntensity = 0;
        private NSColor ambientColor;
        private int reflectionIntensity = 0;
        private int landscapeIntensity = 0;

        /// <summary>
        /// Upper bound for X and Y, given to each LightSourceViewModel when a light is selected.
        /// </summary>
        private const int MaxCoordinate = 100;
        /// <summary>
        /// View model for the first selected light. The per-light properties read it and assume it
        /// is non-null when they are set.
        /// </summary>
        private LightSourceViewModel? lightSourceModel;
        /// <summary>
        /// Backing store for the table of lights. It is mutated in place, so every change is
        /// wrapped in explicit Will/DidChangeValue calls.
        /// </summary>
        private NSMutableArray<NSLightSource> lightSourceList = new NSMutableArray<NSLightSource>();
        /// <summary>
        /// Indexes of the selected rows. Only the first index drives the parameter panel.
        /// </summary>
        private NSMutableIndexSet lightSourceSelection = new NSMutableIndexSet();
        public LightArtistEditorController(NativeHandle handle) : base(handle) { }
        [Export("initWithCoder:")]
        public LightArtistEditorController(NSCoder coder) : base(coder) { }

        private NSLayoutConstraint divergenceSizeConstraint;
        private NSLayoutConstraint heightSizeConstraint;
        private NSObjectController mainController;
        private DropDownImageEditorCellContent reflectionDropdown;
        private DropDownImageEditorCellContent reliefDropdown;
        private NSLayoutConstraint rotationSizeConstraint;
        private NSLayoutConstraint tiltSizeConstraint;

        public LightArtistEditorController() : base("LightArtistEditor")
        {
        }

        /// <summary>
        /// Throws ArgumentException when the value is not LightArtistData or the context instance
        /// is not SQMethodLightArtist. The message names the type received, or "null".
        /// </summary>
        [MemberNotNull(nameof(method))]
        public override void Init(object value, ITypeDescriptorContext? context, IServiceProvider provider)
        {
            base.Init(value, context, provider);
            if (value is not LightArtistData valueSQMethodLightArtist)
            {
                throw new ArgumentException($"[{nameof(LightArtistEditorController)}]: Unsupported value type. Only {nameof(LightArtistData)} type is supported, but got {value?.GetType().Name ?? "null"}.");
            }

            if (context?.Instance is not SQMethodLightArtist instance)
            {
                throw new ArgumentException($"[{nameof(LightArtistEditorController)}]: Unsupported Instance type. Only {nameof(SQMethodLightArtist)} is supported, but got {context?.Instance?.GetType().Name ?? "null"}.");
            }
            // Edits go to the object returned by Clone, not to the value passed in.
            MethodData = valueSQMethodLightArtist.Clone();

            method = instance;
        }
        
        public override void ShowWindow(Foundation.NSObject sender)
        {
            base.ShowWindow(sender);
            // Blocks until StopModal is called from the Closed handler that WindowDidLoad
            // attaches.
            NSApplication.SharedApplication.RunModalForWindow((NSWindow)Window);
        }
        
        /// <summary>
        /// Fills the bound properties and both dropdowns from MethodData. It is called once from
        /// WindowDidLoad, after the outlets are connected.
        /// </summary>
        private void InitMethodData()
        {
            // AddObjects mutates the existing array, so the change notifications are raised by
            // hand. Without them the bound table would not show the loaded lights.
            this.WillChangeValue<LightArtistEditorController, NSMutableArray<NSLightSource>>(x => x.LightSourceList);
            // Each loaded light gets the next counter value as its name. For example, three stored
            // lights become "1", "2" and "3", and the next added light becomes "4".
            LightSourceList.AddObjects(MethodData.LightSources.Select(source => new NSLightSource(source, GetUniqueSourceNumber().ToString())).ToArray());
            this.DidChangeValue<LightArtistEditorController, NSMutableArray<NSLightSource>>(x => x.LightSourceList);
            AmbientColor = ColorHelper.NSColorFromIntArgb(MethodData.GetAmbientColorArgb());
            AmbientIntensity = (NSNumber)(MethodData.AmbientIntensity);
            ReflectionIntensity = (NSNumber)(MethodData.ReflectDiffuseToMirrorRatio);
            LandscapeIntensity = (NSNumber)(MethodData.Landscape);

            // One item per image layer of the user image's parent. Each item carries the layer
            // itself as its wrapped value, so a selection can be mapped back to a layer.
            var allImages = method!.UserImage!.Parent.ImageLayers.Select(x => new VDDropdownListItemInfo
            {
                Name = x.Name,
                ShortName = x.Name,
                ImagePath = x.LayerPngPath,
                WrappedValue = ObjectWrapper.Create(x)
            }).ToArray();
            // Both dropdowns share the same items array.
            NSMutableArray<VDDropdownListItemInfo> items = new(allImages);
            ReflectionDropdown.AvailableValues = items;
            // Preselects the item whose wrapped layer is == to the stored reflection bitmap. If
            // none matches, FirstOrDefault gives null and nothing is selected.
            ReflectionDropdown.Value = items.AsEnumerable().FirstOrDefault(image => image.WrappedValue.WrappedObject == MethodData.ReflectBitmapInfo);
            ReliefDropdown.AvailableValues = items;
            ReliefDropdown.Value = items.AsEnumerable().FirstOrDefault(image => image.WrappedValue.WrappedObject == MethodData.LandscapeBitmapInfo);
        }

        /// <summary>
        /// Order matters here. The delegate and its Closed handler are set before the data is
        /// loaded. UpdateSelectedLightSourceParameters then runs with an empty selection, which
        /// only sets the type flags and constraints.
        /// </summary>
        public override void WindowDidLoad()
        {
            base.WindowDidLoad();
            Window.Delegate = winDelegate;
            winDelegate.Closed += (_, _) =>
            {
                // Closing the shared color well before stopping the modal loop keeps a color panel
                // from outliving the editor.
                ColorHelper.CloseColorWell();
                NSApplication.SharedApplication.StopModal();
            };
            InitMethodData();
            UpdateSelectedLightSourceParameters();
        }

        /// <summary>
        /// Narrows the base window to the concrete LightArtistEditor window type.
        /// </summary>
        public override LightArtistEditor Window => (LightArtistEditor)base.Window;

        [Export("ambientIntensity")]
        public NSNumber AmbientIntensity
        {
            get => (NSNumber)ambientIntensity;
            // A null number from a binding is stored as 0.
            set => this.SetProperty(ref ambientIntensity, value?.Int32Value ?? 0);
        }

        [Export("ambientColor")]
        public NSColor AmbientColor
        {
            get => ambientColor;
            set => this.SetProperty(ref ambientColor, value);
        }

        [Export("reflectionIntensity")]
        public NSNumber ReflectionIntensity
        {
            get => (NSNumber)reflectionIntensity;
            set => this.SetProperty(ref reflectionIntensity, value?.Int32Value ?? 0);
        }

        [Export("landscapeIntensity")]
        public NSNumber LandscapeIntensity
        {
            get => (NSNumber)landscapeIntensity;
            set => this.SetProperty(ref landscapeIntensity, value?.Int32Value ?? 0);
        }

        [Export("lightColor")]
        public NSColor? LightColor
        {
            // Returns null when no light model exists yet. Otherwise it converts the model's ARGB
            // int to an NSColor.
            get => lightSourceModel == null ? null : ColorHelper.NSColorFromIntArgb(lightSourceModel.GetColorArgb());
            set
            {
                this.WillChangeValue<LightArtistEditorController, NSColor?>(x => x.LightColor);
                // Only red, green and blue are passed on, so any alpha chosen in the color well is
                // not stored in the light.
                var (red, green, blue) = ColorHelper.NSColorToIntRgb(value);
                lightSourceModel!.SetColorArgb(red, green, blue);
                this.DidChangeValue<LightArtistEditorController, NSColor?>(x => x.LightColor);
            }
        }

        [Export("lightIntensity")]
        public NSNumber? LightIntensity
        {
            // Like the other per-light getters below, this yields null before any light has been
            // selected. The matching setters store 0 for a null number.
            get => (NSNumber?)lightSourceModel?.Intensity;
            set
            {
                this.WillChangeValue<LightArtistEditorController, NSNumber?>(x => x.LightIntensity);
                lightSourceModel!.Intensity = value?.Int32Value ?? 0;
                this.DidChangeValue<LightArtistEditorController, NSNumber?>(x => x.LightIntensity);
            }
        }

        [Export("lightHeight")]
        public NSNumber? LightHeight
        {
            get => (NSNumber?)lightSourceModel?.Height;
            set
            {
                this.WillChangeValue<LightArtistEditorController, NSNumber?>(x => x.LightHeight);
                lightSourceModel!.Height = value?.Int32Value ?? 0;
                this.DidChangeValue<LightArtistEditorController, NSNumber?>(x => x.LightHeight);
            }
        }

        [Export("lightDivergenceAngle")]
        public NSNumber? LightDivergenceAngle
        {
            get => (NSNumber?)lightSourceModel?.Divergence;
            set
            {
                this.WillChangeValue<LightArtistEditorController, NSNumber?>(x => x.LightDivergenceAngle);
                lightSourceModel!.Divergence = value?.Int32Value ?? 0;
                this.DidChangeValue<LightArtistEditorController, NSNumber?>(x => x.LightDivergenceAngle);
            }
        }

        [Export("lightTiltAngle")]
        public NSNumber? LightTiltAngle
        {
            get => (NSNumber?)lightSourceModel?.Angle;
            set
            {
                this.WillChangeValue<LightArtistEditorController, NSNumber?>(x => x.LightTiltAngle);
                lightSourceModel!.Angle = value?.Int32Value ?? 0;
                this.DidChangeValue<LightArtistEditorController, NSNumber?>(x => x.LightTiltAngle);
            }
        }

        [Export("lightRotationAngle")]
        public NSNumber? LightRotationAngle
        {
            get => (NSNumber?)lightSourceModel?.Rotation;
            set
            {
                this.WillChangeValue<LightArtistEditorController, NSNumber?>(x => x.LightRotationAngle);
                lightSourceModel!.Rotation = value?.Int32Value ?? 0;
                this.DidChangeValue<LightArtistEditorController, NSNumber?>(x => x.LightRotationAngle);
            }
        }

        [Export("lightX")]
        public NSNumber? LightX
        {
            get => (NSNumber?)lightSourceModel?.X;
            set
            {
                this.WillChangeValue<LightArtistEditorController, NSNumber?>(x => x.LightX);
#pragma warning disable CS8601 // Possible null reference assignment.
                lightSourceModel!.X = value?.Int32Value ?? 0;
#pragma warning restore CS8601 // Possible null reference assignment.
                this.DidChangeValue<LightArtistEditorController, NSNumber?>(x => x.LightX);
            }
        }

        [Export("lightY")]
        public NSNumber? LightY
        {
            get => (NSNumber?)lightSourceModel?.Y;
            set
            {
                this.WillChangeValue<LightArtistEditorController, NSNumber?>(x => x.LightY);
                lightSourceModel!.Y = value?.Int32Value ?? 0;
                this.DidChangeValue<LightArtistEditorController, NSNumber?>(x => x.LightY);
            }
        }

        [Export("lightSourceTypeId")]
        public int LightSourceTypeId
        {
            //Only omni, spot and parallel lights are available. There's no pure ambient light type among created lights. So Omni type should be returned by default
            get => orderedLightTypes.IndexOf(lightSourceModel?.Type ?? LightSourceType.Omni);
            set
            {
                this.WillChangeValue<LightArtistEditorController, NSNumber?>(x => x.LightDivergenceAngle);
                // Indexing throws ArgumentOutOfRangeException for values outside 0 to 2.
                lightSourceModel!.Type = orderedLightTypes[value];
                this.DidChangeValue<LightArtistEditorController, NSNumber?>(x => x.LightDivergenceAngle);
                //reloading form
                RefreshSelectedLightType();
            }
        }

        /// <summary>
        /// Post-increment returns the current counter and then advances it. The first call returns
        /// 1.
        /// </summary>
        private int GetUniqueSourceNumber()
        {
            return lightsSourceCounter++;
        }

        [Export("lightSelected")]
        public bool LightSelected => LightSourceSelection.Any();

        [Export("omniLightSelected")]
        public bool OmniLightSelected => LightSelected && lightSourceModel!.Type == LightSourceType.Omni;

        [Export("spotLightSelected")]
        public bool SpotLightSelected => LightSelected && lightSourceModel!.Type == LightSourceType.Spot;

        [Export("parallelLightSelected")]
        public bool ParallelLightSelected => LightSelected && lightSourceModel!.Type == LightSourceType.Parallel;

        [Export("lightSourceList")]
        private NSMutableArray<NSLightSource> LightSourceList { get => lightSourceList; set => lightSourceList = value; }

        [Export("lightSourceSelection")]
        public NSMutableIndexSet LightSourceSelection
        {
            get => lightSourceSelection;
            set
            {
                // Storing the new set first matters, because UpdateSelectedLightSourceParameters
                // reads LightSourceSelection to find the light to edit.
                this.SetProperty(ref lightSourceSelection, value);
                UpdateSelectedLightSourceParameters();
            }
        }

        /// <summary>
        /// Builds a fresh view model for the first selected light and notifies every per-light
        /// property. It then refreshes the type flags. With no selection it skips the model step,
        /// and all type flags become false.
        /// </summary>
        public void UpdateSelectedLightSourceParameters()
        {
            if (LightSelected)
            {
                // With several rows selected, only the lowest index is edited. For example,
                // selecting rows 1 and 3 edits row 1.
                LightSource source = LightSourceList[LightSourceSelection.First()].Source;
                lightSourceModel = new LightSourceViewModel(source);
                lightSourceModel.PositionXMax = MaxCoordinate;
                lightSourceModel.PositionYMax = MaxCoordinate;

                // Without these notifications, the bound controls would keep showing the previous
                // light's values.
                RefreshLightParameters();
            }
            RefreshSelectedLightType();
        }

        /// <summary>
        /// Tells observers that all four selection flags may have changed. It then switches the
        /// size constraints to match the current light type.
        /// </summary>
        private void RefreshSelectedLightType()
        {
            this.WillDidChangeValue<LightArtistEditorController, bool>(x => x.LightSelected);
            this.WillDidChangeValue<LightArtistEditorController, bool>(x => x.OmniLightSelected);
            this.WillDidChangeValue<LightArtistEditorController, bool>(x => x.SpotLightSelected);
            this.WillDidChangeValue<LightArtistEditorController, bool>(x => x.ParallelLightSelected);

            // Height applies to Omni and Spot lights, divergence only to Spot, and rotation and
            // tilt to Spot and Parallel. With nothing selected, all four constraints are inactive.
            HeightSizeConstraint.Active = OmniLightSelected || SpotLightSelected;
            DivergenceSizeConstraint.Active = SpotLightSelected;
            RotationSizeConstraint.Active = SpotLightSelected || ParallelLightSelected;
            TiltSizeConstraint.Active = SpotLightSelected || ParallelLightSelected;
        }

        /// <summary>
        /// Raises a change notification for each exported per-light key, including the type id, so
        /// bindings re-read them from the current lightSourceModel.
        /// </summary>
        private void RefreshLightParameters()
        {
            this.WillDidChangeValue<LightArtistEditorController, NSColor?>(x => x.LightColor);
            this.WillDidChangeValue<LightArtistEditorController, NSNumber?>(x => x.LightIntensity);
            this.WillDidChangeValue<LightArtistEditorController, NSNumber?>(x => x.LightHeight);
            this.WillDidChangeValue<LightArtistEditorController, NSNumber?>(x => x.LightDivergenceAngle);
            this.WillDidChangeValue<LightArtistEditorController, NSNumber?>(x => x.LightTiltAngle);
            this.WillDidChangeValue<LightArtistEditorController, NSNumber?>(x => x.LightRotationAngle);
            this.WillDidChangeValue<LightArtistEditorController, NSNumber?>(x => x.LightX);
            this.WillDidChangeValue<LightArtistEditorController, NSNumber?>(x => x.LightY);
            this.WillDidChangeValue<LightArtistEditorController, int>(x => x.LightSourceTypeId);
        }

        [Outlet]
        private NSLayoutConstraint DivergenceSizeConstraint { get => divergenceSizeConstraint; set => divergenceSizeConstraint = value; }

        [Outlet]
        private NSLayoutConstraint HeightSizeConstraint { get => heightSizeConstraint; set => heightSizeConstraint = value; }

        /// <summary>
        /// Object controller whose CommitEditing is checked in OkClick before anything is written
        /// back.
        /// </summary>
        [Outlet]
        private NSObjectController MainController { get => mainController; set => mainController = value; }

        /// <summary>
        /// The reflection and relief dropdowns get their items and initial values in
        /// InitMethodData. OkClick reads their selected values.
        /// </summary>
        [Outlet]
        private DropDownImageEditorCellContent ReflectionDropdown { get => reflectionDropdown; set => reflectionDropdown = value; }

        [Outlet]
        private DropDownImageEditorCellContent ReliefDropdown { get => reliefDropdown; set => reliefDropdown = value; }

        [Outlet]
        private NSLayoutConstraint RotationSizeConstraint { get => rotationSizeConstraint; set => rotationSizeConstraint = value; }

        [Outlet]
        private NSLayoutConstraint TiltSizeConstraint { get => tiltSizeConstraint; set => tiltSizeConstraint = value; }

        /// <summary>
        /// Segment 0 adds a light and segment 1 removes the selection. Any other segment does
        /// nothing.
        /// </summary>
        [Action("AddRemoveClick:")]
        private void AddRemoveClick(NSSegmentedControl sender)
        {
            switch(sender.SelectedSegment)
            {
                case ((nint)0):
                    this.WillChangeValue<LightArtistEditorController, NSMutableArray<NSLightSource>>(x => x.LightSourceList);
                    // A new wrapper creates a default LightSource and takes the next counter
                    // number as its name.
                    LightSourceList.Add(new NSLightSource(GetUniqueSourceNumber().ToString()));
                    this.DidChangeValue<LightArtistEditorController, NSMutableArray<NSLightSource>>(x => x.LightSourceList);
                    this.WillChangeValue<LightArtistEditorController, NSMutableIndexSet>(x => x.LightSourceSelection);
                    // Selects the new last row, for example index 3 after growing from three to
                    // four lights. Going through the property setter also rebuilds the view model
                    // for that light.
                    LightSourceSelection = new NSMutableIndexSet((nuint)(LightSourceList.Count - 1));
                    this.DidChangeValue<LightArtistEditorController, NSMutableIndexSet>(x => x.LightSourceSelection);
                    break;
                case 1:
                    // Remove does nothing when no row is selected.
                    if (LightSourceSelection.Count > 0)
                    {
                        // The first selected index is saved before removal, so the new selection
                        // can be placed relative to where the removed rows were.
                        var selectedIndex = LightSourceSelection.First();
                        this.WillChangeValue<LightArtistEditorController, NSMutableArray<NSLightSource>>(x => x.LightSourceList);
                        LightSourceList.RemoveObjectsAtIndexes(LightSourceSelection);
                        this.DidChangeValue<LightArtistEditorController, NSMutableArray<NSLightSource>>(x => x.LightSourceList);
                        this.WillChangeValue<LightArtistEditorController, NSMutableIndexSet>(x => x.LightSourceSelection);
                        // SelectClosestIndex picks the row that replaces the removed selection.
                        // The property setter then refreshes the panel for it.
                        LightSourceSelection = LightSourceList.SelectClosestIndex(selectedIndex);
                        this.DidChangeValue<LightArtistEditorController, NSMutableIndexSet>(x => x.LightSourceSelection);
                    }
                    break;
            }
        }

        [Action("CancelClick:")]
        private void CancelClick(NSObject sender)
        {
           // Closes without copying the on-screen values into MethodData.
           Close(UserResponse.CancelButton);
        }

        [Action("OkClick:")]
        private void OkClick(NSObject sender)
        {
            // If pending field edits cannot be committed, the window stays open and nothing is
            // written.
            if (!MainController.CommitEditing())
            {
                return;
            }
            // Stores the lights in table order as a new list of the wrapped LightSource objects.
            MethodData.LightSources = new List<LightSource>(LightSourceList.AsEnumerable().Select(light => light.Source));
            // The ambient color is stored from its red, green and blue parts only.
            var (r, g, b) = ColorHelper.NSColorToIntRgb(AmbientColor);
            MethodData.SetAmbientColorArgb(r, g, b);
            MethodData.AmbientIntensity = AmbientIntensity.Int32Value;
            MethodData.ReflectDiffuseToMirrorRatio = ReflectionIntensity.Int32Value;
            MethodData.Landscape = LandscapeIntensity.Int32Value;
            // A dropdown with no selection stores null for its bitmap.
            MethodData.ReflectBitmapInfo = (PhotoTestTool2.TemplateExport.TemplateImageLayerInfo?)ReflectionDropdown.Value?.WrappedValue.WrappedObject;
            MethodData.LandscapeBitmapInfo = (PhotoTestTool2.TemplateExport.TemplateImageLayerInfo?)ReliefDropdown.Value?.WrappedValue.WrappedObject;
            Close(UserResponse.OKButton);
        }

        /// <summary>
        /// Disposes each connected outlet and clears its reference, so calling this again skips
        /// outlets that are already released.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (DivergenceSizeConstraint != null)
            {
                DivergenceSizeConstraint.Dispose();
                DivergenceSizeConstraint = null;
            }

            if (HeightSizeConstraint != null)
            {
                HeightSizeConstraint.Dispose();
                HeightSizeConstraint = null;
            }

            if (ReflectionDropdown != null)
            {
                ReflectionDropdown.Dispose();
                ReflectionDropdown = null;
            }

            if (ReliefDropdown != null)
            {
                ReliefDropdown.Dispose();
                ReliefDropdown = null;
            }

            if (RotationSizeConstraint != null)
            {
                RotationSizeConstraint.Dispose();
                RotationSizeConstraint = null;
            }

            if (TiltSizeConstraint != null)
            {
                TiltSizeConstraint.Dispose();
                TiltSizeConstraint = null;
            }

            if (MainController != null)
            {
                MainController.Dispose();
                MainController = null;
            }
        }

        /// <summary>
        /// Wraps a LightSource in an NSObject, so it can live in an NSMutableArray and be shown
        /// through bindings.
        /// </summary>
        public class NSLightSource : NSObject
        {
            /// <summary>
            /// Used by the add button. It creates a default LightSource.
            /// </summary>
            public NSLightSource(string name)
            {
                Source = new LightSource();
                Name = name;
            }

            /// <summary>
            /// Used when loading existing lights. It keeps the LightSource that was passed in, and
            /// OkClick later collects that same reference.
            /// </summary>
            public NSLightSource(LightSource source, string name)
            {
                Source = source;
                Name = name;
            }

            /// <summary>
            /// Exported under the key "value", so a binding to that key shows the light's
            /// number-based name.
            /// </summary>
            [Export("value")]
            public string Name { get; private set; }
            public LightSource Source { get; private set; }
        }
    }
}
