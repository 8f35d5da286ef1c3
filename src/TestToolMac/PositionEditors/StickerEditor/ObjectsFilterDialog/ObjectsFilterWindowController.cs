/*
 * Modal dialog that edits the sprite editor's object filter: one object index or all objects, the
 * animal type, and whether detection errors fail. WindowDidLoad copies values from the editor's
 * EditableParamsCopy into exported properties that the storyboard binds to. It also enables or
 * disables each control by the editor's PositionMode. ShowWindow runs the window modally; on
 * close, pending edits are committed, which can veto the close, then the values are written back
 * and the modal loop is stopped. Only the SpriteEditor constructor sets the editor, which
 * WindowDidLoad and OnWindowClosed both dereference.
 */
using System.ComponentModel;
using AppKit;
using CocoaUtils;
using CoreUI;
using CoreUI.GoogleAnalytics;
using Foundation;
using JetBrains.Annotations;
using ObjCRuntime;
using static PhotoTestTool2.Methods.SQMethodRasterization;
using PhotoTestTool2.PositionEditors.StickerEditor;
using TestToolMac.CocoaUtils;

namespace TestToolMac.PositionEditors.StickerEditor.ObjectsFilterDialog
{
    [Register("ObjectsFilterWindowController")]
    public class ObjectsFilterWindowController : NSGaTrackedWindowController
    {
        /// <summary>
        /// Delegate whose Closing and Closed events are hooked up in WindowDidLoad; the field keeps
        /// it alive for as long as the controller.
        /// </summary>
        readonly NSWinDelegate winDelegate = new();
        readonly SpriteEditor editor;

        bool _allObjects;
        [Export(nameof(AllObjects))] bool AllObjects
        {
            get => _allObjects;
            set => this.SetProperty(ref _allObjects, value, nameof(AllObjects));
        }

        /// <summary>
        /// Shown to the user as a one-based number, so it starts at 1, the same value that
        /// setNilValueForKey puts back for this key.
        /// </summary>
        int _objectIndex = 1;

        [Export(nameof(ObjectIndex))] int ObjectIndex
        {
            get => _objectIndex;
            set => this.SetProperty(ref _objectIndex, value, nameof(ObjectIndex));
        }

        NSEnumWrapper<AnimalTypes> _animalType;

        [Export(nameof(AnimalType))] NSEnumWrapper<AnimalTypes> AnimalType
        {
            get => _animalType;
            set => this.SetProperty(ref _animalType, value, nameof(AnimalType));
        }

        bool _failOnDetectionErrors;

        [Export(nameof(FailOnDetectionErrors))] bool FailOnDetectionErrors
        {
            get => _failOnDetectionErrors;
            set => this.SetProperty(ref _failOnDetectionErrors, value, nameof(FailOnDetectionErrors));
        }

        bool _animalTypeEnabled = true;
        
        [Export(nameof(AnimalTypeEnabled))] bool AnimalTypeEnabled
        {
            get => _animalTypeEnabled;
            set => this.SetProperty(ref _animalTypeEnabled, value, nameof(AnimalTypeEnabled));
        }

        bool _indexSeletionEnabled = true;
        
        [Export(nameof(IndexSeletionEnabled))] bool IndexSeletionEnabled
        {
            get => _indexSeletionEnabled;
            set => this.SetProperty(ref _indexSeletionEnabled, value, nameof(IndexSeletionEnabled));
        }

        bool _failOnDetectionErrorsEnabled = true;
        
        [Export(nameof(FailOnDetectionErrorsEnabled))] bool FailOnDetectionErrorsEnabled
        {
            get => _failOnDetectionErrorsEnabled;
            set => this.SetProperty(ref _failOnDetectionErrorsEnabled, value, nameof(FailOnDetectionErrorsEnabled));
        }

        /// <summary>
        /// Maps the exported key of ObjectIndex to 1, so a nil pushed through a binding becomes the
        /// first object instead of going to the base handling.
        /// </summary>
        readonly Dictionary<string, NSObject> nonZeroKeys = new() { { typeof(ObjectsFilterWindowController).GetExportName(nameof(ObjectIndex)), NSObject.FromObject(1) } };

        // ReSharper disable once UnusedMember.Local
        // per https://github.com/xamarin/xamarin-macios/blob/main/msbuild/Xamarin.MacDev.Tasks/Targets/Xamarin.Shared.Sdk.targets#L2841-L2937
        // all TwoWay bindings from the Storyboard GUI are set to nil when editor is opened, and get validated before returning a value,
        // this leads to all TwoWay bindings from the Storyboard GUI failing to bind, this workaround solves this problem because when
        // only the bindings for numbers failed (all our model's bound properties are numbers), these values are set to 0, and bindings for
        // script-created objects don't fail anymore
        [Export("setNilValueForKey:")]
        void setNilValueForKey(NSString key)
        {
            // Keys listed in nonZeroKeys get their stored default; any other key falls through to
            // the base implementation.
            if (nonZeroKeys.TryGetValue(key, out var o))
                SetValueForKey(o, key);
            else
                base.SetNilValueForKey(key);
        }

