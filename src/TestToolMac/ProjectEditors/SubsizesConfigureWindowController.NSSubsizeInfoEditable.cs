/*
 * Wraps a SubsizeInfo as a key-value-observable object exposing "value" and "stepperEnabled", so
 * Cocoa bindings can edit a subsize and its stepper state. Setters go through SetProperty with the
 * property name, and size changes then fire the optional constructor callback.
 */
using System;
using Foundation;
using CoreUI.GoogleAnalytics;

using static PhotoTestTool2.Core.TestTool;
using TestToolMac.CocoaUtils;
using System.Diagnostics;
using TestToolMac.MultiPhotoForm;

namespace TestToolMac.ProjectEditors
{
	[Register ("SubsizesConfigureWindowController")]
	public partial class SubsizesConfigureWindowController : NSGaTrackedWindowController
	{
        [DebuggerDisplay("{Info.size}")]
        public class NSSubsizeInfoEditable : FilterOptionsViewController.NSSubsizeInfo
        {
            const int DefaultSize = 100;
            readonly Action valueChanged;
            bool ph;

            /// <summary>
            /// Both arguments are optional: size defaults to 100, and valueChanged may be null.
            /// </summary>
            public NSSubsizeInfoEditable(Action valueChanged = null, int size = 100)
            {
                Info = new SubsizeInfo { size = size };
                this.valueChanged = valueChanged;
            }

            [Export("value")]
            public Foundation.NSNumber Value
            {
                get
                {
                    return (NSNumber)Info.size;
                }
                set
                {
                    // A null NSNumber falls back to DefaultSize (100); valueChanged runs after
                    // SetProperty on every set.
                    this.SetProperty(ref Info.size, value is null ? DefaultSize : value.Int32Value, "Value");
                    valueChanged?.Invoke();
                }
            }

            [Export("stepperEnabled")]
            public bool StepperEnabled
            {
                get
                {
                    // ph is held on this wrapper only and is not stored in Info.
                    return ph;
                }
                set
                {
                    this.SetProperty(ref ph, value, "StepperEnabled");
                }
            }
        }
	}
}