        [Outlet] [UsedImplicitly] NSArrayController animalTypesArrayController { get; set; }
        
        [Outlet] [UsedImplicitly] NSObjectController modelController { get; set; }

        public ObjectsFilterWindowController(NativeHandle handle) : base(handle) => Initialize();

        [Export("initWithCoder:")]
        public ObjectsFilterWindowController(NSCoder coder) : base(coder) => Initialize();

        /// <summary>
        /// Loads the window named ObjectsFilterWindow and keeps the editor whose parameters are
        /// read on load and written on close.
        /// </summary>
        public ObjectsFilterWindowController(SpriteEditor editor) : base("ObjectsFilterWindow")
        {
            this.editor = editor;
            Initialize();
        }

        public override void AwakeFromNib()
        {
            base.AwakeFromNib();
        }

        /// <summary>
        /// Casts the base window, so it throws if the loaded window is of another type.
        /// </summary>
        public new ObjectsFilterWindow Window => (ObjectsFilterWindow)base.Window;

        void Initialize()
        {
            
        }

        public override void WindowDidLoad()
        {
            base.WindowDidLoad();

            Window.Delegate = winDelegate;
            winDelegate.Closing += OnWindowClosing;
            winDelegate.Closed += OnWindowClosed;

            // Fills the animal type list with every AnimalTypes value, wrapped as Cocoa objects
            // for the array controller.
            var animalTypeItems = NSEnumWrapper.GetValues<AnimalTypes>().ToNSArray();
            animalTypesArrayController.AddObjects(animalTypeItems);
            
            // An ObjectIndex of -1 means all objects; otherwise the stored index is zero-based, so
            // a stored 2 is shown as 3. With all objects, ObjectIndex keeps its default of 1.
            AllObjects = editor.EditableParamsCopy.ObjectIndex == -1;
            if (AllObjects == false)
                ObjectIndex = editor.EditableParamsCopy.ObjectIndex + 1;
            AnimalType = NSEnumWrapper.Create(editor.EditableParamsCopy.AnimalType);
            FailOnDetectionErrors = editor.EditableParamsCopy.FailOnDetectionErrors;

            // Unknown and ByDots disable all three controls, ByObject disables only the animal
            // type, ByAnimal leaves all of them enabled, and any other mode throws.
            switch (editor.PositionMode)
            {
                case PositionModeEnum.Unknown:
                case PositionModeEnum.ByDots:
                    AnimalTypeEnabled = false;
                    IndexSeletionEnabled = false;
                    FailOnDetectionErrorsEnabled = false;
                    break;
                case PositionModeEnum.ByObject:
                    AnimalTypeEnabled = false;
                    break;
                case PositionModeEnum.ByAnimal:
                    break;
                default:
                    throw new InvalidOperationException();
            }
        }

        void OnWindowClosing(object sender, CancelEventArgs e)
        {
            // If a field holds an edit that can't be committed, the close is cancelled and the
            // window stays open.
            if (modelController.CommitEditing() == false)
                e.Cancel = true;
        }

        void OnWindowClosed(object sender, EventArgs e)
        {
            // Reverses the mapping from WindowDidLoad: a shown 3 is stored as 2, and AllObjects
            // stores -1 whatever ObjectIndex holds.
            editor.EditableParamsCopy.ObjectIndex = AllObjects ? -1 : ObjectIndex - 1;
            editor.EditableParamsCopy.AnimalType = AnimalType.WrappedEnumItem;
            editor.EditableParamsCopy.FailOnDetectionErrors = FailOnDetectionErrors;
            // Ends the modal loop started in ShowWindow, after the parameters have already been
            // written back.
            NSApplication.SharedApplication.StopModal();
        }

        public override void ShowWindow(NSObject sender)
        {
            base.ShowWindow(sender);
            // Blocks until StopModal is called in OnWindowClosed, so the caller resumes only after
            // the editor's parameters are updated.
            NSApplication.SharedApplication.RunModalForWindow(Window);
        }

        /// <summary>
        /// Disposes each outlet that is still set and nulls it, so a second call does nothing.
        /// </summary>
        void ReleaseDesignerOutlets()
        {
            if (animalTypesArrayController != null)
            {
                animalTypesArrayController.Dispose();
                animalTypesArrayController = null;
            }

            if (modelController != null)
            {
                modelController.Dispose();
                modelController = null;
            }
        }
    }
}
